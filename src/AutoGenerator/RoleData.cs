using System;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;


namespace AutoGenerator
{
    /// <summary>
    /// One role at one level. Star is the stars spent to reach this level; the Up values are
    /// percentage bonuses.
    /// </summary>
    public class RoleData : RecordBase
    {
        public int ID = 0;
        public int Level = 0;
        public int Star;
        public int BloodUp;
        public int RifleUp;
        public int CannonUp;
        public int LaserUp;

        public RoleData()
        {
        }

        /// <summary>
        /// Fields must be read in the same order they were written.
        /// </summary>
        public override void Read(DataSerializer source)
        {
            source.Read(out this.ID);
            source.Read(out this.Level);
            source.Read(out this.Star);
            source.Read(out this.BloodUp);
            source.Read(out this.RifleUp);
            source.Read(out this.CannonUp);
            source.Read(out this.LaserUp);
        }
    }
}
