/*
 * Holds one row of the ground-enemy table: stats, animation timings and speeds, and the names of
 * sounds and death effects. DataBaseManager creates one per row with the parameterless constructor
 * and fills it through Read, which takes each field from the shared DataSerializer in declaration
 * order. The two enum fields arrive as ints and are cast back.
 */
using System;
using DatabaseExporter.Core.Base;
using UnityEngine;
using Util;


namespace AutoGenerator
{
    /// <summary>
    /// One ground enemy. The rows follow SoldierID's order, because the table is indexed by it.
    /// </summary>
    public class CommonEnemyData : RecordBase
    {
        /// <summary>
        /// Cast from an int without a range check, so a stored value outside SoldierID still
        /// becomes an unnamed SoldierID value rather than failing.
        /// </summary>
        public SoldierID ID;
        public string Name;
        public SoldierType Type;
        public string Model;
        public int HP;
        public float Dph;
        public float MoveSpeed;
        public int DropCoin;
        public float Duration_Ready;
        public float Duration_Attack;
        public float Duration_Die;
        public float AnimationSpeed_Run;
        public float AnimationSpeed_Ready;
        public float AnimationSpeed_Attack;
        public float AnimationSpeed_Die;
        public string ShootSound;
        public string ShootSound2;
        public string ShootSound3;
        public string RifleDeadSound;
        public string CannonDeathEff;
        public string LaserDeathEff;

        public CommonEnemyData()
        {
        }

        /// <summary>
        /// Fields must be read in the same order they were written.
        /// </summary>
        public override void Read(DataSerializer source)
        {
            // The enum is read as an int into a temporary and then cast; Type is handled the same
            // way, and reading either at a different position would shift every later field.
            int ID_Temp;
            source.Read(out ID_Temp);
            ID=(SoldierID)ID_Temp;
            source.Read(out this.Name);
            int Type_Temp;
            source.Read(out Type_Temp);
            Type=(SoldierType)Type_Temp;
            // From here each field is read straight into itself. A new field needs its Read placed
            // exactly where the table writes it, or every following value lands in the wrong
            // field.
            source.Read(out this.Model);
            source.Read(out this.HP);
            source.Read(out this.Dph);
            source.Read(out this.MoveSpeed);
            source.Read(out this.DropCoin);
            source.Read(out this.Duration_Ready);
            source.Read(out this.Duration_Attack);
            source.Read(out this.Duration_Die);
            source.Read(out this.AnimationSpeed_Run);
            source.Read(out this.AnimationSpeed_Ready);
            source.Read(out this.AnimationSpeed_Attack);
            source.Read(out this.AnimationSpeed_Die);
            source.Read(out this.ShootSound);
            source.Read(out this.ShootSound2);
            source.Read(out this.ShootSound3);
            source.Read(out this.RifleDeadSound);
            source.Read(out this.CannonDeathEff);
            source.Read(out this.LaserDeathEff);
        }
    }
}
