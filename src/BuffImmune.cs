/*
 * An immunity buff: starting it loops a shield sound, sets a ten-second duration and shows the
 * immune UI effect, and removing it hides the effect and stops the sound. Update raises the
 * twinkle flag once fewer than four seconds remain.
 */
using UnityEngine;

public class BuffImmune : BuffBase
{
    protected bool twinkle;

    public sealed override BuffGenerator.BuffType Type
    {
        get { return BuffGenerator.BuffType.Immune; }
    }

    public override void BeginBuff()
    {
        base.BeginBuff();

        AudioManager.Instance.PlayClip(
            "egg_shield_01",
            AudioManager.AudioType.sfx,
            true);

        TotalTime = 10f;
        TimePassed = 0.0f;
        twinkle = false;

        UIBattleManager.Instance.PlayImmuneEff();
    }

    public override void OnBuffRemove()
    {
        UIBattleManager.Instance.DisableImmuneEff();
        base.OnBuffRemove();

        AudioManager.Instance.StopClip("egg_shield_01");
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        // Example: with TotalTime 10 and TimePassed 6.5, 3.5 seconds remain, so twinkle turns on.
        if((TotalTime - TimePassed) < 4.0f && twinkle == false)
        {
            twinkle = true;
        }
    }
}
