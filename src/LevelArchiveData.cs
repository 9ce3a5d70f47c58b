/*
 * Stores one level's chapter, its level number and the stars earned, using enum member names as
 * the save keys.
 */
using System;

public class LevelArchiveData : SerializeAble
{
    protected enum SerializeType
    {
        Chapter,
        Level,
        /// <summary>
        /// The key string is the member name Starts although it fills the Stars field, so renaming
        /// this member changes the saved key.
        /// </summary>
        Starts
    }
    protected static readonly string[] SerializeKeys = System.Enum.GetNames(typeof(SerializeType));

    public  int Chapter;
    public int Level;
    public int Stars;

    public override string[] Keys
    {
        get { return SerializeKeys; }
    }

	/// <summary>
	/// Unlike the other archive classes, an unknown key throws here when loading as well as when
	/// saving.
	/// </summary>
	public override void SetParam(string key, object value, int version)
	{
        if (key == SerializeKeys[(int) SerializeType.Chapter])
        {
            Chapter = (int)value;
        }
        else if (key == SerializeKeys[(int)SerializeType.Level])
        {
            Level = (int)value;
        }
        else if (key == SerializeKeys[(int)SerializeType.Starts])
        {
            Stars = (int)value;
        }
        else
        {
            throw new NotImplementedException("the serialize key can not be found " + key);
        }
	}

	protected override object GetParam(string key)
    {
        if (key == SerializeKeys[(int)SerializeType.Chapter])
        {
            return Chapter;
        }
        else if (key == SerializeKeys[(int)SerializeType.Level])
        {
            return Level;
        }
        else if (key == SerializeKeys[(int)SerializeType.Starts])
        {
            return Stars;
        }
        else
        {
            throw new NotImplementedException("the serialize key can not be found " + key);
        }
    }
}
