/*
 * Reads values in sequence from a byte array, moving a cursor forward by each value's size.
 * Callers must read in the same order and with the same types the bytes were written in. Assigning
 * Data starts reading again from the beginning.
 */
using System;
using System.Text;
using UnityEngine;
using Util;

namespace Util
{
    public class DataSerializer
    {
        protected byte[] _data;
        protected int _readCursor;

        // ReSharper disable once UnusedMember.Global
        public int Length { get { return _data.Length; } }

        public byte[] Data { get { return _data; } set { _data = value; _readCursor = 0; } }

        public void Read(out bool value)
        {
            // Uses one byte, which reads as true when it is nonzero.
            value = BitConverter.ToBoolean(Data, _readCursor);
            ++_readCursor;
        }

        public void Read(out byte value)
        {
            value = _data[_readCursor];
            ++_readCursor;
        }

        public void Read(out short value)
        {
            // BitConverter uses the machine's byte order, so the data must have been written in
            // that same order.
            value = BitConverter.ToInt16(Data, _readCursor);
            _readCursor += 2;
        }

        public void Read(out int value)
        {
            value = BitConverter.ToInt32(Data, _readCursor);
            _readCursor += 4;
        }

        public void Read(out float value)
        {
            value = BitConverter.ToSingle(Data, _readCursor);
            _readCursor += 4;
        }

        public void Read(out double value)
        {
            value = BitConverter.ToDouble(Data, _readCursor);
            _readCursor += 8;
        }

        public void Read(out string value)
        {
            // A string is a 2-byte length prefix counting UTF-8 bytes, not characters, followed by
            // those bytes.
            short len = 0;
            Read(out len);
            value = Encoding.UTF8.GetString(Data, _readCursor, len);
            _readCursor += len;
        }
    }
}
