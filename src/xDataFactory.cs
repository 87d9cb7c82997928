using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// xDataFactory is the factory for xData.
/// it help load and save data form harddisk.
/// 专门用于处理ｘData类
/// </summary>
public class xDataFactory {

    #region Private Parameter
    //xdata 的名称
    private string xName;
    //xdata的保存数据，并且与ｕid进行匹配，如果ｕid不符合，将不会加载获保存数据
    private xDataPool xObject;
    //储存的键值用于查询 instance值
    private string xKey;
    //储存类
    private object xInstance;
    //用于指向类的特性
    private System.Type xType;
    #endregion

	#region Constructor

    /// <summary>
    /// Initializes a new instance of the instance.
    /// </summary>
    /// <param name="name">The name of the instance.</param>
    /// <param name="uid">The unique Identifier.</param>
    public xDataFactory(string name, string uid)
        : this(name, uid, typeof(object))
    { }
    /// <summary>
    /// Loads at once. If no file exists, Load saves one, so constructing a factory creates its
    /// file.
    /// </summary>
    public xDataFactory(string name, string uid, System.Type type)
    {
        xName = name;
        xObject = new xDataPool(uid);
        xType = type;
        Load();
    }

	#endregion

    #region Properties
    /// <summary>
    /// Gets the name of the instance 
    /// </summary>
    /// <value>The name of the instance.</value>
    public string Name
    {
        get
        {
            return xName;
        }

    }


    #endregion

    #region .Save (serialize & store)

    /// <summary>
    /// Gets the data path.
    /// </summary>
    /// <returns>The data path.</returns>
    private string GetDataPath()
    {
        // For example, the name "xData" maps to persistentDataPath/DAT/xData.dat.
        return Application.persistentDataPath+"/DAT/"+xName+".dat";
    }

    private bool IsClassInstance
    {
        get
        {
            return !string.IsNullOrEmpty(xKey);
        }
    }

    /// <summary>
    /// save data into disk
    /// </summary>
    public void Save()
    {

        // The instance is written only while a class key is set. After Clear or
        // RemoveClassInstance, the saved instance becomes null.
        xObject.instance = IsClassInstance ? xDataIO.Serialize(xInstance, xType) : null;
		// SaveData
		xDataIO.Save(GetDataPath(), xDataIO.Serialize<xDataPool>(xObject));
    }
    #endregion

    #region .Load ( read & deserialize)
    /// <summary>
    /// read data from disk
    /// </summary>
    public void Load()
    {
		//Read Data
		string data = xDataIO.Load(GetDataPath());
		
		// A missing or empty file causes the current pool to be written.
		if (!string.IsNullOrEmpty(data))
		{
	        xDataPool xPre = xDataIO.Deserialize<xDataPool>(data);
	        //if the memory save which from disk ,it's the same as current
	        //memory file, the override memory file with disk file.
	        if (xPre.uniqueIdentifier == xObject.uniqueIdentifier)
	            xObject = xPre;
	        
	        // The instance is kept under the factory's own name. The class-instance getters ignore
	        // their key argument, since a factory holds at most one instance.
	        if (!string.IsNullOrEmpty(xObject.instance))
	        {
	            xKey = xName;
	            xInstance = xDataIO.Deserialize(xObject.instance, xType);
	        }
		}
		else
		//if there is no file existed in disk, save it.
		if(xObject != null)
			Save();
    }
    #endregion

    #region .Clear

    //clear setting. it will missing data when you close application without Save()
    public void Clear()
    {
        // Also drops the class instance. Disk is untouched until Save.
        xObject.keys.Clear();
        xObject.values.Clear();
        xKey = null;
    }
    #endregion

    #region Setter, Getter

	//修改　key所指向的值
    public int Set(string key, object value)
    {
        // keys and values are parallel lists, so a key's index in keys is its value's index in
        // values.
        if (xObject.keys.Contains(key))
        {
            xObject.values[xObject.keys.IndexOf(key)] = value;
            return 1;
        }
        else
        {
            xObject.keys.Add(key);
            xObject.values.Add(value);
            return 0;
        }
    }

    public T Get<T>(string key, T def)
    {
        if (xObject.keys.Contains(key))
        {
            object value = xObject.values[xObject.keys.IndexOf(key)];
            // Only an exact runtime type match is returned. A stored int read as long, or a
            // subclass, gives def.
            return  value != null && value.GetType() == typeof(T) ? (T)value : def;
        }
        return def;
    }

    public int Remove(string key)
    {
        if (xObject.keys.Contains(key))
        {
            // The value is removed by the key's index before the key itself, keeping both lists
            // aligned.
            xObject.values.RemoveAt(xObject.keys.IndexOf(key));
            xObject.keys.Remove(key);
			return 1;
        }
        else return 0;
    }


    /// <summary>
    /// Sets the class instance.
    /// </summary>
    /// <returns>The class instance.</returns>
    /// <param name="key">Key.</param>
    /// <param name="instance">Instance.</param>
    public int SetClassInstance<T>(string key, T instance)
    {
        try
        {
            // The result reflects the state before assignment: 1 if an instance was already set, 0
            // if not. finally then stores the new one.
            return IsClassInstance ? 1 : 0;
        }
        finally
        {
            xKey = key;
            xInstance = instance;
        }
    }

    /// <summary>
    /// Gets the class instance.
    /// 只有类型一致的时候才能返回数据
    /// </summary>
    /// <returns>The class instance.</returns>
    /// <param name="key">Key.</param>
    /// <param name="def">Def.</param>
    public T GetClassInstance<T>(string key, T def)
    {
        if (IsClassInstance)
        {
            return xInstance.GetType() == typeof(T) ? (T)xInstance : def;
        }
        else
        {
            return def;
        }
    }

    public int RemoveClassInstance(string key)
    {
        try
        {
            return IsClassInstance ? 1 : 0;
        }
        finally
        {
            // The result reflects whether an instance existed. Clearing xKey hides xInstance from
            // the getters and from Save.
            xKey = null;    
        }
    }
    #endregion
}

/// <summary>
/// xData pool.
/// this class is used to be serialized.
/// </summary>
public class xDataPool
{

    public xDataPool()
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="xDataPool"/> class.
    /// </summary>
    /// <param name="uid">unique identifier</param>
    public xDataPool(string uid)
    {
        uniqueIdentifier = uid;
        keys = new List<string>();
        values = new List<object>();
    }

    /// <summary>
    /// Compared in Load. A pool with a different identifier is not loaded.
    /// </summary>
    public string uniqueIdentifier;

    public List<string> keys;

    public List<object> values;

    public string instance;
}
