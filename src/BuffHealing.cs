/*
 * An instant healing buff. It plays its sound and sets the player's role state. It refills HP only
 * while the battle is still running, then refreshes the HP display, plays the heal effect and
 * removes itself in the same call.
 */
using System;
using AutoGenerator;
using UnityEngine;

public class BuffHealing : BuffBase
{
    protected const float Duation = 10f;

    public sealed override BuffGenerator.BuffType Type
    {
        get { return BuffGenerator.BuffType.Healing; }
    }

    public override void BeginBuff()
    {
        base.BeginBuff();
        AudioManager.Instance.PlayClip("egg_heal_01", AudioManager.AudioType.sfx, false, 1f, false);
        Player.Instance.SetIndexOfRoleThr();
        if (!EnemyController.Instance.IsBattleEnd)
        {
            Player.Instance.ResetHp();
        }    
        UIBattleManager.Instance.RefreshPlayerHp();
        UIBattleManager.Instance.PlayHealingEff();
        Finished();
    }
}
