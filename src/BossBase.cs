using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the state of the current boss fight and turns the camera toward a weak point. InitHint
/// records the camera rig's current rotation and a rotation facing the hint position. Update then
/// slerps between the two over hintTime seconds and, if isWeak is set, shows the weak-point object.
/// Update also drives the inherited wait timer.
/// </summary>
public class BossBase:WaitTimeBase
{
	protected delegate void del();
	
	protected UISprite UiAim;
	public int difficulty = 0;
	protected Transform root;
	protected Zhenping sZhenping;
	public bool isDead = false;
	public bool CantHit;
	protected BossBase.del nextFunc2;
	protected bool isHint=false;
	protected Single hurt;
	protected Transform cam;
	public int which;
	public float Hp;
	protected float wholeHp;
	protected float tmpWholeHp;
	protected float reallyHurt;
	public int targetNum = 0;
	public int targetIndex = 0;

	private GameObject BossDataBase;
	protected BossData sBossData;

	
	/// <summary>
	/// Duration in seconds of the camera turn toward the hint position, and the delay before the
	/// weak point appears.
	/// </summary>
	public float hintTime = 1.665f;
	
	protected Quaternion OriginQuat, DestQuat;

	private Transform tmpFind;
	Vector3 tmpV3;

	protected Transform camObj;

	protected Dictionary<string, float> Dic;
	public GameObject renderObj;
	public static BossBase Instance;

	protected float pauseTime = 3f;

	protected float tmpTime;
	protected GameObject lookHelper;

	protected Animation anim;
	
	protected bool isWeak;

	protected Transform UITran;

	void Awake()
	{
	}
	
	void Start ()
	{
		// Only the listed chapter and level pairs set difficulty. Any other level keeps the
		// field's existing value.
		if (SceneLoader.Instance.CurrentChaper == 1 && SceneLoader.Instance.CurrentLevel == 1)
		{
			difficulty = 0;
		}
		else if (SceneLoader.Instance.CurrentChaper == 1 && SceneLoader.Instance.CurrentLevel == 4)
		{
			difficulty = 0;
		}
		else if (SceneLoader.Instance.CurrentChaper == 1 && SceneLoader.Instance.CurrentLevel == 6)
		{
			difficulty = 0;
		}
			
		else if (SceneLoader.Instance.CurrentChaper == 1 && SceneLoader.Instance.CurrentLevel == 9)
		{
			difficulty = 1;
		}
		else if (SceneLoader.Instance.CurrentChaper == 2 && SceneLoader.Instance.CurrentLevel == 4)
		{
			difficulty = 1;
		}
		else if (SceneLoader.Instance.CurrentChaper == 2 && SceneLoader.Instance.CurrentLevel == 8)
		{
			difficulty = 1;
		}
			
		else if (SceneLoader.Instance.CurrentChaper == 2 && SceneLoader.Instance.CurrentLevel == 12)
		{
			difficulty = 2;
		}
		else if (SceneLoader.Instance.CurrentChaper == 3 && SceneLoader.Instance.CurrentLevel == 4)
		{
			difficulty = 2;
		}
		else if (SceneLoader.Instance.CurrentChaper == 3 && SceneLoader.Instance.CurrentLevel == 8)
		{
			difficulty = 2;
		}	

		else if (SceneLoader.Instance.CurrentChaper == 3 && SceneLoader.Instance.CurrentLevel == 13)
		{
			difficulty = 3;
		}
		else if (SceneLoader.Instance.CurrentChaper == 3 && SceneLoader.Instance.CurrentLevel == 14)
		{
			difficulty = 3;
		}
		else if (SceneLoader.Instance.CurrentChaper == 3 && SceneLoader.Instance.CurrentLevel == 15)
		{
			difficulty = 3;
		}

		UiAim = UIBattleManager.Instance.GetCurrentUiCamera().transform.Find("AnchorCenter/Aim").GetComponent<UISprite>();
		UiAim.enabled = false;

		// A single static instance is kept. TargetBase routes every hit through it, so only one
		// boss is reachable at a time, and OnDestroy clears it.
		Instance = this.GetComponent<BossBase>();
		isDead = false;

		BossDataBase = new GameObject("__BossDataBase");
		sBossData = BossDataBase.AddComponent<BossData>();

		lookHelper = new GameObject("__tmpEmpty");

		cam = Camera.main.transform; 

		isHint = false;
		isCalTime = false;
		
		
		camObj = cam.parent; 

		root = transform.root;


		isWeak = true;

		Dic = new Dictionary<string, float>();
		CantHit = true;
		// Init runs last, so subclass overrides can rely on the camera, helper objects, dictionary
		// and flags set above.
		Init();
	}
	public virtual void FromOutSide()
	{
		
	}

