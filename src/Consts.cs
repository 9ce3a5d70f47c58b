/*
 * Boss states Attack, Damage, Other (0 to 2) and two guide kinds.
 */
using UnityEngine;

public enum BossState
{
    Attack,
    Damage,
    Other,
}

public enum GuideType
{
    EnemyGuide,
    GiftGuide,
}
