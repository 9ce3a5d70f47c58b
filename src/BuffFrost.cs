/*
 * A frost buff that lasts 10 seconds. It plays its sounds, shows the frost screen effect and tells
 * EnemyController to apply the slow. On removal it stops the looped sound, tells EnemyController
 * the buff has ended and hides the effect.
 */
using AutoGenerator;

public class BuffFrost : BuffBase
{
    public sealed override BuffGenerator.BuffType Type
    {
        get { return BuffGenerator.BuffType.Frost; }
    }

    public override void BeginBuff()
    {
        base.BeginBuff();
        AudioManager.Instance.PlayClip("egg_slow_01", AudioManager.AudioType.sfx, false, 1f, false);
        AudioManager.Instance.PlayClip("egg_slow_02", AudioManager.AudioType.sfx, true, 1f, false);
        // Sets a positive TotalTime so the BuffBase timer removes the buff after 10 seconds.
        TotalTime = 10;
        TimePassed = 0;
        UIBattleManager.Instance.PlayFrostEff();
        EnemyController.Instance.FrostBuffApply(this);
    }

    public  float Speed
    {
        get { return 0.5f; }
    }

    public override void Update(float deltaTime)
    {
        base.Update(deltaTime);
    }

    public override void OnBuffRemove()
    {
        base.OnBuffRemove();
        AudioManager.Instance.StopClip("egg_slow_02");
        EnemyController.Instance.ForstBuffRemove();
        UIBattleManager.Instance.DisableFrostEff();
    }
}
