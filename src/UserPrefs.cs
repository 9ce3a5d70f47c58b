/*
 * Keeps a process-wide, typed key-value store in memory and persists it as one encrypted file.
 * Setters and getters work on the UserDatas dictionary and set IsUserDataChanged. SaveUserDatas
 * serializes every entry to text, encrypts it with LTEncryption's built-in key and overwrites the
 * file, and LoadUserDatas reverses those steps and replaces the dictionary. Only int, float,
 * string, bool and long values can be saved.
 */
using UnityEngine;
using System.Text;
using System;
using System.Collections.Generic;
using System.IO;

public static class UserPrefs 
{
    //主键分割符
    public const string ParamSpliteCharactor = "$#";
    //转义符，表示字符串中的一个常规"$#"，用于防冲突
    public const string EscapeCharactor = "$\\#";

    //整数
    public const string StrIntType = "I";
    //浮点
    public const string StrFloatType = "F";
    //字符串
    public const string StrStringType = "S";
    //Bool类型
    public const string StrBoolType = "B";
    //Long类型
    public const string StrLongType = "L";

    //键的index
    public const int KeyIndex = 0;
    //类型index
    public const int TypeIndex = 1;
    //值的index
    public const int ValueIndex = 2;

    /// <summary>
    /// 存档文件的路径
    /// </summary>
    public static string UserPreferencesPath
    {
        get
        {
            return Application.persistentDataPath + "/" + "UserDatas";
        }
    }  

    /// <summary>
    /// 用户数据
    /// </summary>
    private static Dictionary<string, object> UserDatas = new Dictionary<string,object>();

    /// <summary>
    /// 用户数据是否已改变
    /// </summary>
    private static bool IsUserDataChanged = false;

    /// <summary>
    /// 保存用户数据到硬盘
    /// </summary>
    public static void SaveUserDatas()
    {
        // Nothing is written unless a setter, a getter that inserted a default, DeleteKey or
        // DeleteAll has set the flag.
        if(IsUserDataChanged)
        {
            try
            {
           
                // FileMode.Create truncates an existing file, so the whole store is rewritten on
                // each save.
                FileStream fs = new FileStream(UserPreferencesPath, FileMode.Create);
                // The text is UTF-8 encoded and encrypted with the built-in key, and LoadUserDatas
                // decrypts it with that same key.
                byte[] buffer = LTEncryption.BiteBuffer(System.Text.Encoding.UTF8.GetBytes(SerializeUserDatas()));
                fs.Write(buffer, 0, buffer.Length);
                fs.Dispose();
            }
            catch(Exception e)
            {
                // Exceptions propagate unchanged to the caller.
                throw;
            }
        }
    }

    /// <summary>
    /// 序列化用户存档
    /// </summary>
    /// <returns></returns>
    private static string SerializeUserDatas()
    {
        string content = string.Empty;
        foreach(var dataIter in UserDatas)
        {
            // Each entry ends with its own separator, so the text is key$#type$#value$# repeated,
            // and an empty store gives an empty string.
            content += KeyValuePair2String(dataIter.Key, dataIter.Value);
        }
        return content;
    }

    /// <summary>
    /// 反序列化用户存档
    /// </summary>
    /// <param name="data"></param>
    private static void UnserializeUserDatas(string data)
    {
        // Existing entries are dropped, so loading replaces the store rather than merging into it.
        UserDatas.Clear();

        // The trailing separator yields one extra empty element, which the division by 3 discards:
        // "a$#I$#5$#" splits into 4 parts and gives 1 entry.
        string[] dataParams = data.Split(new string[] { ParamSpliteCharactor }, StringSplitOptions.None);
        for (int i = 0, num = dataParams.Length / 3; i < num; ++i)
        {
            string key = dataParams[i * 3 + KeyIndex];
            string type = dataParams[i * 3 + TypeIndex];
            string value = dataParams[i * 3 + ValueIndex];

            // Add throws on a repeated key in the text; SerializeUserDatas never writes one
            // because it walks the dictionary's keys.
            UserDatas.Add(key, GetRealValue(type, value));
        }
    }

    public static object GetRealValue(string type, string value)
    {
        switch (type)
        {
            case StrStringType:
                // Reverses the escaping done by ObjectToString, restoring each literal "$#" in the
                // value.
                return value.Replace(EscapeCharactor, ParamSpliteCharactor);
            case StrIntType:
                return Convert.ToInt32(value);
            case StrFloatType:
                return Convert.ToSingle(value);
            case StrBoolType:
                return Convert.ToBoolean(value);
            case StrLongType:
                return Convert.ToInt64(value);
            default:
                // An unknown type code stops loading with an exception.
                throw new Exception("Unsupported type: " + type);
        }
    }

    /// <summary>
    /// 把键值对转为字符串
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string KeyValuePair2String(string key, object value)
    {
        // Keys are written unescaped, so they must not contain "$#".
        string content = key;
        content += ParamSpliteCharactor ;

        string type = GetTypeFromObject(value);
        content += type;
        content += ParamSpliteCharactor;

        content += ObjectToString(value, type);
        content += ParamSpliteCharactor;
        
        return content;
    }

    public static string GetTypeFromObject(object obj)
    {
        // Matches the runtime type's full name, so values must be exactly one of the five
        // supported types; a null value throws at obj.GetType().
        switch(obj.GetType().ToString())
        {
            case "System.String":
                return StrStringType;
            case "System.Int32":
                return StrIntType;
            case "System.Single":
                return StrFloatType;
            case "System.Boolean":
                return StrBoolType;
            case "System.Int64":
                return StrLongType;
            default:
                throw new Exception("Unsupported type: " + obj.GetType());
        }
    }


