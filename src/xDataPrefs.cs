using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// 自带索引，可以储存不同平常的数据，默认索引是 "xData"
/// </summary>
public static class xDataPrefs
{
	//注意：如果数据太大，而需要频繁保存的话，会影响游戏的性能
	//xDataPrefs 类只适合保存少许数据。

    private static string uniqueIdentifier;

    /// <summary>
    /// 默认名称索引是 xData
    /// </summary>
    private static xDataFactory Default;

    /// <summary>
    /// 类整体的数据
    /// </summary>
    private static Dictionary<string, xDataFactory> Addons;

    /// <summary>
    /// 类中单一实例
    /// </summary>
    private static Dictionary<string, xDataFactory> ClassInstances;

	
	/// <summary>
	/// Runs on first use of the class. AddComponent calls xData.Awake, which calls Init with the
	/// device identifier, so Default exists before any member body runs.
	/// </summary>
	static xDataPrefs()
	{
		if(!xData.IsInstantiated)
		{
			GameObject go = new GameObject("xData");
			go.AddComponent<xData>();
		}
	}
	
	/// <summary>
	/// Only the first call has effect. A later uid is ignored. Creating Default loads the "xData"
	/// file.
	/// </summary>
	public static void Init(string uid)
    {
        //只执行一次
        if (uniqueIdentifier == null)
        {
            uniqueIdentifier = uid;
            Default = new xDataFactory("xData", uniqueIdentifier);
            Addons = new Dictionary<string, xDataFactory>();
            ClassInstances = new Dictionary<string, xDataFactory>();
        }
    }

    #region .Save

    /// <summary>
    /// Created on first use of an index. Set, Get and Remove with an index all create it, and with
    /// it its file on disk.
    /// </summary>
    private static void newAddon(string index)
    {
        if (!Addons.ContainsKey(index))
            Addons.Add(index, new xDataFactory(index, uniqueIdentifier));
    }

    public static void Save()
    {
        Default.Save();
    }

    /// <summary>
    /// Does nothing for an index never used through Set, Get or Remove. Load and Clear by index
    /// behave the same way.
    /// </summary>
    public static void Save(string index)
    {
        if(Addons.ContainsKey(index) && Addons[index] != null)
            Addons[index].Save();
    }

    /// <summary>
    /// Writes the default file, every addon file and every class-instance file. xData calls this on
    /// pause, quit and destroy.
    /// </summary>
    public static void SaveAll()
    {
        Default.Save();
        foreach(KeyValuePair<string, xDataFactory> kv in Addons)
        {
            kv.Value.Save();
        }

        foreach(KeyValuePair<string,xDataFactory> kv in ClassInstances)
        {
            kv.Value.Save();
        }
    }
    #endregion


    #region .Load

    public static void Load()
    {
        Default.Load();
    }


    public static void Load(string index)
    {
        if(Addons.ContainsKey(index) && Addons[index] != null)
            Addons[index].Load();
    }

    public static void LoadAll()
    {
        Default.Load();
        foreach (KeyValuePair<string, xDataFactory> kv in Addons)
        {
            kv.Value.Load();
        }

        foreach (KeyValuePair<string, xDataFactory> kv in ClassInstances)
        {
            kv.Value.Load();
        }
    }

    #endregion

    #region .Clear

    public static void Clear()
    {
        Default.Clear();
    }

    public static void Clear(string index)
    {
	   	if(Addons.ContainsKey(index) && Addons[index] != null)
            Addons[index].Clear();
    }

    /// <summary>
    /// Clears memory only. The emptied data reaches disk on the next save, which xData also
    /// triggers on pause or quit.
    /// </summary>
    public static void ClearAll()
    {
        Default.Clear();

        foreach(KeyValuePair<string,xDataFactory> kv in Addons)
        {
            kv.Value.Clear();
        }

        foreach (KeyValuePair<string, xDataFactory> kv in ClassInstances)
        {
            kv.Value.Clear();
        }
    }
    #endregion

    private static void warning(string index)
    {
    }

    #region Normal Setter & Getter

    /// <summary>
    /// sets internal XML database to contain the given key and value pair.  Only 'overwrites' if key is already in XML
    /// You need to call Save after this, if you want to keep the data *forever*
    /// 返回　0　如果是添加新的数据， 1 如果是修改原本的数据
    /// </summary>
    /// <param name='key'>
    /// Key (where to store this value at)
    /// </param>
    /// <param name='value'>
    /// value
    /// </param>
    public static int Set(string key, object value)
    {
        return Default.Set(key, value);
    }

