/*
 * Runs one police dog as a four-state machine ticked from Update while the game timer isn't
 * paused. init places the dog at the route's dog start point and enters Idle. Idle plays ready
 * clips and polls PoliceDogController for a target. MoveToTarget closes in until the dog is within
 * the target's radius plus one unit, AttackTarget bites every attackInterval and deals damage
 * attackDelayTime later in a coroutine, and MoveToPlayer walks back to the start. The controller
 * calls changeTarget when an enemy leaves its list, and every transition goes through changeState,
 * which clears the timers and the pending bite target.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public enum DogAIState
{
    Invalid = -1,
    Idle,
    MoveToTarget,
    MoveToPlayer,
    AttackTarget
}

public class PoliceDogAI : MonoBehaviour
{
    public Animation DogAnimation;
    public float idelAnimSpeed = 1f;
    public float attackAnimSpeed = 1f;
    public float moveAnimSpeed = 1f;
    public float dogIdelInterval = 1f;
    public float moveSpeed = 1f;
    public float attackInterval = 1f;
    public float attackDelayTime = 1f;

    private string[] idelAnims = new string[] { "Ready", "Ready2" };

    private static PoliceDogAI _Instance = null;
    /// <summary>
    /// Instantiates the dog prefab from Resources on first access, so the prefab must carry this
    /// component. OnDestroy clears the field, so a later access builds a new dog.
    /// </summary>
    public static PoliceDogAI Instance
    {
        get
        {
            if (_Instance == null)
            {
                GameObject resource = Resources.Load<GameObject>("DynamicResource/Model/Ch_Dog_01");
                GameObject obj = Instantiate(resource) as GameObject;
                _Instance = obj.GetComponent<PoliceDogAI>();
            }
            return _Instance;
        }
    }

    private float attackDamage = 100f;
    
    private string currentIdelAnim = "Ready";
    /// <summary>
    /// Idle intervals left before the next random variant roll. It is reset to 2 on entering Idle
    /// and again after the variant is picked.
    /// </summary>
    private int idelReadyCount = 2;

    private float waitIdelTime = 0f;
    private float waitAttackTime = 0f;
    private float currentAnimSpeed;

    private Transform beginTransform;
    private Transform myTransform;

    private DogAIState state;
    private GroundEnemyAIBase target;
    /// <summary>
    /// Captured when a bite starts and hit by executeAttack. resetInfo nulling it cancels the
    /// damage of a bite already in flight.
    /// </summary>
    private GroundEnemyAIBase waitAttackTarget;

    protected void OnDestroy()
    {
        if (this == _Instance)
        {
            _Instance = null;
        }
    }

    /// <summary>
    /// Must run before any state is ticked, because beginTransform and myTransform are only set
    /// here. Damage and uniform scale come from the scene's current config.
    /// </summary>
    public void init()
    {
        target = null;
        beginTransform = RouteWayPoint.Instance.PoliceDogBeginPosition;
        myTransform = transform;
        myTransform.parent = PoliceDogController.Instance.transform;

        myTransform.position = beginTransform.position;
        myTransform.rotation = beginTransform.rotation;
        attackDamage = SceneLoader.Instance.CurrentCfgData.DogAttack;
        float dogScale = SceneLoader.Instance.CurrentCfgData.DogSize;
        myTransform.localScale = new Vector3(dogScale, dogScale, dogScale);

        changeState(DogAIState.Idle);
    }

    protected void Update()
    {
        if (GameTimer.Instance.Pause)
        {
            return;
        }
        switch (state)
        {
            case DogAIState.Idle:
                changeIdelAnim();
                checkAttackTarget();
                break;
            case DogAIState.MoveToTarget:
                moveToTarget();
                break;
            case DogAIState.MoveToPlayer:
                moveToPlayer();
                break;
            case DogAIState.AttackTarget:
                attackTarget();
                break;
        }
    }

    public virtual void resetInfo()
    {
        waitAttackTarget = null;
        
        waitIdelTime = 0f;
        waitAttackTime = 0f;
    }

    public virtual void changeState(DogAIState newState)
    {
        state = newState;
        resetInfo();
        switch (state)
        {
            case DogAIState.Idle:
                idelReadyCount = 2;

                currentAnimSpeed = idelAnimSpeed;
                DogAnimation["Ready"].speed = currentAnimSpeed;
                DogAnimation["Ready2"].speed = currentAnimSpeed;

                DogAnimation.CrossFade(currentIdelAnim);
                break;
            case DogAIState.MoveToTarget:
                currentAnimSpeed = moveAnimSpeed;
                DogAnimation["Run"].speed = currentAnimSpeed;
                DogAnimation.CrossFade("Run");
                break;
            case DogAIState.MoveToPlayer:
                currentAnimSpeed = moveAnimSpeed;
                DogAnimation["Run"].speed = currentAnimSpeed;
                DogAnimation.CrossFade("Run");

                myTransform.LookAt(beginTransform);
                break;
            case DogAIState.AttackTarget:
                currentAnimSpeed = attackAnimSpeed;
                DogAnimation["Attack"].speed = currentAnimSpeed;
                // Preloading the timer makes the first bite fire on the next tick instead of after
                // a full interval.
                waitAttackTime = attackInterval;
                break;
        }
    }

    /// <summary>
    /// Runs once per dogIdelInterval. After entering Idle, the first two ticks only count down and
    /// keep the default clip. Later ticks roll Range(0,15), and only 12 to 14 (3 in 15) pick the
    /// variant and restart the countdown. The clip is crossfaded only when the choice changes.
    /// </summary>
    public virtual void changeIdelAnim()
    {
        waitIdelTime += GameTimer.Instance.DeltaTime;
        if (waitIdelTime >= dogIdelInterval)
        {
            int idelIndex = 0;
            if (idelReadyCount == 0)
            {
                int roll = UnityEngine.Random.Range(0, 15);
                if (roll > 11)
                {
                    idelIndex = 1;
                }
                else
                {
                    idelIndex = 0;
                }
                if (idelIndex == 1)
                {
                    idelReadyCount = 2;
                }
            }
            else
            {
                idelReadyCount--;
            }
            
            string animString = idelAnims[idelIndex];
            if (!animString.Equals(currentIdelAnim))
            {
                currentIdelAnim = animString;
                DogAnimation.CrossFade(currentIdelAnim);
            }
            waitIdelTime = 0f;
        }
    }

    public virtual void checkAttackTarget()
    {
        target = PoliceDogController.Instance.getAssailableEnemy();
        if (target != null)
        {
            changeState(DogAIState.MoveToTarget);
        }
    }

    /// <summary>
    /// resetInfo voids any pending bite. If another enemy is listed, an attacking dog goes back to
    /// approaching it; in any other state only target is replaced, so a dog in MoveToTarget heads
    /// for the new enemy. If none is listed, the dog heads home, even from Idle.
    /// </summary>
    public virtual void changeTarget()
    {
        resetInfo();
        target = PoliceDogController.Instance.getAssailableEnemy();
        if (target != null)
        {
            if (state == DogAIState.AttackTarget)
            {
                changeState(DogAIState.MoveToTarget);
            }
            return;
        }
        changeState(DogAIState.MoveToPlayer);
    }

    /// <summary>
    /// The step is the whole vector to the target times moveSpeed and frame time, so the dog slows
    /// as it closes in. For example, 10 units away with moveSpeed 1 and a 0.02 s frame gives a 0.2
    /// unit step. y is zeroed to keep the dog level.
    /// </summary>
    public virtual void moveToTarget()
    {
        myTransform.LookAt(target.transform);
        float dis = Vector3.Distance(target.transform.position, myTransform.position);
        if (dis <= target.Radius + 1f)
        {
            changeState(DogAIState.AttackTarget);
            return;
        }
        Vector3 dir = target.transform.position - myTransform.position;
        Vector3 newOffset = dir * moveSpeed * GameTimer.Instance.DeltaTime;
        newOffset.y = 0f;
        myTransform.position += newOffset;
    }

    public virtual void moveToPlayer()
    {
        float dis = Vector3.Distance(beginTransform.position, myTransform.position);
        if (dis <= 1f)
        {
            // Snaps exactly to the start pose so each trip begins from the same spot.
            myTransform.position = beginTransform.position;
            myTransform.rotation = beginTransform.rotation;
            changeState(DogAIState.Idle);
            return;
        }
        Vector3 dir = beginTransform.position - myTransform.position;
        Vector3 newOffset = dir * moveSpeed * GameTimer.Instance.DeltaTime;
        newOffset.y = 0f;
        myTransform.position += newOffset;
    }

    /// <summary>
    /// Within this file the dog leaves this state only through changeTarget. StopCoroutine by name
    /// drops an earlier pending hit before the new one starts.
    /// </summary>
    public virtual void attackTarget()
    {
        waitAttackTime += GameTimer.Instance.DeltaTime;
        if (waitAttackTime >= attackInterval)
        {
            DogAnimation.Play("Attack");
            AudioManager.Instance.PlayClip("dog", AudioManager.AudioType.sfx, false);
            waitAttackTarget = target;

            StopCoroutine("executeAttack");
            StartCoroutine("executeAttack");
            waitAttackTime = 0f;
        }
    }

    public virtual IEnumerator executeAttack()
    {
        yield return new WaitForSeconds(attackDelayTime);
        if (waitAttackTarget != null)
        {
            waitAttackTarget.OnDemage(attackDamage, false);
        }
    }

    public virtual void OnPause()
    {
        foreach (AnimationState animState in DogAnimation)
        {
            animState.speed = 0f;
        }
    }

    /// <summary>
    /// Restores every clip to the current state's speed, not to each clip's own earlier speed.
    /// </summary>
    public virtual void OnResume()
    {
        foreach (AnimationState animState in DogAnimation)
        {
            animState.speed = currentAnimSpeed;
        }
    }

}
