using System;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;


namespace AutoGenerator
{
    /// <summary>
    /// One weapon at one level (1 to 6). Coin is the price of reaching this level: the unlock
    /// price on level 1, the upgrade price on the others.
    /// </summary>
    public class WeaponData : RecordBase
    {
        public WeaponID ID;
        public int Level = 0;
        public WeaponType Type;
        public WeaponQuality Quality;
        public string Name;
        public string Model;
        public int Coin;
        public float Dph;
        public float Speed;
        public float Range;
        public string HitEnemyEff;
        public string HitBuildEff;
        public string HitGroundEff;

        public WeaponData()
        {
        }

        /// <summary>
        /// Fields must be read in the same order they were written.
        /// </summary>
        public override void Read(DataSerializer source)
        {
            int ID_Temp;
            source.Read(out ID_Temp);
            ID=(WeaponID)ID_Temp;
            source.Read(out this.Level);
            int Type_Temp;
            source.Read(out Type_Temp);
            Type=(WeaponType)Type_Temp;
            int Quality_Temp;
            source.Read(out Quality_Temp);
            Quality=(WeaponQuality)Quality_Temp;
            source.Read(out this.Name);
            source.Read(out this.Model);
            source.Read(out this.Coin);
            source.Read(out this.Dph);
            source.Read(out this.Speed);
            source.Read(out this.Range);
            source.Read(out this.HitEnemyEff);
            source.Read(out this.HitBuildEff);
            source.Read(out this.HitGroundEff);
        }
    }
}