	void OnDestroy()
	{
		
		Instance = null;
	}

	/// <summary>
	/// Pauses or resumes a particle system. It acts only when the system is in the opposite state,
	/// and ignores null or inactive objects.
	/// </summary>
	protected void Part(GameObject part, bool isPause)
	{
		if (isPause)
		{
			if (part && part.activeSelf && part.particleSystem.isPlaying)
			{
				part.particleSystem.Pause(true);
			}
		}
		else
		{
			if (part && part.activeSelf && part.particleSystem.isPaused)
			{
				part.particleSystem.Play(true);
			}
		}
	}
	protected virtual void Init()
	{
	}
	
	public virtual void WhenPause() { }
	
	public virtual void WhenResume() { }
	public virtual void BeHit(float damage) { }

	protected void WaitDestroy()
	{
		Destroy(transform.root.gameObject);
	}
	public virtual void ChangeTarget()
	{

	}

	/// <summary>
	/// Needs targetIndex of at least 1, because hint positions are indexed by targetIndex-1; for
	/// example, targetIndex 1 reads column 0 of row `which`.
	/// </summary>
	protected void InitHint()
	{
		isWeak = true;
		UiAim.enabled = false;
		BossData.Instance.CantTouch = true;
		isHint = true;

		OriginQuat = camObj.transform.rotation;
		// The helper copies the rig's position and rotation, so that LookAt yields the rotation
		// that aims from the rig's own position.
		lookHelper.transform.position = camObj.position;
		lookHelper.transform.rotation = camObj.rotation;
		lookHelper.transform.LookAt(BossData.hintPos[which,targetIndex-1]);
		
		DestQuat = lookHelper.transform.rotation;
		tmpTime = 0;

		
	}

	void Update()
	{
		// While the game timer is paused, neither the scheduled callback nor the camera turn
		// advances.
		if (GameTimer.Instance.Pause)
			return;
		CprToWaitTime();
		if (isHint)
		{
			tmpTime += Time.deltaTime;
			// The fraction is tmpTime/hintTime. With hintTime 1.665, after 0.8325 seconds the
			// camera is halfway, and the fraction clamps at 1 once it is exceeded.
			camObj.transform.rotation = Quaternion.Slerp(OriginQuat, DestQuat, tmpTime/hintTime);
			if (tmpTime > hintTime)
			{
				if(isWeak)
				{
					sBossData.weak.SetActive(true);
					AudioManager.Instance.PlayClip("boss1_10", AudioManager.AudioType.sfx, false);
					// The weak-point object is moved under the UI camera and centred only the
					// first time. Later hints reuse it where it is.
					if(sBossData.weak.transform.parent==null)
					{
						UITran = UIBattleManager.Instance.GetCurrentUiCamera().transform;
						sBossData.weak.transform.parent = UITran;
						sBossData.weak.transform.localPosition =new Vector3(0,0,0);
					}
				}
				isHint = false;
			}
		}
	}
	public virtual void HowlBase() { }
}

public class FlyBase:WaitTimeBase
{
		
	public virtual void BeHit(float damage) { }
}

public class PingPongBase:MonoBehaviour
{
	
}

