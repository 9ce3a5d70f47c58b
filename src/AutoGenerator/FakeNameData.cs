using System;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;


namespace AutoGenerator
{
    /// <summary>
    /// Name parts for the rank list; a name joins the FirstName of one row to the SecondName of
    /// another.
    /// </summary>
    public class FakeNameData : RecordBase
    {
        public string FirstName;
        public string SecondName;

        public FakeNameData()
        {
        }

        /// <summary>
        /// Fields must be read in the same order they were written.
        /// </summary>
        public override void Read(DataSerializer source)
        {
            source.Read(out this.FirstName);
            source.Read(out this.SecondName);
        }
    }
}
