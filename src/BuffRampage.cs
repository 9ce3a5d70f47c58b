/*
 * A rampage buff: starting it loops the rage sound, sets a ten-second duration, turns the current
 * weapon gold and plays the rampage UI effect. Finished stops the sound, restores the normal
 * weapon and hides the effect.
 */
using UnityEngine;

public class BuffRampage : BuffBase
{
    public sealed override BuffGenerator.BuffType Type
    {
        get { return BuffGenerator.BuffType.Rampage; }
    }

    public override void BeginBuff()
    {
        base.BeginBuff();

        AudioManager.Instance.PlayClip(
            "egg_rage_01",
            AudioManager.AudioType.sfx,
            true);

        TotalTime = 10f;
        TimePassed = 0f;
        WeaponController.Instance.CurrWeaponCache.ChangeToGold();

        UIBattleManager.Instance.PlayRampageEff();
    }

    public override void Finished()
    {
        base.Finished();

        AudioManager.Instance.StopClip("egg_rage_01");
        // The weapon is restored through the controller rather than through the cached weapon that
        // was turned gold.
        WeaponController.Instance.ChangeToNormal();
        UIBattleManager.Instance.DisableRampageEff();
    }
}