public class TargetBase : MonoBehaviour
{
	protected int tagID;

	void Start()
	{
		// Start and OnEnable both parse the tag, so a re-enabled object picks up its tag as it
		// stands then.
		tagID = GetTailOfString(tag);
	}

	void OnEnable()
	{
		tagID = GetTailOfString(tag);
	}

	/// <summary>
	/// Reads the digits at the end of the string from right to left. "Target12" gives 2*1 + 1*10 =
	/// 12, and a tag with no trailing digits gives 0.
	/// </summary>
	private int GetTailOfString(string s)
	{
		int result=0;
		int factor=1;
		for (int i=s.Length-1; i>=0; i--)
			if (s[i] >= '0'&&s[i]<='9')
			{
				result += factor * (s[i] - '0');
				factor *= 10;
			}
			else
			{
				break;
			}
		return result;
	}

	/// <summary>
	/// The first damage value applies when this object's tag number equals the boss's current
	/// targetIndex. Otherwise the second value applies.
	/// </summary>
	public void BeHit(float damage, float damage2)
	{
		if (tagID == BossBase.Instance.targetIndex)
		{
			BossBase.Instance.BeHit(damage);
		}
		else
		{
			BossBase.Instance.BeHit(damage2);
		}
	}
}

public class WaitDesBase : WaitTimeBase 
{
	protected void WaitDes(float destroyTime)
	{
		WaitForNextFunc(destroyTime, Des);
	}

	protected void Des()
	{
		Destroy(gameObject);
	}
	
	void Update()
	{
		CprToWaitTime();
	}
}

public class WaitTimeBase : MonoBehaviour
{

	protected delegate void del();
	
	protected bool isCalTime=false;
	protected float previousTime;
	protected del nextFunc;
	protected float waitTime;

	/// <summary>
	/// Only one callback can be pending. A new call replaces any earlier one and restarts timing
	/// from GameTimer's current time.
	/// </summary>
	protected void WaitForNextFunc(float waitingTime, del nextFuncDel)
	{
		waitTime = waitingTime;
		nextFunc = nextFuncDel;
		isCalTime = true;
		previousTime=GameTimer.Instance.TimeFromStart;

	}
	/// <summary>
	/// Must be called every frame by the subclass's Update. The callback fires on the first check
	/// where elapsed time is strictly greater than waitTime. The flag is cleared before the call,
	/// so the callback may schedule another wait.
	/// </summary>
	protected void CprToWaitTime()
	{
		if (isCalTime && GameTimer.Instance.TimeFromStart - previousTime > waitTime)
		{
			isCalTime = false;
			nextFunc();
		}
	}
}

public class Ch_Sb_1_DaoDan : WaitDesBase 
{
	void Start()
	{
		// Destroys this object 4 GameTimer time units after Start.
		WaitDes(4);
	}
}

public class DesBaoDian : WaitDesBase
{
	void Start()
	{
		WaitDes(4);
	}
}

public class DesZheDang: WaitDesBase
{
    
	void Start()
	{
		// Destroyed 7 GameTimer time units after Start.
		WaitDes(7);
	}
}

public class OutlineTrans : MonoBehaviour
{
	public float wholeTime = 1.0f;
	public float wholeValue = 2.0f;
	private bool isPingPong;
	private float rimPower;
	private float tmpTime;
	private float Speed;
	private int Dir;

	/// <summary>
	/// Animates only materials that have _RimPower. It starts from the material's current value on
	/// every enable.
	/// </summary>
	void OnEnable()
	{
		isPingPong = false;
		if (renderer.material.HasProperty("_RimPower"))
		{
			isPingPong = true;
			tmpTime = 0;
			Dir = 1;
			// With the defaults, the speed is 2/1 = 2 per second. The rim power rises by about 2
			// over one second, then falls by about 2, and repeats.
			Speed = wholeValue / wholeTime;
			rimPower = renderer.material.GetFloat("_RimPower");
		}
	}

