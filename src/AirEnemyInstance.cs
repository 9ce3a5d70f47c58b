/*
 * Runs one flying enemy through a timed life: it follows a path set up by SetAirLine, fires at the
 * player during a time window, and is removed when the path ends or after it is killed. Start
 * records the time that every later timing check in Update counts from. Update is a three-state
 * machine (Flying, FlyShooting, Die) that also steers the model through Move. Damage arrives
 * through OnDemage, and it calls Die once Hp reaches zero. Both removal paths stop the looped
 * sounds and hand the model and effects back to ResourceRecycler in DestroyEnemy.
 */
using System;
using UnityEngine;
using AutoGenerator;

public class AirEnemyInstance : EnemyBase
{
    private const float HurtTime = 0.2f;

    [NonSerialized]
    public AirEnemyData EnemyData;

    private ResourcePaire modelPaire;

    

    /// <summary>
    /// Holds the current state of the Update state machine. Die is set only by Die(), and no path
    /// leads back out of it.
    /// </summary>
    private ActionType CurrActionType = ActionType.Flying;

    /// <summary>
    /// Game time at Start. BeginAttackTime, EndAttackTime and the shot schedule are all counted in
    /// seconds from this moment.
    /// </summary>
    private float startTimeStamp;

    /// <summary>
    /// Counts the shots fired in the current attack window. Shot k is due once the elapsed time
    /// passes BeginAttackTime + k * AttackInterval.
    /// </summary>
    private int ShootTimes = 0;

    protected ParticleSystem FireEff;

    protected ResourcePaire DeadEff;

    protected float BeginAttackTime;

    protected float EndAttackTime;

    /// <summary>
    /// Makes sure the gunfire sound is chosen and started only once for this enemy.
    /// </summary>
    private bool bStartAttack;

    protected MovePath move;

    private bool outOfSight;

    /// <summary>
    /// Holds the time of the latest non-lethal hit, used for the hurt flag. Die overwrites it with
    /// the time of death, which starts the DeadTime countdown.
    /// </summary>
    private float LastHurtTime;

    private bool IsHurt = false;

    private enum ActionType
    {
        Flying,
        FlyShooting,
        Die
    }


    protected void Start()
    {
        AudioManager.Instance.PlayClip("flypunk_01", AudioManager.AudioType.sfx, true, 1f, false);
        bStartAttack = false;
        // The model is parented to this transform, so it moves with the path and is released
        // together with the enemy in DestroyEnemy.
        modelPaire = ResourceRecycler.Instance.CreateModel(EnemyData.Model, Vector3.zero, Quaternion.identity,
            Vector3.one, true, this.transform);
        // Weapon raycasts identify air enemies by this tag, so the model must carry it to be a
        // valid target.
        modelPaire.GameObj.tag = "AirEnemy";

        Hp = EnemyData.HP;
        // The first ParticleSystem in the model is used as the muzzle flash. If the model has
        // none, FireEff is null and Shoot skips the flash.
        FireEff = modelPaire.GameObj.GetComponentInChildren<ParticleSystem>();
        CurrActionType = ActionType.Flying;
        startTimeStamp = GameTimer.Instance.TimeFromStart;
        LastHurtTime = 0;
        IsHurt = false;
    }

    protected override int DropCoin
    {
        get { return EnemyData.DropCoin; }
    }

