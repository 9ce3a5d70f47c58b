using System;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;


namespace AutoGenerator
{
    /// <summary>
    /// One level at one difficulty. BossID 0 means the level has no boss. The enemy fields are
    /// lists in text that EnemySpawnAlgorithm parses: CommonEnemy "(Type,count);...",
    /// CommonEnemyOrder "(startWait,interval,count);...", SpecialEnemy
    /// "(wave,insertIndex,Type,count,...);...", AirEnemy "(Type,count,interval,beginTime);...".
    /// </summary>
    public class SceneCfgData : RecordBase
    {
        public int Chapter = 0;
        public int Level = 0;
        public Difficulties Difficulty;
        public string SceneName;
        public string Icon;
        public int BossID = 0;
        public string DynamicObj;
        public SoldierID First5Enemy;
        public string CommonEnemy;
        public string CommonEnemyOrder;
        public string SpecialEnemy;
        public string AirEnemy;
        public float DogAttack;
        public float DogSize;

        public SceneCfgData()
        {
        }

        /// <summary>
        /// Fields must be read in the same order they were written.
        /// </summary>
        public override void Read(DataSerializer source)
        {
            source.Read(out this.Chapter);
            source.Read(out this.Level);
            int Difficulty_Temp;
            source.Read(out Difficulty_Temp);
            Difficulty=(Difficulties)Difficulty_Temp;
            source.Read(out this.SceneName);
            source.Read(out this.Icon);
            source.Read(out this.BossID);
            source.Read(out this.DynamicObj);
            int First5Enemy_Temp;
            source.Read(out First5Enemy_Temp);
            First5Enemy=(SoldierID)First5Enemy_Temp;
            source.Read(out this.CommonEnemy);
            source.Read(out this.CommonEnemyOrder);
            source.Read(out this.SpecialEnemy);
            source.Read(out this.AirEnemy);
            source.Read(out this.DogAttack);
            source.Read(out this.DogSize);
        }
    }
}