	void Update()
	{
		if (GameTimer.Instance.Pause)
			return;
		if (isPingPong)
		{
			rimPower += Speed * Dir * Time.deltaTime;
			tmpTime += Time.deltaTime;
			renderer.material.SetFloat("_RimPower", rimPower);
			if (tmpTime > wholeTime)
			{
				tmpTime = 0;
				Dir *= -1;
			}
		}
	}
}

public class PingPongGuangQuan : PingPongBase 
{
	public float WholeTime=1;
	float alphaSpeed;
	Color tmpColor;
	// Use this for initialization
	void Start()
	{
	  alphaSpeed = 1 / WholeTime;
		tmpColor=renderer.material.GetColor("_Color");
	}

	// Update is called once per frame
	void Update () 
	{
		// Alpha changes by 1/WholeTime per second and reverses once it leaves 0..1. It can
		// therefore go slightly past either bound for a frame before turning back.
		tmpColor.a += Time.deltaTime*alphaSpeed;
		renderer.material.SetColor("_Color", tmpColor);
		if(tmpColor.a>1||tmpColor.a<0)
		{
			alphaSpeed *= -1;
		}
	}
}

public class PingPongGuangQuan2 : PingPongBase 
{
	public float WholeTime=1;
	float alphaSpeed;
	Color tmpColor;
	// Use this for initialization
	void Start()
	{
	  alphaSpeed = 1 / WholeTime;
		tmpColor=renderer.material.GetColor("_Color");
	}

	// Update is called once per frame
	void Update () 
	{
		// Same alpha ping-pong as PingPongGuangQuan. Neither class checks the game pause.
		tmpColor.a += Time.deltaTime*alphaSpeed;
		renderer.material.SetColor("_Color", tmpColor);
		if(tmpColor.a>1||tmpColor.a<0)
		{
			alphaSpeed *= -1;
		}
	}
}

public class StarMove : WaitTimeBase
{
	public Vector3 from, to;
	public float speed;
	protected Transform cachedTrans;
	/// <summary>
	/// Unit vector from the current local position toward `to`.
	/// </summary>
	protected Vector3 Dir
	{
		get
		{
			return (to - MoveTrans.localPosition).normalized;
		}
	}

	public Transform MoveTrans
	{
		get
		{
			if (cachedTrans == null)
			{
				cachedTrans = transform;
			}
			return cachedTrans;
		}
	}

	void Update()
	{
		Vector3 current = MoveTrans.localPosition;

		// A squared distance under 0.5 means within about 0.71 units, at which point the object
		// snaps back to the start and the loop repeats.
		if(Vector3.SqrMagnitude(current - to) < 0.5f)  
		{
			// A squared distance under 0.5 means within about 0.71 units, at which point the
			// object snaps back to the start and the loop repeats.
			MoveTrans.localPosition = from;
		}
		else 
		{
			// MoveTowards moves at most speed*deltaTime per frame and never passes `to`.
			MoveTrans.localPosition = Vector3.MoveTowards(current, to, Time.deltaTime * speed);
		}
	}
}

public class Zhenping : MonoBehaviour
{
	private GameObject cam;
	private Animation Anim;
	
	private static Zhenping _inst = null;
	
	/// <summary>
	/// Resolved on first access from the main camera's parent. The main camera's own Animation is
	/// cached with it, and both stay cached after that.
	/// </summary>
	public static Zhenping Instance
	{
		get
		{
			if (_inst == null)
			{
				_inst = Camera.main.transform.parent.GetComponent<Zhenping>();
				_inst.Anim = Camera.main.animation;
			}
			return _inst;
		}
	}

	public void PlayBiggerEffect()
	{
		// Plays the stronger shake clip on the main camera's Animation. PlaySmallEffect plays the
		// lighter one on the same component.
		Anim.Play("Ani_ZhenPing");
	}

	public void PlaySmallEffect()
	{
		Anim.Play("Ani_ZhenPing2");
	}
}

