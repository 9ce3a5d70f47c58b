/*
 * Thirteen implicitly numbered identifiers, from M_1_F1 at 0 to M_3_F6 at 12.
 */
using UnityEngine;
namespace AutoGenerator
{
    public enum AirForceType
    {
        M_1_F1,
        M_1_F2,
        M_1_F3,
        M_2_F1,
        M_2_F2,
        M_2_F3,
        M_2_F4,
        M_3_F1,
        M_3_F2,
        M_3_F3,
        M_3_F4,
        M_3_F5,
        M_3_F6,
    }
}
