/*
 * Marks a point for an area strike. It registers itself with AoeController when it wakes and stays
 * disabled until Reset. After Reset, Update counts game time, explodes once DelayTime has passed,
 * and calls Stop after a further three seconds. For example, with DelayTime 1 it explodes once
 * more than 1 s has passed and stops after 4 s. The explosion kills ground enemies within
 * ExploreRadius through EnemyController, passing the strike id on.
 */
using UnityEngine;

public class AoeExplorePoint : MonoBehaviour ,PauseAbleBase
{
    protected const float Duration = 3f;

    protected const string ExploreEff = "AOE";

    public int Group;

    public int ExploreRadius;

    [System.NonSerialized]
    public float DelayTime;

    /// <summary>
    /// Seconds counted since the last Reset, advanced by GameTimer so that pausing the game pauses
    /// it too.
    /// </summary>
    protected float TimePassed;

    protected ResourcePaire Eff;

    protected int AoeId;

    public void Reset(int aoeId)
    {
        AoeId = aoeId;
        TimePassed = 0;
        // An effect still burning from the last strike is released, so this strike explodes again.
        ResourceRecycler.Instance.SafeDestroyEff(ref Eff);
        enabled = true;
    }

    protected void Explore()
    {
        AudioManager.Instance.PlayClip("boom_big_01", AudioManager.AudioType.sfx, false, 1f, false);
        Eff = ResourceRecycler.Instance.CreateEffect(ExploreEff, Vector3.zero, Quaternion.identity, Vector3.one, true, this.transform);
        Eff.GameObj.particleSystem.Play(true);
        Zhenping.Instance.PlayBiggerEffect();
 
        // Passes the id given to Reset, so the kill is linked to this particular strike.
        EnemyController.Instance.KillGroundEnemy(this.transform.position, ExploreRadius, false, AoeId);
    }

    public void OnPause()
    {
        if (Eff != null)
        {
            Eff.GameObj.particleSystem.Pause(true);
        }
    }

    public void OnResume()
    {
        if (Eff != null)
        {
            Eff.GameObj.particleSystem.Play(true);
        }
    }

    public void Stop()
    {
        enabled = false;
        ResourceRecycler.Instance.SafeDestroyEff(ref Eff);
    }

    public void Update()
    {
        TimePassed += GameTimer.Instance.DeltaTime;
        // Once the delay and the effect's duration have both passed, the point disables itself and
        // releases its effect.
        if (TimePassed > Duration + DelayTime)
        {
            Stop();
            return;
        }

        if (TimePassed > DelayTime)
        {
            // Eff is non-null after the explosion, so each Reset causes exactly one explosion.
            if (Eff == null)
                Explore();
        }
    }

    public void Awake()
    {
        // Starts disabled so Update does not run until Reset is called.
        enabled = false;
        AoeController.Instance.AddExplorePoint(this);
    }
}
