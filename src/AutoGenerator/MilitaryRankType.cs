/*
 * Military ranks numbered implicitly in declaration order, from Navy at 0 to Beluga at 33.
 */
using UnityEngine;
namespace AutoGenerator
{ 
    public enum MilitaryRankType
    {
        Navy,
        NavyCaptain,
        NavyaMajor,
        NavyGeneral,
        /// <summary>
        /// Each branch holds four consecutive values, for example Army 4 through ArmyGeneral 7.
        /// </summary>
        Army,
        ArmyCaptain,
        ArmyMajor,
        ArmyGeneral,
        Air,
        AirCaptain,
        AirMajor,
        AirGeneral,
        Generalissimo,
        /// <summary>
        /// From here triples run Soldier, Captain, Commando, with AirDefenderSoldier at 13 and
        /// UmbrellaCommando at 30.
        /// </summary>
        AirDefenderSoldier,
        AirDefenderCaptain,
        AirDefenderCommando,
        RadarSoldier,
        RadarCaptain,
        RadarCommando,
        CoastSoldier,
        CoastCaptain,
        CoastCommando,
        ArmorSoldier,
        ArmorCaptain,
        ArmorCommando,
        MissileSoldier,
        MissileCaptain,
        MissileCommando,
        UmbrellaSoldier,
        UmbrellaCaptain,
        UmbrellaCommando,
        Eagle,
        Lightning,
        Beluga,
    }
}
