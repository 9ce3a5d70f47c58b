/*
 * Stores an int, float, long or short as its bytes XORed with one constant key byte, and converts
 * implicitly to and from T. Assigning a T encodes it through Encrypt and the Bite overloads.
 * Reading it back as T decodes through DeEncrypt, DecodeBuffer and BitConverter. All decoding uses
 * one shared static buffer per closed type T.
 */
using System;
using UnityEngine;

public class EncryptData<T>
{
    /// <summary>
    /// XORing twice with the same byte restores the original, so one key serves both EncodeBytes
    /// and DecodeBuffer.
    /// </summary>
    private const byte SimpleKeyByte = 102;
    public byte[] data;

    /// <summary>
    /// Shared by every decode for this T, and each decode overwrites it; its 64 bytes cover the 2-
    /// to 8-byte values handled here.
    /// </summary>
    private static readonly byte[] _tempDebiteBuffer = new byte[64];

    public object DeEncrypt(byte[] data)
    {
        // The branch is chosen by the type argument, not by the bytes; for any other T this
        // returns null.
        if (typeof(T) == typeof(int))
        {
            return DebiteInt(data);
        }
        if (typeof(T) == typeof(float))
        {
            return DebiteFloat(data);
        }
        if (typeof(T) == typeof(long))
        {
            return DebiteLong(data);
        }
        if (typeof(T) == typeof(short))
        {
            return DebiteShort(data);
        }
        return null;
    }

    public byte[] Encrypt(object data)
    {
        // The check is on the runtime type of the boxed value; a value of any other type gives
        // null.
        if (data is int)
        {
            return Bite((int)data);
        }
        if (data is float)
        {
            return Bite((float)data);
        }
        if (data is long)
        {
            return Bite((long)data);
        }
        if (data is short)
        {
            return Bite((short)data);
        }
        return null;
    }


    /// <summary>
    /// 逐字节简单加密（就地修改输入数据）
    /// </summary>
    /// <param name="Data">输入数据</param>
    public static byte[] EncodeBytes(byte[] Data)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        for (int i = 0; i < Data.Length; i++)
        {
            Data[i] = (byte)(Data[i] ^ SimpleKeyByte);
        }
        return Data;
    }

    /// <summary>
    /// 简单加密short(2字节)
    /// </summary>
    public static byte[] Bite(short Data)
    {
        return EncodeBytes(BitConverter.GetBytes(Data));
    }


    /// <summary>
    /// 简单加密int(4字节)
    /// </summary>
    public static byte[] Bite(int Data)
    {
        return EncodeBytes(BitConverter.GetBytes(Data));
    }

    /// <summary>
    /// 简单加密long(8字节)
    /// </summary>
    public static byte[] Bite(long Data)
    {
        return EncodeBytes(BitConverter.GetBytes(Data));
    }

    /// <summary>
    /// 简单加密float
    /// </summary>
    public static byte[] Bite(float Data)
    {
        return EncodeBytes(BitConverter.GetBytes(Data));
    }
    /// <summary>
    /// 简单解密short(2字节)
    /// </summary>
    public static short DebiteShort(byte[] Data)
    {
        return BitConverter.ToInt16(DecodeBuffer(Data), 0);
    }


    /// <summary>
    /// 简单解密int(4字节)
    /// </summary>
    public static int DebiteInt(byte[] data)
    {
        return BitConverter.ToInt32(DecodeBuffer(data), 0);
    }

    /// <summary>
    /// 简单解密float
    /// </summary>
    public static float DebiteFloat(byte[] data)
    {
        return BitConverter.ToSingle(DecodeBuffer(data), 0);
    }

    /// <summary>
    /// 简单解密Long
    /// </summary>
    public static long DebiteLong(byte[] data)
    {
        return BitConverter.ToInt64(DecodeBuffer(data), 0);
    }

    /// <summary>
    /// Clears the first data.Length bytes of the shared buffer, then writes each decoded byte
    /// there. The returned array is that 64-byte buffer, whatever the input length, so callers read
    /// only its leading bytes. Empty input comes back unchanged.
    /// </summary>
    public static byte[] DecodeBuffer(byte[] data)
    {
        if (data.Length == 0)
        {
            return data;
        }
        int size = data.Length;

        for (int i = size - 1; i >= 0; i--)
        {
            _tempDebiteBuffer[i] = 0;
        }

        data.CopyTo(_tempDebiteBuffer, size);

        for (int i = 0; i < data.Length; i++)
        {
            _tempDebiteBuffer[i] = (byte)(data[i] ^ SimpleKeyByte);
        }
        return _tempDebiteBuffer;
    }

    public static implicit operator EncryptData<T>(T val)
    {
        EncryptData<T> result = new EncryptData<T>();
        // Encrypt receives the value boxed, so its is-checks decide which Bite overload runs.
        result.data = result.Encrypt(val);
        return result;
    }

    public static implicit operator T(EncryptData<T> val)
    {
        return (T)val.DeEncrypt(val.data);
    }
}
