/*
 * Drives a ground enemy from spawn to removal: ResetEnemyData loads the model and stats from
 * EnemyData, BeginRoute points a NavMeshAgent at the route end, and Update then steps a timed
 * state machine through running, aiming, repeated firing at the player and dying. OnDemage takes
 * in damage: it flashes a hurt shader, shows the health bar for two seconds and calls Die at zero
 * health, and Die picks a death sound and effect from the current weapon while leaving removal to
 * Update. One Speed factor scales navigation, animation, particles and the state timers, and pause
 * and resume freeze and restore those parts. EnemyData must be set and ResetEnemyData called
 * before BeginRoute, which reads the model's colliders and animation.
 */
using System;
using UnityEngine;
using AutoGenerator;
using Random = UnityEngine.Random;

public class GroundEnemyAIBase : EnemyBase, PauseAbleBase
{
    public const float ElectricalEffStayTime = 0.7f;

    /// <summary>
    /// How long the hurt shader stays after the latest hit, in Speed-scaled time.
    /// </summary>
    private const float HurtTime = 0.2f;
    public int Wave = -1;

    protected enum ActionType
    {
        Running,
        Showing,
        Hiding,
        Hiden,
        StopAim,
        StopShooting,
        Die,
    }


    private NavMeshAgent navAgent = null;
    [NonSerialized] public CommonEnemyData EnemyData;

    protected ResourcePaire ModelPaire = null;
    private ResourcePaire DeathEff = null;
    /// <summary>
    /// Current state of the state machine that Update advances.
    /// </summary>
    protected ActionType CurrActionType = ActionType.Running;
    protected EnemyModel enemyModel;

    /// <summary>
    /// Reads through enemyModel, so it only works after ResetEnemyData has found an EnemyModel on
    /// the created model.
    /// </summary>
    protected Animation ModelAnimation { get { return enemyModel.ModelAnimation; } }

    public virtual void ResetEnemyData()
    {
        name = EnemyData.Name;
        ModelPaire = ResourceRecycler.Instance.CreateModel(
            EnemyData.Model,
            Vector3.zero,
            Quaternion.identity,
            Vector3.one,
            true, transform);
		ModelPaire.GameObj.tag = Constant.EnemyTag.CommonEnemy;
        enemyModel = ModelPaire.GameObj.GetComponent<EnemyModel>();
        if (enemyModel)
        {
            enemyModel.SetHpBarValue(1f);
            enemyModel.StopAndClearAttackEff();
            enemyModel.SetColliderEnable(true);
        }

        SetHpBarVisible(false);

        // Health is refilled and the hurt state cleared before OnSpawn runs.
        Hp = EnemyData.HP;
        LastHurtTime = 0f;
        IsHurt = false;

        OnSpawn();
    }

    /// <summary>
    /// Shared timer for whichever state is active (ready, attack or death); each transition resets
    /// it to zero.
    /// </summary>
    private float LastShootTime = 0f;
    protected RouteWayPoint.RouteWayInfo RouteInfo = null;


    protected float _radius;
    public float Radius { get { return _radius; } }

    protected bool IsAiming = false;

	public virtual void BeginRoute(RouteWayPoint.RouteWayInfo routeWayInfo)
    {
        RouteInfo = routeWayInfo;

        // The agent is added on first use and reused if the object already has one.
        navAgent = gameObject.GetComponent<NavMeshAgent>();
        if (navAgent == null)
        {
            navAgent = gameObject.AddComponent<NavMeshAgent>();
        }

        // Example: MoveSpeed 4 at Speed 0.5 gives an agent speed of 2.
        navAgent.speed = EnemyData.MoveSpeed * Speed;
        navAgent.stoppingDistance = 0.5f;
        navAgent.angularSpeed = 120f;
        navAgent.baseOffset = 0f;
        navAgent.radius = 0.2f;

        // Agent height and radius follow the last BoxCollider tagged as a common enemy; a box 0.8
        // deep gives radius 0.4, and with no such box the radius stays 0.2 and Radius keeps its
        // previous value.
        Collider[] colliders = enemyModel.Colliders;
        foreach (Collider collider in colliders)
        {
            BoxCollider box = collider as BoxCollider;
            if (box && box.tag == Constant.EnemyTag.CommonEnemy)
            {
                navAgent.height = box.size.y;
                navAgent.radius = box.size.z * 0.5f;
                _radius = navAgent.radius;
            }
        }

        // Integer Random.Range excludes the maximum, so Normal gets 10–29, Elite 30–49 and every
        // other type 50–69; Unity treats lower values as more important when agents avoid each
        // other.
        if (EnemyData.Type == SoldierType.Normal)
        {
            navAgent.avoidancePriority = Random.Range(10, 30);
        }
        else if (EnemyData.Type == SoldierType.Elite )
        {
            navAgent.avoidancePriority = Random.Range(30, 50);
        }
        else
        {
            navAgent.avoidancePriority = Random.Range(50, 70);
        }

        ModelAnimation.Play(Constant.EnemyAnimationName.Run);
        ModelAnimation[Constant.EnemyAnimationName.Run].speed = EnemyData.AnimationSpeed_Run * Speed;
        CurrActionType = ActionType.Running;

        NavMeshPath path = new NavMeshPath();
        transform.LookAt(RouteInfo.End);
        navAgent.CalculatePath(RouteInfo.End, path);
        navAgent.SetPath(path);
		
        LastShootTime = 0f;
    }

