/*
 * Holds one achievement record and fills its fields from a DataSerializer in a fixed sequence: ID,
 * icon, type, count, coin and description.
 */
using System;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;


namespace AutoGenerator
{
    public class AchieveData : RecordBase
    {
        public int ID = 0;
        public string Icon;
        public AchieveType Type;
        public int Count = 0;
        public int Coin;
        public string Description;

        public AchieveData()
        {
        }

        public override void Read(DataSerializer source)
        {
            source.Read(out this.ID);
            source.Read(out this.Icon);
            // The type is read as a plain int and then cast to AchieveType; the cast accepts any
            // int.
            int Type_Temp;
            source.Read(out Type_Temp);
            Type=(AchieveType)Type_Temp;
            source.Read(out this.Count);
            source.Read(out this.Coin);
            source.Read(out this.Description);
        }
    }
}
