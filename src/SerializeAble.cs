/*
 * Base for objects that are saved as text. Subclasses list their Keys, return values through
 * GetParam and accept them through SetParam. Serialize joins one UserPrefs key-value string per
 * key. Unserilize splits on UserPrefs.ParamSpliteCharactor and passes each key, type and value
 * triple back to SetParam, together with a version. The array helpers put an ArrayLength entry in
 * front of the items.
 */
using System;
using UnityEngine;

public abstract class SerializeAble
{
    public abstract void SetParam(string key, System.Object value, int version);
    public abstract String[] Keys { get; }
    protected abstract System.Object GetParam(string key);

    /// <summary>
    /// 序列化本身到string
    /// </summary>
    public virtual string Serialize()
    {
        string result = string.Empty;
        foreach (var key in Keys)
        {
            result += Serialize(key, GetParam(key));
        }
        return result;
    }
    /// <summary>
    /// 序列化一个键值对到string
    /// </summary>
    protected static string Serialize(string key, System.Object target)
    {
        return UserPrefs.KeyValuePair2String(key, target);
    }

    public static T Unserilize<T>(string stream, int version) where T : SerializeAble, new()
    {
        T result = new T();
        result.Unserilize(stream, version);
        return result;
    }

    protected virtual void Unserilize(string stream, int version)
    {
        string[] data = stream.Split(new string[] { UserPrefs.ParamSpliteCharactor }, StringSplitOptions.None);
        // Integer division drops any trailing fields that do not make up a whole triple.
        for (int i = 0; i < data.Length / 3; i++)
        {
            SetParam(data[i * 3 + UserPrefs.KeyIndex], UserPrefs.GetRealValue(data[i * 3 + UserPrefs.TypeIndex], data[i * 3 + UserPrefs.ValueIndex]), version);
        }
    }

    public static string SerializeArray<T>(T[] array) where T : SerializeAble
    {
        string result = string.Empty;
        result += Serialize("ArrayLength", array.Length);
        foreach (var item in array)
        {
            result += item.Serialize();
        }
        return result;
    }

    public static T[] UnserializeArray<T>(string data, int version) where T : SerializeAble, new()
    {
        string[] dataList = data.Split(new string[] { UserPrefs.ParamSpliteCharactor }, StringSplitOptions.None);
        // The first triple holds the count, and it is read as an int whatever type it was stored
        // with.
        int count = (int)UserPrefs.GetRealValue(UserPrefs.StrIntType, dataList[UserPrefs.ValueIndex]);
        if (count == 0) return new T[0];
        int valueLength = dataList.Length - 3;
        // Assumes every item has the same number of keys. For example, 27 fields with a count of 2
        // give 24/2/3 = 4 pairs per item, so the first pair of item 1 starts at (4+0+1)*3 = 15.
        int eachTimeLength = valueLength / count / 3;
        T[] result = new T[count];
        for (int i = 0; i < count; i++)
        {
            T resultItem = new T();
            for (int j = 0; j < eachTimeLength; j++)
            {
                int globalIndex = (i * eachTimeLength + j + 1) * 3;
                resultItem.SetParam(dataList[globalIndex + UserPrefs.KeyIndex], UserPrefs.GetRealValue(dataList[globalIndex + UserPrefs.TypeIndex], dataList[globalIndex + UserPrefs.ValueIndex]), version);
            }
            result[i] = resultItem;
        }
        return result;
    }
}
