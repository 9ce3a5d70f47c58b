/*
 * Loads every data table once and keeps its rows in lists. The manager is created on the first
 * access to Instance, and its field initializers call Load for each table in turn, so that first
 * access reads all nine assets. Load reads an int row count from the asset's bytes, then creates
 * that many records and lets each one read its own fields from the same DataSerializer.
 */
using System.Collections.Generic;
using AutoGenerator;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;

namespace DatabaseExporter
{
    /// <summary>
    /// Every data table, loaded once on first use from Resources/Data/&lt;Name&gt; (an int row count,
    /// then the rows). Rows keep the table's order: CommonEnemyDataRecords is indexed by SoldierID
    /// and AirEnemyDataRecords by AirForceType.
    /// </summary>
    public class DataBaseManager
    {
        private static DataBaseManager _instance;
        public static DataBaseManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataBaseManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Initializers run in declaration order. If any asset is missing, asset.bytes throws,
        /// construction fails, and _instance stays null, so the next access to Instance tries
        /// again.
        /// </summary>
        public List<AchieveData> AchieveDataRecords = Load<AchieveData>("AchieveData");
        public List<AirEnemyData> AirEnemyDataRecords = Load<AirEnemyData>("AirEnemyData");
        public List<CommonEnemyData> CommonEnemyDataRecords = Load<CommonEnemyData>("CommonEnemyData");
        public List<FakeNameData> FakeNameDataRecords = Load<FakeNameData>("FakeNameData");
        public List<RoleData> RoleDataRecords = Load<RoleData>("RoleData");
        public List<SceneCfgData> SceneCfgDataRecords = Load<SceneCfgData>("SceneCfgData");
        public List<TrailerData> TrailerDataRecords = Load<TrailerData>("TrailerData");
        public List<TutorialData> TutorialDataRecords = Load<TutorialData>("TutorialData");
        public List<WeaponData> WeaponDataRecords = Load<WeaponData>("WeaponData");

        private static List<T> Load<T>(string name) where T : RecordBase, new()
        {
            List<T> records = new List<T>();
            TextAsset asset = Resources.Load<TextAsset>("Data/" + name);
            DataSerializer source = new DataSerializer();
            source.Data = asset.bytes;
            int count;
            // A count of 0 or less gives an empty list. The count must match the rows actually
            // written, because nothing here checks for leftover or missing bytes.
            source.Read(out count);
            for (int i = 0; i < count; ++i)
            {
                T record = new T();
                record.Read(source);
                records.Add(record);
            }
            return records;
        }
    }
}
