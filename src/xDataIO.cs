/*
 * Converts objects to and from XML strings with XmlSerializer and stores strings in files through
 * Encrypt and Decrypt. Serialize writes into a memory stream and decodes its bytes as UTF-8.
 * Deserialize reads the same encoding through an XmlReader that rejects DTDs. Save and Load pair
 * up, and Load returns an empty string for a missing file.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public static class xDataIO
{
    const string KEY = "YOUR_ENCRYPTION_KEY";

    public static string Serialize<T>(T xObject)
    {
        return Serialize(xObject, typeof(T));
    }

    public static string Serialize(object xObject, Type xType)
    {
        string result;

        XmlSerializer serializer = new XmlSerializer(xType);
        using (MemoryStream memoryStream = new MemoryStream())
        {
            serializer.Serialize(memoryStream, xObject);
            result = Encoding.UTF8.GetString(memoryStream.ToArray());
        }

        return result;
    }

    public static T Deserialize<T>(string xString)
    {
        return (T)Deserialize(xString, typeof(T));
    }

    public static object Deserialize(string xString, Type xType)
    {
        object result;

        XmlSerializer serializer = new XmlSerializer(xType);
        // With DtdProcessing.Prohibit, input holding a DOCTYPE throws XmlException, and a null
        // resolver means no external resource is fetched.
        XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
        using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xString)))
        using (XmlReader reader = XmlReader.Create(memoryStream, settings))
        {
            result = serializer.Deserialize(reader);
        }
        return result;
    }

    public static string Encrypt(string eString)
    {
        return eString;
    }

    public static string Decrypt(string dString)
    {
        return dString;
    }

    public static void Save(string path, string data)
    {
        // Creates any missing parent folders so that CreateText can open the path; CreateText
        // overwrites an existing file.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        StreamWriter sw = File.CreateText(path);
        sw.Write(Encrypt(data));
        sw.Close();
    }

    public static string Load(string path)
    {
        if (File.Exists(path))
        {
            StreamReader sr = File.OpenText(path);
            string data = sr.ReadToEnd();
            sr.Close();

            return Decrypt(data);
        }

        return string.Empty;
    }
}
