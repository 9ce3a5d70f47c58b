using System;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;


namespace AutoGenerator
{
    /// <summary>
    /// One air enemy. The rows follow AirForceType's order, because the table is indexed by it.
    /// </summary>
    public class AirEnemyData : RecordBase
    {
        public string Model;
        public int HP;
        public float Dph;
        public float HitRate;
        public float AttackInterval;
        public int DropCoin;
        public string DeadAnimation;
        public float DeadTime;

        public AirEnemyData()
        {
        }

        /// <summary>
        /// Fields must be read in the same order they were written.
        /// </summary>
        public override void Read(DataSerializer source)
        {
            source.Read(out this.Model);
            source.Read(out this.HP);
            source.Read(out this.Dph);
            source.Read(out this.HitRate);
            source.Read(out this.AttackInterval);
            source.Read(out this.DropCoin);
            source.Read(out this.DeadAnimation);
            source.Read(out this.DeadTime);
        }
    }
}