    private float LastHurtTime = 0f;
    private bool IsHurt = false;

    public const float BlinkTime = 0.8f;
    /// <summary>
    /// -1 means the health-bar hide countdown is off; 0 or more counts up since the last hit.
    /// </summary>
    protected float HpBarTimer = -1f;
    protected virtual void Update()
    {
        // Each branch advances LastShootTime by the Speed-scaled DeltaTime, so at Speed 2 every
        // ready, attack and death duration passes twice as fast.
        if (CurrActionType == ActionType.Running)
        {
            //判断离移动终点距离，靠近终点停止并开枪
            if (navAgent.remainingDistance < 1f)
            {
                StopAndAim();
            }
        }
        else if (CurrActionType == ActionType.StopAim)
        {
            LastShootTime += DeltaTime;
            if (LastShootTime > EnemyData.Duration_Ready)
            {
                StopAndKeepFire();
            }
        }
        else if( CurrActionType == ActionType.StopShooting )
        {
            // Fires again each time Duration_Attack elapses; StopAndKeepFire resets the timer, so
            // firing repeats until death.
            LastShootTime += DeltaTime;
            if (LastShootTime > EnemyData.Duration_Attack)
            {
                StopAndKeepFire();
            }
        }
        else if (CurrActionType == ActionType.Die)
        {
            LastShootTime += DeltaTime;
            // With a death effect, the model's shader amount climbs from 0 to 1 over 1.5 seconds
            // (0.5 at 0.75 s) and then the model is removed, while the effect stays until
            // Duration_Die.
            if (DeathEff != null)
            {
                if (LastShootTime > 1.5f)
                {
                    SafeDeleteModel();
                }
                else if (enemyModel)
                {
                    enemyModel.SetShaderAmount(LastShootTime / 1.5f);
                }
            }


            if ( LastShootTime > EnemyData.Duration_Die )
            {
                DestroyEnemy();
            }
        }

        // The hurt timer runs every frame in any state; once it passes 0.2 scaled seconds after
        // the latest hit, the normal shader returns.
        LastHurtTime += DeltaTime;
        if (IsHurt && LastHurtTime > HurtTime)
        {
            IsHurt = false;
            if (enemyModel)
            {
                enemyModel.SetRendererShader(ResourceRecycler.ChangeShaderType.ToNormal);
            }
        }

        // This countdown uses unscaled GameTimer time, so the bar hides 2 seconds after the last
        // hit whatever Speed is, but stays visible while the enemy is aimed at.
        if (HpBarTimer >= 0)
        {
            HpBarTimer += GameTimer.Instance.DeltaTime;
            if (HpBarTimer > 2f)
            {
                HpBarTimer = -1f;
                if (!IsAiming)
                {
                    SetHpBarVisible(false);
                }
            }
        }

    }

    /// <summary>
    /// Aiming forces the bar on; when aiming ends the bar hides at once only if no post-hit
    /// countdown is running, otherwise Update hides it when the countdown ends.
    /// </summary>
    public void SetAiming(bool aiming)
    {
        IsAiming = aiming;
        if (IsAiming)
        {
            SetHpBarVisible(true);
        }
        else
        {
            if (HpBarTimer < 0)
            {
                SetHpBarVisible(false);
            }
        }
    }

    protected void SetHpBarVisible(bool visible)
    {
        if (enemyModel)
        {
            enemyModel.SetHpBarVisible(visible);
        }
    }