    public static string ObjectToString(object obj, string type)
    {
        if(type == StrStringType)
        {
            string objStr=string.Empty;
            objStr += obj as string;
            // Escaping lets string values contain "$#" without being split on load; for example,
            // "a$#b" is stored as "a$\#b".
            objStr = objStr.Replace(ParamSpliteCharactor, EscapeCharactor);
            return objStr;
        }
        // Bools become "True" or "False", which Convert.ToBoolean reads back.
        return obj.ToString();
    }

    /// <summary>
    /// 是否有指定的键
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool HasKey(string key)
    {
        return UserDatas.ContainsKey(key);
    }

    /// <summary>
    /// 删除指定键的数据
    /// </summary>
    /// <param name="key"></param>
    public static void DeleteKey(string key)
    {
        UserDatas.Remove(key);     
        // Marks the store changed even when the key was absent, which causes a save.
        IsUserDataChanged = true;
    }

    #region 接口函数
    /// <summary>
    /// 存储整数
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetInt(string key, int value)
    {
        if(UserDatas.ContainsKey(key))
        {
            UserDatas[key] = value;
        }
        else
        {
            UserDatas.Add(key, value); 
        }
        IsUserDataChanged = true;
    }

    /// <summary>
    /// 获取整数
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static int GetInt(string key, int defaultValue = 0)
    {
        if(UserDatas.ContainsKey(key))
        {
            // The cast requires the stored value to be an int, so a key set with SetLong throws
            // InvalidCastException here.
            return (int)UserDatas[key];
        }
        else
        {
            // A missing key is stored with the default and marked changed, so the default is
            // written on the next save and later calls ignore any different default.
            UserDatas.Add(key, defaultValue);
            IsUserDataChanged = true;
            return defaultValue;
        }
    }

    /// <summary>
    /// 存储整数
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetLong(string key, long value)
    {
        if (UserDatas.ContainsKey(key))
        {
            UserDatas[key] = value;
        }
        else
        {
            UserDatas.Add(key, value);
        }
        IsUserDataChanged = true;
    }

    /// <summary>
    /// 获取整数
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static long GetLong(string key, long defaultValue = 0)
    {
        if (UserDatas.ContainsKey(key))
        {
            // The stored value must be a boxed long; an int saved with SetInt is not converted.
            return (long)UserDatas[key];
        }
        else
        {
            UserDatas.Add(key, defaultValue);
            IsUserDataChanged = true;
            return defaultValue;
        }
    }

    /// <summary>
    /// 存储字符串
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetString(string key, string value)
    {
        if(UserDatas.ContainsKey(key))
        {
            UserDatas[key] = value;
        }
        else
        {
            UserDatas.Add(key, value);
        }
        IsUserDataChanged = true;
    }


    /// <summary>
    /// 获得字符串
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static string GetString(string key, string defaultValue = "")
    {
        if (UserDatas.ContainsKey(key))
        {
            // A missing key stores defaultValue, and if that is null the next save throws in
            // GetTypeFromObject.
            return (string)UserDatas[key];
        }
        else
        {
            UserDatas.Add(key, defaultValue);
            IsUserDataChanged=true;
            return defaultValue;
        }
    }

    /// <summary>
    /// 存储浮点数
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetFloat(string key, float value)
    {
        if (UserDatas.ContainsKey(key))
        {
            UserDatas[key] = value;
        }
        else
        {
            UserDatas.Add(key, value);
        }
        IsUserDataChanged = true;
    }

    /// <summary>
    /// 获取存储的浮点数
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static float GetFloat(string key, float defaultValue = 0)
    {
        if (UserDatas.ContainsKey(key))
        {
            // The float cast needs a stored float, which Convert.ToSingle on load preserves.
            return (float)UserDatas[key];
        }
        else
        {
            UserDatas.Add(key, defaultValue);
            IsUserDataChanged = true;
            return defaultValue;
        }
    }

    /// <summary>
    /// 存储Bool
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetBoolean(string key, bool value)
    {
        if (UserDatas.ContainsKey(key))
        {
            UserDatas[key] = value;
        }
        else
        {
            UserDatas.Add(key, value);
        }
        IsUserDataChanged = true;
    }


    /// <summary>
    /// 获取bool
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static bool GetBoolean(string key, bool defaultValue = false)
    {
        if (UserDatas.ContainsKey(key))
        {
            return (bool)UserDatas[key];
        }
        else
        {
            UserDatas.Add(key, defaultValue);
            IsUserDataChanged = true;
            return defaultValue;
        }
    }

    /// <summary>
    /// 清空用户存档
    /// </summary>
    public static void DeleteAll()
    {
        // Marks the store changed, so the next save writes a zero-length file, which loads back as
        // an empty store.
        UserDatas.Clear();
        IsUserDataChanged = true;
    }
    
    /// <summary>
    /// 从用户存档中加载数据
    /// </summary>
    public static void LoadUserDatas()
    {

        // A missing file leaves the in-memory store untouched.
        if(File.Exists(UserPreferencesPath))
        {
            FileStream fs=new FileStream(UserPreferencesPath, FileMode.Open);
            byte[] bs = new byte[fs.Length];
            fs.Read(bs, 0, (int)fs.Length);
            fs.Dispose();
            // Decrypts with the built-in key, and the last decrypted word gives the original text
            // length.
            byte[] decodeBytes= LTEncryption.DebiteBuffer(bs);
             

            UnserializeUserDatas(System.Text.Encoding.UTF8.GetString(decodeBytes));
        }
    }
     

    #endregion

}