    void Update()
    {
        // Elapsed seconds since Start. This is the clock for the attack window and the shot
        // schedule.
        float passedTime = GameTimer.Instance.TimeFromStart - startTimeStamp;

        if (CurrActionType == ActionType.Flying)
        {
            //攻击区域开始
            if (passedTime > BeginAttackTime &&
                passedTime < EndAttackTime)
            {
                // The state changes on this frame, but the first shot is only checked on the next
                // frame, in the FlyShooting branch.
                CurrActionType = ActionType.FlyShooting;

                if (!bStartAttack)
                {
                    bStartAttack = true;
                    // The integer overload excludes its maximum, so this picks 0 or 1, one of two
                    // rifle clips.
                    switch (UnityEngine.Random.Range(0, 2))
                    {
                        case 0:
                            AudioManager.Instance.PlayClip("gun_rifle_03", AudioManager.AudioType.sfx, true, 0.5f, false);
                            break;
                        case 1:
                            AudioManager.Instance.PlayClip("gun_rifle_04", AudioManager.AudioType.sfx, true, 0.5f, false);
                            break;
                    }

                }
            }
            //飞行过程结束
            else if (IsFlyEnd())
            {
                AudioManager.Instance.StopClip("flypunk_01");
                // Passes false so reaching the end of the path awards no coins, unlike a kill
                // through Die.
                this.OnDie(false);
                this.DestroyEnemy();
            }
        }
        else if(CurrActionType == ActionType.FlyShooting)
        {
            if (passedTime > EndAttackTime)
            {

                CurrActionType = ActionType.Flying;
                AudioManager.Instance.StopClip("gun_rifle_03");
                AudioManager.Instance.StopClip("gun_rifle_04");
            } 
            else if (passedTime > BeginAttackTime + ShootTimes * EnemyData.AttackInterval)
            {
                ShootTimes++;
                Shoot();
            }
        }
        else if (CurrActionType == ActionType.Die)
        {
            // LastHurtTime here holds the time of death set in Die. The body or death effect stays
            // for DeadTime seconds before removal.
            if (LastHurtTime + EnemyData.DeadTime < GameTimer.Instance.TimeFromStart)
            {
                this.DestroyEnemy();
            }
        }

        // The hurt flag clears 0.2 s after the latest hit. Each new hit moves LastHurtTime forward
        // and so extends it.
        if (IsHurt && GameTimer.Instance.TimeFromStart - LastHurtTime > HurtTime)
        {
            IsHurt = false;
        }

        // Once dead, Move is not called, so the enemy stops turning and stops checking how far
        // away it is.
        if (CurrActionType != ActionType.Die)
            Move(GameTimer.Instance.DeltaTime);
    }

    private void Shoot()
    {
        if (FireEff != null)
        {
            FireEff.Play(true);
        }
        
        if (IsHitPlayer)
        {
            Player.Instance.OnDemage(EnemyData.Dph);
            Zhenping.Instance.PlaySmallEffect();
        }
    }

    private bool IsHitPlayer
    {
        // Draws a float between 0 and 1 and compares it with HitRate. A HitRate of 0.3 hits about
        // 30% of shots, and 0 never hits.
        get { return UnityEngine.Random.Range(0, 1.0f) < EnemyData.HitRate; }
    }

    /// <summary>
    /// Must be called before the first Update, because Move and IsFlyEnd use the MovePath component
    /// created here. The attack times are seconds from Start.
    /// </summary>
    public void SetAirLine(iTween.CRSpline line, float totalTime, float beginAttackTime,
        float endAttackTime, AnimationCurve curve, MovePath.TowardsControlType toward)
    {
        move = gameObject.AddComponent<MovePath>();
        move.MoveLine = line;
        move.TotalTime = totalTime;
        move.Curve = curve;

        this.BeginAttackTime = beginAttackTime;
        this.EndAttackTime = endAttackTime;

        move.TowardsType = toward;
    }

    public override void OnDie(bool addCoin)
    {
        // Stops every looped clip this enemy may have started, then plays the one-shot explosion.
        AudioManager.Instance.StopClip("flypunk_01");
        AudioManager.Instance.StopClip("gun_rifle_03");
        AudioManager.Instance.StopClip("gun_rifle_04");
        //爆炸声音
        AudioManager.Instance.PlayClip("boom_small_01", AudioManager.AudioType.sfx, false, 1f, false);
        base.OnDie(addCoin);
        // The path is paused so a dying enemy stays where it was killed while the death effect
        // plays.
        if (move)
            move.Pause();
    }