    /// <summary>
    /// Returns 0 for a new key and 1 for an overwrite. The change stays in memory until saved.
    /// </summary>
    public static int Set(string index, string key, object value)
    {
        newAddon(index);
        return Addons[index].Set(key, value);
    }


    /// <summary>
    /// Gets the value for the given key (that is in the internal XML)
    /// </summary>
    /// <returns>
    /// The value (as an object, typecast as needed)
    /// </returns>
    /// <param name='key'>
    /// Key (to look up)
    /// </param>
    public static T Get<T>(string key)
    {
        return Get<T>(key, default(T));
    }

    public static T Get<T>(string index, string key)
    {
        return Get<T>(index, key, default(T));
    }

    /// <summary>
    /// Gets the value for the given key (that is in the internal XML), returning default value if not found
    /// </summary>
    /// <returns>
    /// The value (as an object, typecast as needed)
    /// </returns>
    /// <param name='key'>
    /// Key (to look up)
    /// </param>
    /// <param name='def'>
    /// Default value (in case the key doesn't exist)
    /// </param>
    public static T Get<T>(string key, T def)
    {
        return Default.Get<T>(key, def);
    }

    public static T Get<T>(string index, string key, T def)
    {
        newAddon(index);
        return Addons[index].Get<T>(key, def);
    }

    /// <summary>
    /// Deletes the given key and its value (if it exists) in the internal XML database
    /// 返回　１，如果成功删除， ０，如果删除失败
    /// </summary>
    /// <param name='key'>
    /// Key to delete
    /// </param>
    public static int Remove(string key)
    {
        return Default.Remove(key);
    }

    public static int Remove(string index, string key)
    {
        newAddon(index);
        return Addons[index].Remove(key);
    }
    #endregion

    #region Class Setter & Getter


    /// <summary>
    /// Every file name comes from its index or key, so an addon index and a class key must not
    /// share a name or "xData".
    /// </summary>
    private static void newClassInstance<T>(string key)
    {
        if (!ClassInstances.ContainsKey(key))
            ClassInstances.Add(key, new xDataFactory(key, uniqueIdentifier, typeof(T)));
    }
    /// <summary>
    /// Sets the instance of Class "T".
    /// should be Serializable
    /// 返回　0　如果是添加新的数据， 1 如果是修改原本的数据
    /// </summary>
    /// <param name='key'>
    /// Key (to set the object as)
    /// </param>
    /// <param name='instance'>
    /// Class Instance to set
    /// </param>
    public static int SetClassInstance<T>(string key, T instance)
    {
        newClassInstance<T>(key);
        return ClassInstances[key].SetClassInstance<T>(key, instance);
    }

    /// <summary>
    /// Gets the instance of Class "T".
    /// 
    /// </summary>
    /// <returns>
    /// The instance of class "T".
    /// </returns>
    /// <param name='key'>
    /// Key.
    /// </param>
    public static T GetClassInstance<T>(string key)
    {
        newClassInstance<T>(key);
        return ClassInstances[key].GetClassInstance<T>(key, default(T));
    }

    /// <summary>
    /// Gets the instance of Class "T".
    /// 
    /// </summary>
    /// <returns>
    /// The instance of class "T".
    /// </returns>
    /// <param name='key'>
    /// Key.
    /// </param>
    public static void GetClassInstance<T>(string key,ref T val)
    {
        // val keeps its incoming value when nothing is stored or the stored type differs.
        newClassInstance<T>(key);
        val = ClassInstances[key].GetClassInstance<T>(key, val);
    }

    /// <summary>
    /// Removes the class instance, and save changes into device.
    /// </summary>
    /// <param name='key'>
    /// Key.
    /// </param>
    public static int RemoveClassInstance(string key)
    {
        // Returns -1 for a key never used, otherwise 1 if an instance was set and 0 if not. Only
        // memory changes; the file is updated on the next save.
        if (ClassInstances.ContainsKey(key) && ClassInstances[key] != null)
            return ClassInstances[key].RemoveClassInstance(key);
        else
        {
            warning (key);
            return -1;
        }
    }
    public static void SaveClassInstance(string key)
    {
        if (ClassInstances.ContainsKey(key) && ClassInstances[key] != null)
            ClassInstances[key].Save();
    }

    public static void LoadClassInstance(string key)
    {
        if (ClassInstances.ContainsKey(key) && ClassInstances[key] != null)
            ClassInstances[key].Load();
    }

    public static void ClearClassInstance(string key)
    {
        if (ClassInstances.ContainsKey(key) && ClassInstances[key] != null)
            ClassInstances[key].Clear();
    }
    #endregion
}
