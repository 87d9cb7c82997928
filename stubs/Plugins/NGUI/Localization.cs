// Stand-in for NGUI's Localization: looks keys up in a plain "key = value" text file.
using System;
using System.Collections.Generic;
using System.IO;

public class Localization
{
	static string mPath = Path.Combine(AppContext.BaseDirectory, "Localization", "English.txt");
	static Dictionary<string, string> mDictionary;

	// Where the strings are read from; setting it makes the next lookup read the new file.
	public static string FilePath { get { return mPath; } set { mPath = value; mDictionary = null; } }

	// The value for the key, or the key itself when the file has none. "\n" in a value is a line break.
	public static string Localize(string key)
	{
		if (mDictionary == null)
		{
			mDictionary = new Dictionary<string, string>();
			if (File.Exists(mPath))
				foreach (string line in File.ReadAllLines(mPath))
				{
					int eq = line.IndexOf('=');
					if (eq > 0 && !line.StartsWith("//")) mDictionary[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
				}
		}
		string value;
		return key != null && mDictionary.TryGetValue(key, out value) ? value : key;
	}
}