    private void DestroyEnemy()
    {
        // SafeDestroyModel and SafeDestroyEff take the field by ref. The model check also lets
        // this run a second time without trouble.
        if (modelPaire != null)
        {
            ResourceRecycler.Instance.SafeDestroyModel(ref modelPaire);
        }

        ResourceRecycler.Instance.SafeDestroyEff(ref DeadEff);

        AudioManager.Instance.StopClip("flypunk_01");
        AudioManager.Instance.StopClip("gun_rifle_03");
        AudioManager.Instance.StopClip("gun_rifle_04");

        Destroy(this.gameObject);
    }



    public void Die()
    {
        // Passes true so a kill awards coins, unlike the path-end exit in Update.
        OnDie(true);
        CurrActionType = ActionType.Die;
        LastHurtTime = GameTimer.Instance.TimeFromStart;
        // The collider is turned off so later raycasts and explosions no longer find this enemy
        // while its death plays.
        Collider col = GetComponent<Collider>();
        if (col)
        {
            col.enabled = false;
        }

        if (IsHurt)
        {
            IsHurt = false;
        }

        // With no death animation the enemy is removed at once. Otherwise the model is hidden, the
        // death effect plays in its place, and Update removes the enemy after DeadTime.
        if (string.IsNullOrEmpty(EnemyData.DeadAnimation))
        {
            DestroyEnemy();
        }
        else
        {
            modelPaire.GameObj.SetActive(false);
            DeadEff = ResourceRecycler.Instance.CreateEffect(EnemyData.DeadAnimation, Vector3.zero,
                Quaternion.identity, Vector3.one, true, this.transform);
            DeadEff.GameObj.particleSystem.Play(true);
        }
    }


    protected virtual void Move(float deltaTime)
    {
        // With TowardsType useIt, the enemy turns every frame to face the player's view pivot.
        if (move.TowardsType == MovePath.TowardsControlType.useIt)
        {
            this.transform.LookAt(OperationController.Instance.RotateTrans);
        }

        // Once the enemy is out of sight the flag stays set and the distance check stops running.
        if (!outOfSight)
        {
            CheckOutOfSight();
        }
    }

    protected virtual void CheckOutOfSight()
    {
        Vector3 pos = OperationController.Instance.RotateTrans.position;
        Vector3 cur = this.transform.position;
        // Height is zeroed so only horizontal distance counts.
        pos.y = 0;
        cur.y = 0;
        float sqr = Vector3.SqrMagnitude(pos - cur);

        // 225 is 15 squared, so this means more than 15 units away. For example, an offset of (10,
        // 12) gives 100 + 144 = 244, which is out of sight.
        if (sqr > 225)
        {
            outOfSight = true;
        }
    }


    public override void OnDemage(float demage, bool isDirect, bool isHeadHit)
    {
        // The base handler runs first and Hp is reduced here afterwards.
        base.OnDemage(demage, isDirect, isHeadHit);
        Hp = Hp - demage;
        if (Hp <= 0)
        {
            Die();
        }
        else
        {
            LastHurtTime = GameTimer.Instance.TimeFromStart;
            if (!IsHurt)
            {
                IsHurt = true;
            }
        }
    }

    protected virtual bool IsFlyEnd()
    {
        return move.IsMoveFinished();
    }

    /// <summary>
    /// Looks up the model's "AimPoint" child once and caches it in CachedAim. It returns null if
    /// the model has already been released and nothing was cached.
    /// </summary>
    public override Transform AimCenter
    {
        get
        {
            if (CachedAim == null && modelPaire != null)
            {
                CachedAim = modelPaire.GameObj.transform.FindChild("AimPoint");
            }
            return CachedAim;
        }
    }

    public bool IsOutOfSight()
    {
        return outOfSight;
    }
}
