/*
 * Encrypts and decrypts byte buffers with a block cipher over 32-bit words and a 16-byte key, with
 * helpers for long, float and string values. The byte overloads pack bytes into little-endian
 * words, run the word-level BiteBuffer or DebiteBuffer, and unpack the result. Encryption appends
 * the plain byte length as an extra word so that decryption can drop the padding. Both directions
 * must therefore use the same key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LTEncryption{

	private const string _byteString =  "YOUR_SAVE_ENCRYPTION_KEY";
	
    /// <summary>
    /// Filled on the first use of KeyBytes and reused after that.
    /// </summary>
    private static byte[] _byteskey;

	void Encrypt(){

    }

	void DeEncrypt(){

    }

	 /// <summary>
    /// utf-8编码的
    /// </summary>
    private static byte[] KeyBytes
    {
        get
        {
            if (_byteskey == null)
            {
                _byteskey = GetUTF8Bytes(_byteString);
            }
            return _byteskey;
        }
    }

    /// <summary>
    /// 对long类型加密，long类型转8位byte[]
    /// </summary>
    /// <param name="Data"></param>
    /// <returns></returns>
    public static byte[] Bite(long Data)
    {
        // The 8 bytes become two data words plus a length word, so the result is 12 bytes.
        return BiteBuffer(BitConverter.GetBytes(Data));
    }

    /// <summary>
    /// 对float类型加密，float类型转4位byte[]
    /// </summary>
    /// <param name="Data"></param>
    /// <returns></returns>
    public static byte[] Bite(float Data)
    {
        return BiteBuffer(BitConverter.GetBytes(Data));
    }

    /// <summary>
    /// string类型（utf-8）编码，然后加密
    /// </summary>
    /// <param name="Data"></param>
    /// <returns></returns>
    public static byte[] Bite(string Data)
    {
        return BiteBuffer(GetUTF8Bytes(Data));
    }
   
    public static short DebiteShort(byte[] Data)
    {
        return BitConverter.ToInt16(DebiteBuffer(Data), 0);
    }
    public static int DebiteInt(byte[] Data)
    {
        return BitConverter.ToInt32(DebiteBuffer(Data), 0);
    }
    public static long DebiteLong(byte[] Data)
    {
        return BitConverter.ToInt64(DebiteBuffer(Data), 0);
    }
    public static float DebiteFloat(byte[] Data)
    {
        return BitConverter.ToSingle(DebiteBuffer(Data), 0);
    }


    public static byte[] BiteBuffer(byte[] Data)
    {
        // Empty input comes back as the same array, unencrypted; any other input yields a multiple
        // of 4 bytes.
        if (Data.Length == 0)
        {
            return Data;
        }
        // Example: 5 input bytes pack into 2 words plus a length word holding 5, so 12 bytes come
        // out.
        return ToByteArray(BiteBuffer(ToUInt32Array(Data, true), ToUInt32Array(KeyBytes, false)), false);
    }

    public static byte[] DebiteBuffer(byte[] Data)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        // Input must be BiteBuffer output made with the same key, because the last decrypted word
        // is taken as the number of bytes to keep.
        return ToByteArray(DebiteBuffer(ToUInt32Array(Data, false), ToUInt32Array(KeyBytes, false)), true);
    }

    public static byte[] BiteBuffer(byte[] Data, string Key)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        return ToByteArray(BiteBuffer(ToUInt32Array(Data, true), ToUInt32Array(GetUTF8Bytes(Key), false)), false);
    }

    public static byte[] DebiteBuffer(byte[] Data, string Key)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        return ToByteArray(DebiteBuffer(ToUInt32Array(Data, false), ToUInt32Array(GetUTF8Bytes(Key), false)), true);
    }

    public static byte[] BiteBuffer(byte[] Data, byte[] Key)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        return ToByteArray(BiteBuffer(ToUInt32Array(Data, true), ToUInt32Array(Key, false)), false);
    }

    public static byte[] DebiteBuffer(byte[] Data, byte[] Key)
    {
        if (Data.Length == 0)
        {
            return Data;
        }
        return ToByteArray(DebiteBuffer(ToUInt32Array(Data, false), ToUInt32Array(Key, false)), true);
    }
    /// <summary>
    /// Encrypts v in place and returns it; arrays with fewer than two words are returned unchanged.
    /// </summary>
    public static uint[] BiteBuffer(uint[] v, uint[] k)
    {
        int n = v.Length - 1;
        if (n < 1)
        {
            return v;
        }
        // The mixing step reads only k[0] to k[3], so a shorter key is zero-padded to four words
        // and any words past the fourth are never used.
        if (k.Length < 4)
        {
            uint[] Key = new uint[4];
            k.CopyTo(Key, 0);
            k = Key;
        }

        uint z = v[n], y = v[0], delta = 0x9E3779B9, sum = 0, e;
        int q;
        int p;
        // Longer arrays get fewer rounds: 3 words (n = 2) give 6 + 52 / 3 = 23 rounds, and 2 words
        // give 32.
        for (q = 6 + 52 / (n + 1); q-- > 0; )
        {
            sum += delta;
            e = (sum >> 2) & 3;
            for (p = 0; p < n; p++)
            {
                y = v[p + 1];
                // Each word is mixed with its already-updated left neighbour z and its untouched
                // right neighbour y; the last word wraps around to v[0] after the loop.
                z = (uint)(v[p] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z));
            }
            y = v[0];
            z = (uint)(v[n] += (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z));
        }
        return v;
    }

    /// <summary>
    /// Inverse of the word-level BiteBuffer: it uses the same round count, undoes the words from
    /// last to first, and counts sum down.
    /// </summary>
    public static uint[] DebiteBuffer(uint[] v, uint[] k)
    {
        int n = v.Length - 1;
        if (n < 1)
        {
            return v;
        }
        if (k.Length < 4)
        {
            uint[] Key = new uint[4];
            k.CopyTo(Key, 0);
            k = Key;
        }
        uint z = v[n], y = v[0], delta = 0x9E3779B9, sum, e;
        int q;
        int p;
        // q * delta is truncated to uint, which equals the wrapped sum that encryption reached
        // after q additions, so q subtractions bring it back to zero and end the loop.
        for (q = 6 + 52 / (n + 1), sum = (uint)(q * delta); sum != 0; sum -= delta)
        {
            e = (sum >> 2) & 3;
            for (p = n; p > 0; p--)
            {
                z = v[p - 1];
                y = v[p] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
            }
            z = v[n];
            y = v[0] -= (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (sum ^ y) + (k[p & 3 ^ e] ^ z);
        }
        return v;
    }

    /// <summary>
    /// Packs bytes little-endian and zero-pads the last word: bytes 01 02 03 04 05 give 0x04030201
    /// and 0x00000005, plus a word holding 5 when IncludeLength is set.
    /// </summary>
    private static uint[] ToUInt32Array(byte[] Data, bool IncludeLength)
    {
        int n = (((Data.Length & 3) == 0) ? (Data.Length >> 2) : ((Data.Length >> 2) + 1));
        uint[] result;
        if (IncludeLength)
        {
            result = new uint[n + 1];
            result[n] = (uint)Data.Length;
        }
        else
        {
            result = new uint[n];
        }
        n = Data.Length;
        for (int i = 0; i < n; ++i)
        {
            result[i >> 2] |= (uint)Data[i] << ((i & 3) << 3);
        }
        return result;
    }

    /// <summary>
    /// With IncludeLength the last word is the number of bytes to emit, which trims the padding;
    /// otherwise each word yields 4 bytes.
    /// </summary>
    private static byte[] ToByteArray(uint[] Data, bool IncludeLength)
    {
        int n;
        if (IncludeLength)
        {
            n = (int)Data[Data.Length - 1];
        }
        else
        {
            n = Data.Length << 2;
        }
        byte[] result = new byte[n];
        for (int i = 0; i < n; ++i)
        {
            result[i] = (byte)(Data[i >> 2] >> ((i & 3) << 3));
        }
        return result;
    }

    
    /// <summary>
    /// Utf-8获取字符串
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static byte[] GetUTF8Bytes(string str)
    {
        // Null or empty strings give an empty array, which the BiteBuffer overloads return
        // unencrypted.
        if (string.IsNullOrEmpty(str))
        {
            return new byte[0];
        }
        return System.Text.UTF8Encoding.UTF8.GetBytes(str);
    }
}
