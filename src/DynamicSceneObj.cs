/*
 * A destructible scene prop that steps through Normal, Hurt1, Hurt2 and Destroy as hits wear its
 * Hp down. Each hit costs one Hp whatever the damage and plays one of three metal sounds. When Hp
 * falls below the threshold for the next state, ChangeState hides the old state's model and effect
 * and shows the next ones. Awake shows only state 0's objects, and Start then registers the prop
 * with its controller. OnPause and OnResume freeze and continue the current state's effect.
 */
using UnityEngine;

public class DynamicSceneObj : HitAble, PauseAbleBase
{
    public int Index;

    /// <summary>
    /// Enum.GetValues returns an array typed to the enum, so this cast yields every state value.
    /// </summary>
    public static SceneObjectState[] AllEnumStates =
        System.Enum.GetValues(typeof (SceneObjectState)) as SceneObjectState[];

    [System.Serializable]
    public class ModelPaire
    {
        public GameObject    Model;
        public ParticleSystem Effect;
    }

    /// <summary>
    /// State values double as indices into ModelState and into the Hp thresholds.
    /// </summary>
    public enum SceneObjectState
    {
        Normal = 0,
        Hurt1 = 1,
        Hurt2 = 2,
        Destroy = 3
    }

    public ModelPaire[] ModelState = new ModelPaire[3];
    [SerializeField]
    private bool IsDestroyExplortion; 
    /// <summary>
    /// Awake assigns this again before the prop can be hit.
    /// </summary>
    protected float Hp = StaticData.DynamicObjectHp;

    protected float          TempTimestamp;
    /// <summary>
    /// Starts at Normal (0) by default and is only ever advanced, one step at a time, by
    /// ChangeState.
    /// </summary>
    private SceneObjectState CurrState;

    public void OnPause()
    {
        //当前状态的所有对象
        ModelPaire tempState = ModelState[(int) CurrState];

        //特效状态管理
        if (tempState.Effect != null)
        {
            // Passing true pauses child particle systems as well.
            tempState.Effect.Pause(true);
        }
    }

    public void OnResume()
    {
        //当前状态的所有对象
        ModelPaire tempState = ModelState[(int) CurrState];

        //特效状态管理
        if (tempState.Effect != null)
        {
            // Simulating to the paused time leaves the effect paused there; Play goes on from it.
            tempState.Effect.Simulate(tempState.Effect.time);
            tempState.Effect.Play(true);
        }
    }

    public override void OnDemage(float demage, bool isDirect, bool isHeadHit = false)
    {
        Hp--;

        // The integer Random.Range excludes its upper bound, so index is 0, 1 or 2, one for each
        // sound.
        int index = Random.Range(0, 3);

        if (index == 0)
        {
            AudioManager.Instance.PlayClip(
                "bullet_metal_01",
                AudioManager.AudioType.sfx,
                false);
        }
        else if (index == 1)
        {
            AudioManager.Instance.PlayClip(
                "bullet_metal_02",
                AudioManager.AudioType.sfx,
                false);
        }
        else if (index == 2)
        {
            AudioManager.Instance.PlayClip(
               "bullet_metal_03",
               AudioManager.AudioType.sfx,
               false);
        }

        // The threshold is read for the next state: from Normal (0) entry 1 is checked, and once
        // Hp drops below it the prop moves to Hurt1. A single hit advances at most one state, even
        // when Hp is already under several thresholds.
        if ((int)CurrState < (int)SceneObjectState.Destroy && Hp < StaticData.DynamicObjStateChangeHpLevel[(int)CurrState + 1])
        {
            AudioManager.Instance.PlayClip(
                "boom_big_01",
                AudioManager.AudioType.sfx,
                false);
            ChangeState();
        }
    }

    private void ChangeState()
    {
        CurrState = (SceneObjectState) ((int) CurrState + 1);

		if ( (int)CurrState > 0 )
        {
            // 處理原本元件的消失
            ModelPaire currStates = ModelState[(int) CurrState - 1];
            ModelPaire nextStates = ModelState[(int) CurrState];
            // Objects are compared by reference, so a model shared by both states stays visible
            // instead of blinking off.
            if (currStates.Model != null && currStates.Model != nextStates.Model)
            {
                currStates.Model.gameObject.SetActive(false);
            }

            if (currStates.Effect != null && currStates.Effect != nextStates.Effect)
            {
                currStates.Effect.Stop(true);
            }
            
            // 處理要顯示出來的元件
            if (nextStates.Model != null && nextStates.Model != currStates.Model)
            {
                nextStates.Model.gameObject.SetActive(true);
                // Plays the default clip of the newly shown model's legacy Animation component, if
                // it has one.
                Animation animation = nextStates.Model.animation;
                if (animation)
				{
					animation.Play();
				}
            }

            if(nextStates.Effect != null && nextStates.Effect != currStates.Effect)
            {
                // The next effect is only activated here; it is not told to play.
                nextStates.Effect.gameObject.SetActive(true);
            }
		}

        if (CurrState == SceneObjectState.Destroy && IsDestroyExplortion)
        {
            // An exploding prop kills ground enemies within the set range around its position.
            EnemyController.Instance.KillGroundEnemy(transform.position, StaticData.DynamicObjectExploreRange);
        }

        if(CurrState == SceneObjectState.Destroy)
        {
            // If the prop carries an enabled tutorial guide, destroying it completes that guide.
            var guide = gameObject.GetComponent<DummyGuide>();
            if(guide!=null && guide.enabled)
                guide.finishGuide();
        }
    }

    private void Awake()
    {
        Hp = StaticData.DynamicObjectHp;

        if (ModelState[0].Model != null)
        {
            ModelState[0].Model.gameObject.SetActive(true);
            ModelState[0].Model.tag = "DynamicObj";
        }

        if (ModelState[0].Effect != null)
        {
            ModelState[0].Effect.gameObject.SetActive(true);
        }

        // Covers states 1 to Destroy; an entry equal to the one before it is left alone, so a
        // model or effect shared with state 0 stays active.
        for (int i = 1; i <= (int)SceneObjectState.Destroy; i++)
        {
            if (ModelState[i].Model != null && ModelState[i].Model != ModelState[i - 1].Model)
            {
                ModelState[i].Model.tag = "DynamicObj";
                ModelState[i].Model.gameObject.SetActive(false);
            }

            if (ModelState[i].Effect != null && ModelState[i].Effect != ModelState[i - 1].Effect)
            {
                ModelState[i].Effect.gameObject.SetActive(false);
            }
        }
    }

    private void Start()
    {
        // Registration happens in Start, after Awake has already set up the visible state.
        DynamicSceneObjController.Instance.AddDynamicObject(this);
    }
}