    protected void StopAndAim()
    {
        if (navAgent)
        {
            navAgent.Stop(true);
        }

        // The target keeps the enemy's own height so LookAt only turns it about the vertical axis;
        // AlienBoss keeps its facing.
        Vector3 target = OperationController.Instance.RotateTrans.position;
        target.y = transform.position.y;
        if (EnemyData.Type != SoldierType.AlienBoss)
        {
            transform.LookAt(target);
        }

        ModelAnimation.CrossFade(Constant.EnemyAnimationName.Ready);
        ModelAnimation[Constant.EnemyAnimationName.Ready].speed = EnemyData.AnimationSpeed_Ready * Speed;
        // The state is set to StopShooting, so Update fires the first shot once Duration_Attack
        // has passed.
        CurrActionType = ActionType.StopShooting;
        LastShootTime = 0f;


        //狗处理
        if(EnemyData.Type != SoldierType.AlienBoss)
        {	
            if (PoliceDogController.IsExist())
            {
	            // Non-boss enemies are handed to the police dog controller, and only when one
	            // exists.
	            PoliceDogController.Instance.checkEnemyIsAssailable(this);
            }
        }
    }

    private void StopAndKeepFire()
    {
        if (enemyModel)
        {
            enemyModel.PlayAttackEff();
        }
        // Integer Range(0, 3) yields 0, 1 or 2, picking one of three shot sounds evenly.
        int rand = UnityEngine.Random.Range(0, 3);
        switch (rand)
        {
            case 0:
                AudioManager.Instance.PlayClip(EnemyData.ShootSound, AudioManager.AudioType.sfx, false, 0.5f);
                break;
            case 1:
                AudioManager.Instance.PlayClip(EnemyData.ShootSound2, AudioManager.AudioType.sfx, false, 0.5f);
                break;
            case 2:
                AudioManager.Instance.PlayClip(EnemyData.ShootSound3, AudioManager.AudioType.sfx, false, 0.5f);
                break;
        }

        ModelAnimation.Play(Constant.EnemyAnimationName.Attack);
        ModelAnimation[Constant.EnemyAnimationName.Attack].speed = EnemyData.AnimationSpeed_Attack * Speed;
        CurrActionType = ActionType.StopShooting;
        LastShootTime = 0f;


        // IsHitPlayer returns true, so each shot damages the player by Dph.
        if (IsHitPlayer)
        {
            Player.Instance.OnDemage(EnemyData.Dph);
            if (EnemyData.Type == SoldierType.Paratrooper)
            {
                // Invoke finds the method by its name string, so renaming PlayBombEff breaks this
                // call, which runs 1.5 seconds later.
                Invoke("PlayBombEff", 1.5f);
            }
        }
    }

    private void PlayBombEff()
    {
        OperationController.Instance.PlayBombEff();
    }

    private bool IsHitPlayer
    {
        get
        {
            return true;
        }
    }

    private void DestroyEnemy()
    {
        SafeDeleteModel();
        SafeDeleteDeathEff();
        Destroy(this.gameObject);
    }

    protected override int DropCoin
    {
        get { return EnemyData.DropCoin; }
    }

    /// <summary>
    /// isDirect selects the weapon-specific death effects; indirect deaths just play the death
    /// animation.
    /// </summary>
    public virtual void Die(bool isDirect)
    {
        OnDie(true);

        if (navAgent)
        {
            navAgent.Stop(true);
        }

        //加到平均路径数目当中
        if (RouteInfo != null)
            RouteWayPoint.Instance.AddWayInfo(RouteInfo, Wave, EnemyController.Instance.IsSpecialEnemyWave(Wave));

        // Entering Die with the timer at zero starts the fade and Duration_Die countdowns in
        // Update.
        CurrActionType = ActionType.Die;

        IsHurt = false;
        LastShootTime = 0f;

        // The death sound follows the player's current weapon; other weapon types play none.
        switch (WeaponController.Instance.CurrentWeaponData.PrototypeData.Type)
        {
            case WeaponType.Rifle:
            {
                AudioManager.Instance.PlayClip(EnemyData.RifleDeadSound, AudioManager.AudioType.sfx);
                break;
            }
            case WeaponType.LaserGun:
            {
                AudioManager.Instance.PlayClip("laser_ash_01", AudioManager.AudioType.sfx);
                break;
            }
            case WeaponType.Cannon:
            {
                AudioManager.Instance.PlayClip("cannon_meat_01", AudioManager.AudioType.sfx);
                break;
            }
        
        }

		// AlienBoss gets none of the effects or death animation below, only the shared cleanup
		// after this block.
		if( EnemyData.Type != SoldierType.AlienBoss ) {
			if(isDirect) {
				// A direct cannon kill replaces the model with the cannon death effect at once;
				// Clear before Play restarts the particles from empty.
				if(WeaponController.Instance.CurrentWeaponData.PrototypeData.Type == WeaponType.Cannon)
	            {
	                DeathEff = ResourceRecycler.Instance.CreateEffect(
	                    EnemyData.CannonDeathEff,
	                    transform.position,
	                    Quaternion.identity,
	                    Vector3.one,
	                    true
	                    );
	                ParticleSystem particle 
	                    = DeathEff.GameObj.GetComponentInChildren<ParticleSystem>();
	                if (particle)
	                {
	                    particle.Clear(true);
	                    particle.Play(true);
	                }
	                SafeDeleteModel();
	            }
	            else if(WeaponController.Instance.CurrentWeaponData.Type == WeaponType.LaserGun)    //雷射
	            {
	                DeathEff = ResourceRecycler.Instance.CreateEffect(
	                    EnemyData.LaserDeathEff,
	                    transform.position,
	                    Quaternion.identity,
	                    Vector3.one,
	                    true
	                    );
	                if (enemyModel)
	                {
	                    enemyModel.SetRendererShader(ResourceRecycler.ChangeShaderType.ToLaserDeath);
	                }
	                ParticleSystem particle
	                    = DeathEff.GameObj.GetComponentInChildren<ParticleSystem>();
	                if (particle)
	                {
	                    particle.Clear(true);
	                    particle.Play(true);
	                }
	                // The laser death plays the die animation at half speed; AnimationSpeed_Die 1
	                // at Speed 1 gives 0.5.
	                ModelAnimation[Constant.EnemyAnimationName.Die].speed = EnemyData.AnimationSpeed_Die * Speed * 0.5f;
	                ModelAnimation.CrossFade(Constant.EnemyAnimationName.Die);
	            }
	            else
	            {    
	                ModelAnimation[Constant.EnemyAnimationName.Die].speed = EnemyData.AnimationSpeed_Die * Speed;
	                ModelAnimation.CrossFade(Constant.EnemyAnimationName.Die);
	            }
			}
			else {
	            ModelAnimation[Constant.EnemyAnimationName.Die].speed = EnemyData.AnimationSpeed_Die * Speed;
	            ModelAnimation.CrossFade(Constant.EnemyAnimationName.Die);
			}
		}

        // Colliders on the dead model are disabled, and the bar countdown is set to -1 so Update
        // will not toggle the bar again.
        if (enemyModel)
        {
            enemyModel.SetColliderEnable(false);
        }

        IsAiming = false;

        HpBarTimer = -1f;
        SetHpBarVisible(false);
    }

    /// <summary>
    /// The shader is reset to normal before the model goes back to ResourceRecycler, which receives
    /// the reference by ref.
    /// </summary>
    private void SafeDeleteModel()
    {
        if (ModelPaire != null)
        {
            if (enemyModel)
            {
                enemyModel.SetRendererShader(ResourceRecycler.ChangeShaderType.ToNormal);
            }
            ResourceRecycler.Instance.SafeDestroyModel(ref ModelPaire);
        }
    }

    private void SafeDeleteDeathEff()
    {
        if (DeathEff != null)
        {
            ResourceRecycler.Instance.SafeDestroyEff(ref DeathEff);
        }
    }

    /// <summary>
    /// Health drops by the damage; at zero or below Die runs, otherwise the hurt flash and bar
    /// update. Example: HP 100 with 40 left after a hit gives a bar value of 0.4.
    /// </summary>
    public override void OnDemage(float demage,bool isDirect,bool isHeadHit = false)
    {
        base.OnDemage(demage,isDirect,isHeadHit);
        Hp -= demage;
        if (Hp <= 0f)
        {
            Die(isDirect);
        }
        else
        {
            // Each hit restarts the 0.2-second hurt timer, but the hurt shader is only set on the
            // first hit of a run of hits.
            LastHurtTime = 0f;
            if (!IsHurt)
            {
                IsHurt = true;

                if (enemyModel)
                {
                    enemyModel.SetRendererShader(ResourceRecycler.ChangeShaderType.ToHurt);
                }
            }

            // Restarts the 2-second bar countdown in Update.
            HpBarTimer = 0;

            if (enemyModel)
            {
                SetHpBarVisible(true);
                enemyModel.SetHpBarValue((float)Hp / EnemyData.HP);
            }
        }
    }

    /// <summary>
    /// Game time scaled by Speed; drives the state timers and the hurt timer but not HpBarTimer.
    /// </summary>
    protected float DeltaTime
    {
        get { return GameTimer.Instance.DeltaTime * Speed; }
    }

    /// <summary>
    /// Agent speed and position updates are only zeroed when the agent has a path; every animation
    /// state, the attack effect and the death particles are then frozen.
    /// </summary>
    public virtual void OnPause()
    {
        if (navAgent && navAgent.hasPath)
        {
            navAgent.speed = 0f;
            navAgent.updatePosition = false;
        }

        foreach (AnimationState animState in ModelAnimation)
        {
            animState.speed = 0f;
        }

        if (enemyModel)
        {
            enemyModel.PauseAttackEff();
        }

        if (DeathEff != null)
        {
            ParticleSystem particle
                        = DeathEff.GameObj.GetComponentInChildren<ParticleSystem>();
            particle.Pause(true);
        }
    }

    /// <summary>
    /// Restores what OnPause froze, taking speeds from EnemyData and GetAnimationSpeed; the attack
    /// effect resumes in every state except Running.
    /// </summary>
    public virtual void OnResume()
    {
        if (navAgent && navAgent.hasPath)
        {
            navAgent.speed = EnemyData.MoveSpeed * Speed;
            navAgent.updatePosition = true;
        }

        foreach (AnimationState animState in ModelAnimation)
        {
            animState.speed = GetAnimationSpeed(animState.name);
        }

        if (CurrActionType != ActionType.Running && enemyModel)
        {
            enemyModel.ResumeAttackEff();
        }
        if (DeathEff != null)
        {
            ParticleSystem particle
                        = DeathEff.GameObj.GetComponentInChildren<ParticleSystem>();
            particle.Play(true);
        }
    }

    /// <summary>
    /// Maps an animation name to its data speed times Speed; Spawn and Hide use HurtTime times
    /// Speed, and unknown names fall back to 1.
    /// </summary>
    public float GetAnimationSpeed(string animName)
    {
        switch (animName)
        {
            case Constant.EnemyAnimationName.Run:
                return EnemyData.AnimationSpeed_Run * Speed;
            case Constant.EnemyAnimationName.Die:
                return EnemyData.AnimationSpeed_Die * Speed;
            case Constant.EnemyAnimationName.Attack:
                return EnemyData.AnimationSpeed_Attack * Speed;
            case Constant.EnemyAnimationName.Ready:
                return EnemyData.AnimationSpeed_Ready * Speed;
            case Constant.EnemyAnimationName.Spawn:
                return HurtTime * Speed;
            case Constant.EnemyAnimationName.Hide:
                return HurtTime * Speed;

        }

        return 1f;
    }

    // 降落伞挂在模型上
    public Transform GetParaRoot() { return enemyModel ? enemyModel.transform : null; }

	public override Transform AimCenter
	{
		get
		{
			if (enemyModel != null)
			{
				return enemyModel.AimCenter;
			}
			return null;
		}
	}


    /// <summary>
    /// Setting Speed applies it right away to the attack effect, the agent, death particle playback
    /// and each animation state.
    /// </summary>
    protected float _speed = 1f;
    public virtual float Speed
    {
        get
        {
            return _speed;
        }
        set
        {
            _speed = value;

            if (enemyModel)
            {
                enemyModel.SetAttackEffSpeed(value);
            }

            if (navAgent)
            {
                navAgent.speed = EnemyData.MoveSpeed * Speed;
            }
            if (DeathEff != null)
            {
                ParticleSystem[] particles
                            = DeathEff.GameObj.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem particle in particles)
                {
                    particle.playbackSpeed = Speed;
                }
            }

            if (ModelAnimation)
            {
                foreach (AnimationState animState in ModelAnimation)
                {
                    animState.speed = GetAnimationSpeed(animState.name);
                }
            }
        }
    }

	/// <summary>
	/// Starts the ready pose in StopShooting, so Update fires the first shot after Duration_Attack.
	/// </summary>
	public void SetEndDroppingStartAttack()
	{
		CurrActionType = ActionType.StopShooting;
        ModelAnimation.Play(Constant.EnemyAnimationName.Ready);
	}
}
