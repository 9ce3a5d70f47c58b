/*
 * Pools and reuses prefab instances, drives player weapon visuals and firing sounds, moves simple
 * flying models, and registers scene marker points with their managers. ResourceRecycler loads
 * prefabs from Resources by key and keeps recycled instances in capped per-category lists that
 * later create calls take from first. StaticFlyObject gets its model through this pool and hands
 * it back before destroying itself. WeaponInstance tracks whether a shot really fired so that
 * DoFire, OnStopShooting and the boss's CantHit state stop looping sounds only once per burst.
 * ParatrooperWayPointMgr hands out the least-used drop point and counts its users until
 * RecyclePoint releases it.
 */
using UnityEngine;
using System.Collections.Generic;
using AutoGenerator;
using System;

/// <summary>
/// Moves at constant speed along a fixed line, then returns its pooled model and destroys itself on
/// arrival.
/// </summary>
public class StaticFlyObject : MonoBehaviour
{
	protected Vector3 BeginPos;
	protected Vector3 EndPos;
	protected ResourcePaire ModelPaire;
	/// <summary>
	/// Unit direction from BeginPos to EndPos, set once in SetFlyInfo; it stays zero, and the
	/// object never moves, until SetFlyInfo is called.
	/// </summary>
	protected Vector3 CachedDir;
	protected float Speed = 30;
	public void SetFlyInfo(Vector3 begin, Vector3 end,float speed)
	{
		BeginPos = begin;
		EndPos = end;
		CachedDir = (EndPos - BeginPos).normalized;
		transform.position = begin;
		Speed = speed;
		// Turns the object to face the end point so the model is oriented along its path.
		transform.LookAt(end);
	}
	public void SetModel(string model)
	{
		// Creates the model only once; later calls keep the first model whatever name they pass.
		if (ModelPaire == null)
		{
			ModelPaire = ResourceRecycler.Instance.CreateModel(model, Vector3.zero, Quaternion.identity, Vector3.one, true, transform);
		}
	}
	public void DestroyModel()
	{
		if (ModelPaire != null)
		{
			// Passed by ref so the pool also clears ModelPaire, which stops a second call from
			// recycling the same instance.
			ResourceRecycler.Instance.SafeDestroyModel(ref ModelPaire);
		}
		Destroy(gameObject);
	}
	public void Update()
	{
		// Step length is speed times the game timer's delta, e.g. 30 * 0.02 = 0.6 units in one
		// frame.
		Vector3 Displace = CachedDir * Speed * GameTimer.Instance.DeltaTime;
		transform.Translate(Displace,Space.World);

		if (FlyToEnd())
			DestroyModel();
	}
	public bool FlyToEnd() 
	{
		// Compares squared distance, so arrival means within about 2.24 units; at 2 units away the
		// value is 4, below 5.
		return Vector3.SqrMagnitude(transform.position - EndPos) < 5;
	}
}
public class WeaponInstance : MonoBehaviour {
	public ParticleSystem Fire;
	public Animation FireAnimation;
	protected WeaponType Type;
	public Renderer[] RenderList;
	public Material[] GoldShine;
	protected bool IsGold = false;
	protected List<Material> NormalMat = new List<Material>();

	//是否是第一次无法命中时的射击，目的是停止一些循环音频
	private bool isFirstCantHit = false;

	//是否是真正射击（考虑了BOSS的不可碰撞）
	private bool isReallyFire = false;

	/// <summary>
	/// Starts at 1 and goes to 2 on the first real shot; for the L1 and L2 laser, only the value 1
	/// starts the looping clip, so one burst starts it only once.
	/// </summary>
	private int timesInDoFire = 1;

	public WeaponType GetWeaponType()
	{
		return Type;
	}
	public void DoFire() 
	{
		WeaponID currentWeaponID = Player.Instance.GetEquipedWeapon(Type).ID;

		// While the boss can't be hit, no particles, sounds or animation play; the first such call
		// also resets the burst state and stops the looping sounds.
		if (BossBase.Instance && BossBase.Instance.CantHit)
		{
			if (isFirstCantHit)
			{
				isFirstCantHit = false;
				isReallyFire = false;
				timesInDoFire = 1;
				//下面两个if来停止尖啸步枪和聚能构造样许枪的射击音
				if (Type == WeaponType.Rifle)
				{
					if (currentWeaponID == WeaponID.R3 || currentWeaponID == WeaponID.R4)
					{
						
						AudioManager.Instance.PlayClip("gun_rifle_05");
					}
				}
				if (Type == WeaponType.LaserGun)
				{
					if (currentWeaponID == WeaponID.L1 || currentWeaponID == WeaponID.L2)
					{
						AudioManager.Instance.SetFireGunAudioLoopToOnce("gun_laser_01_b");
					}
				}
			}
			return;
		}
		else
		{
			// Reached only when the boss can be hit; sets both flags so that OnStopShooting and
			// the next cant-hit call know a real shot happened.
			Fire.Play(true);

			isFirstCantHit = true;
			isReallyFire = true;

			switch (Type)
			{
				//步枪的射击声
				case WeaponType.Rifle:
					
					if (currentWeaponID == WeaponID.R3 || currentWeaponID == WeaponID.R4)
					{
						if (timesInDoFire == 1)
						{
							timesInDoFire++;
							//timesInDoFire重置为1是在停止射击函数和一款BOSS不能激光碰撞时
						}
						
						// Random.Range with int bounds excludes the upper bound, so this picks
						// between two clips with equal chance.
						if (UnityEngine.Random.Range(0, 2) == 0)
						{
							AudioManager.Instance.PlayClip("gun_rifle_03");
						}
						else
						{
							AudioManager.Instance.PlayClip("gun_rifle_04");
						}
					}
					else
					{
						if (UnityEngine.Random.Range(0, 2) == 0)
						{
							AudioManager.Instance.PlayClip("gun_rifle_01");
						}
						else
						{
							AudioManager.Instance.PlayClip("gun_rifle_02");
						}
					}

					break;
				//炮的射击声
				case WeaponType.Cannon:
					AudioManager.Instance.PlayClip("gun_cannon");
					break;
				//激光射击枪的射击声
				case WeaponType.LaserGun:
					if (currentWeaponID == WeaponID.L1 || currentWeaponID == WeaponID.L2)
					{
						if (timesInDoFire == 1)
						{
							timesInDoFire++;
							AudioManager.Instance.PlayClip("gun_laser_01_a");
							// Starts the clip looping on the sfx channel; OnStopShooting and the
							// cant-hit branch switch it back to playing once.
							AudioManager.Instance.PlayClip("gun_laser_01_b", AudioManager.AudioType.sfx, true);
						}
					}
					else
					{
						AudioManager.Instance.PlayClip("gun_laser_02");
					}
					break;
				default:
					break;
			}
		}

		// The laser's animation is driven by OnBeginShooting and OnStopShooting instead, so it is
		// skipped here.
		if (FireAnimation && Type != WeaponType.LaserGun)
		{
			FireAnimation.Play();
		}
	}
	/// <summary>
	/// Slides the weapon down by 0.5 over 0.5 seconds, stops the laser sounds, and restores normal
	/// materials; WeaponController is told when the slide finishes.
	/// </summary>
	public void Unload() 
	{
		TweenPosition tween = UITweener.Begin<TweenPosition>(gameObject, 0.5f);
		tween.method = UITweener.Method.EaseOut;
		tween.from = Vector3.zero;
		tween.to = new Vector3(0, -0.5f, 0);
		// Clears earlier callbacks so only this unload handler runs on finish.
		tween.onFinished.Clear();
		EventDelegate.Add(tween.onFinished, new EventDelegate.Callback(this.OnUnloadFinish));

		if (Type == WeaponType.LaserGun)
		{
			if (Player.Instance.EquipedLaser == WeaponID.L1 || Player.Instance.EquipedLaser == WeaponID.L2)
			{
				AudioManager.Instance.StopClip("gun_laser_01_b");
			}
			else
			{
				AudioManager.Instance.StopClip("gun_laser_02");
			}
		}

		ChangeToNormal();
	}
	void OnUnloadFinish()
	{
		// Removes the tween component so the next Load or Unload starts from a fresh one.
		TweenPosition tween = GetComponent<TweenPosition>();
		Destroy(tween);
		WeaponController.Instance.OnWeaponUnloadFinish();
	}
	//在切武器时装枪调用
	public void Load() 
	{
		// Reverse of Unload: slides up from 0.5 below to the local origin, ease-in, over 0.5
		// seconds.
		TweenPosition tween = UITweener.Begin<TweenPosition>(gameObject, 0.5f);
		tween.method = UITweener.Method.EaseIn;
		tween.from = new Vector3(0, -0.5f, 0);
		tween.to = Vector3.zero;
		tween.onFinished.Clear();
		EventDelegate.Add(tween.onFinished, new EventDelegate.Callback(this.OnLoadFinish));

		if (Fire != null)
		{
			// Stops and clears particles so no muzzle effect left from the last shot shows on the
			// weapon being loaded.
			Fire.Stop(true);
			Fire.Clear(true);
		}

		// Uses the gold materials only while the current buff is Rampage.
		if (BuffController.Instance.CurrentBuff != null && BuffController.Instance.CurrentBuff.Type == BuffGenerator.BuffType.Rampage)
		{
			ChangeToGold();
		}
		else 
		{
			ChangeToNormal();
		}
	}
	void OnLoadFinish()
	{
		WeaponController.Instance.OnWeaponLoadFinish();
	}
	public void OnBeginShooting() 
	{
		if(FireAnimation && Type == WeaponType.LaserGun)
		{
            if(BossBase.Instance && BossBase.Instance.CantHit)
            {
                return;
            }
            // Plays the laser animation forward from its start at half speed; OnStopShooting plays
            // the same states backward.
            foreach (AnimationState state in FireAnimation)
			{
				state.normalizedTime = 0;
				state.speed = .5f;
			}
			FireAnimation.Play();
		}
	}
	public void OnStopShooting()
	{
        WeaponID currentWeaponID = Player.Instance.GetEquipedWeapon(Type).ID;
		// Sounds are stopped only after a real shot, so repeated stop calls do nothing to the
		// audio.
		if (isReallyFire)
		{
            isReallyFire = false;
            timesInDoFire = 1;

			//音频的停止提供在这个地方是为了当过热之后强制打断射击而没有引起射击的播放器响应off
			//下面两个if来停止尖啸步枪和聚能构造样许枪的射击音
			if (Type == WeaponType.Rifle)
			{
				if (currentWeaponID == WeaponID.R3 || currentWeaponID == WeaponID.R4)
				{
					AudioManager.Instance.PlayClip("gun_rifle_05");
				}
			}

			if (Type == WeaponType.LaserGun)
			{
				if (currentWeaponID == WeaponID.L1 || currentWeaponID == WeaponID.L2)
				{
					AudioManager.Instance.SetFireGunAudioLoopToOnce("gun_laser_01_b");
				}
			}
		}

		if(FireAnimation && Type == WeaponType.LaserGun)
		{
			if(BossBase.Instance && BossBase.Instance.CantHit)
            {
                return;
            }

			foreach (AnimationState state in FireAnimation)
			{
				// Starts from the end with negative speed so the animation runs in reverse back to
				// its rest pose.
				state.normalizedTime = 1;
				state.speed = -.5f;
			}
			FireAnimation.Play();
		}
	}
	public void SetWeaponType(WeaponType type) 
	{
		Type = type;
	}
	/// <summary>
	/// Swaps every material on every listed renderer for GoldShine entries in order and stores the
	/// originals in the same order. GoldShine needs at least as many entries as there are materials
	/// in total: renderers with 2 and 1 materials use GoldShine[0] to [2] and leave NormalMat with
	/// 3 entries.
	/// </summary>
	public void ChangeToGold()
	{
		// The IsGold guard keeps a second call from saving the gold materials as the originals.
		if (IsGold)
			return;
		IsGold = true;
		int goldIndex = 0;
		NormalMat.Clear();
		for (int i = 0; i < RenderList.Length; i++)
		{
			Material[] mat = RenderList[i].materials;
			ShaderOffSet shaderOffSet = RenderList[i].GetComponent<ShaderOffSet>();
			if (shaderOffSet)
			{
				shaderOffSet.enabled = true;
			}
			for (int j = 0; j < mat.Length; j++)
			{
				NormalMat.Add(mat[j]);
				mat[j] = GoldShine[goldIndex++];
			}
			// Renderer.materials hands back an array, so the edited array must be assigned back to
			// take effect.
			RenderList[i].materials = mat;
		}
	}
	/// <summary>
	/// Puts back the stored materials in the order ChangeToGold saved them, which needs the same
	/// renderers with the same material counts.
	/// </summary>
	public void ChangeToNormal()
	{
		if (!IsGold)
			return;
		IsGold = false;

		if (NormalMat != null && NormalMat.Count > 0)
		{
			int normalIndex = 0;
			for (int i = 0; i < RenderList.Length; i++)
			{
				Material[] mat = RenderList[i].materials;
				for (int j = 0; j < mat.Length; j++)
				{
					mat[j] = NormalMat[normalIndex++];
				}
				RenderList[i].materials = mat;

				ShaderOffSet shaderOffSet = RenderList[i].GetComponent<ShaderOffSet>();
				if (shaderOffSet)
				{
					shaderOffSet.enabled = false;
				}
			}
		}
	}
}
/// <summary>
/// Marks a buff drop path from StartPos to EndPos and registers itself with BuffController in
/// Awake.
/// </summary>
public class BuffPoint : MonoBehaviour
{
	public const float DownSpeed = 1f;
	public Transform StartPos;
	public Transform EndPos;
	public float DelayTime = 2;
	void Awake()
	{
		BuffController.Instance.AddPoint(this);
	}
	public Vector3 BeginPosition
	{
		get { return StartPos.position; }
	}
	public Vector3 EndPosition
	{
		get { return EndPos.position; }
	}
}
public class FixedRouteWayPt : MonoBehaviour
{
	public Transform Begin;
	public Transform End;
	public int Index;
	void Awake()
	{
		RouteWayPoint.RouteWayInfo w = new RouteWayPoint.RouteWayInfo();
        w.SetInfo(Begin.position,End.position,true);
        // Registers this segment at position Index + 1; the last argument is true only when Index
        // is 2.
        RouteWayPoint.Instance.AddWayInfo(w, Index + 1, Index == 2);
    }
}
public class ParatrooperPoint : MonoBehaviour
{
	public const float DownSpeed = 1f;
	public Transform StartPos;
	public Transform EndPos;
	/// <summary>
	/// Number of drops now using this point, raised by the manager's GetPoint and lowered by
	/// RecyclePoint.
	/// </summary>
	protected int Reference = 0;
	void Awake()
	{
		ParatrooperWayPointMgr.Instance.AddPoint(this);
	}
	public Vector3 BeginPosition
	{
		get { return StartPos.position; }
	}
	public Vector3 EndPosition
	{
		get { return EndPos.position; }
	}
	public void AddReference() {
		Reference++;
	}
	public void ReleaseReference() {
		Reference--;
	}
	public int Weight {
		get { return Reference; }
	}
}
/// <summary>
/// Spreads drops over points by choosing at random among those with the fewest current users.
/// </summary>
public class ParatrooperWayPointMgr : MonoBehaviour
{
	protected List<ParatrooperPoint> DropPointList = new List<ParatrooperPoint>();
	protected static ParatrooperWayPointMgr _inst = null;
	public static ParatrooperWayPointMgr Instance
	{
		get
		{
            // Searches the scene on every access and creates a holder object only when none
            // exists.
            _inst = GameObject.FindObjectOfType<ParatrooperWayPointMgr>();

            if (_inst == null)
			{
				GameObject tmp = new GameObject("__ParatrooperWayPointMgr");
				_inst = tmp.AddComponent<ParatrooperWayPointMgr>();
			}
			return _inst;
		}
	}
	void OnEnable()
	{
		_inst = this ;
	}
	void OnDisable()
	{
		_inst = null;
	}
	public void AddPoint(ParatrooperPoint point)
	{
		DropPointList.Add(point);
	}
	/// <summary>
	/// Takes a random least-used point and adds a reference; callers pass it to RecyclePoint when
	/// done. With weights 0, 1, 0 the choice is between the two points at 0, and the chosen one
	/// then has weight 1.
	/// </summary>
	public ParatrooperPoint GetPoint() {
		ParatrooperPoint[] Pts = LessPointArray;
		int Index = UnityEngine.Random.Range(0, Pts.Length);
		ParatrooperPoint Pt = Pts[Index];
		Pt.AddReference();
		return Pt;
	}
	protected ParatrooperPoint[] LessPointArray
	{
		get
		{
			List<ParatrooperPoint> LessList = new List<ParatrooperPoint>();
            // Sorts the shared list in place, so after sorting, index 0 holds the lowest weight
            // used in the comparison below.
            DropPointList.Sort(SortByWeight);

            foreach (ParatrooperPoint item in DropPointList)
            {
                if (item.Weight == DropPointList[0].Weight)
                    LessList.Add(item);
            }

            return LessList.ToArray();
		}
	}
	public static int SortByWeight(ParatrooperPoint left, ParatrooperPoint right)
	{
		return left.Weight.CompareTo(right.Weight);
	}
	public void RecyclePoint(ParatrooperPoint point) { 
		point.ReleaseReference();
	}
}
/// <summary>
/// Keeps one scene-persistent instance that pools models, UI models and effects separately and
/// holds the shaders used for hurt and laser-death looks.
/// </summary>
public class ResourceRecycler : MonoBehaviour
{
	private const string ModelPath = "DynamicResource/Model/";
	private const string UIPath = "DynamicResource/UI/";
	private const string EffPath = "DynamicResource/Effect/";
	private const string BossPath = "DynamicResource/Boss/";

	public Shader HurtShaderDiffuse;
	public Shader NormalShaderDiffuse;
	public Shader NormalShaderTransparent;
	public Shader HurtShaderTransparent;
	public Shader LaserDeathShader;
	public Texture2D LaserDeathTexture;
	public GameObject BattleUiPrefab;

	protected List<ResourcePaire> CachedUIModelList = new List<ResourcePaire>();
	protected List<ResourcePaire> CachedModelList = new List<ResourcePaire>();
	protected List<ResourcePaire> CachedEffList = new List<ResourcePaire>();

	private const int MaxUIModelCachedLength = 10;
	private const int MaxModelCachedLength = 10;
	private const int MaxEffCachedLength = 5;
	protected static ResourceRecycler _inst = null;

	public static Dictionary<string, GameObject> UiPrefabDictionary = new Dictionary<string, GameObject>();

    void Awake() {
        // Keeps the device screen awake while this object exists.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
	public static ResourceRecycler Instance
	{
		get
		{
			if (_inst == null)
			{
				_inst = GameObject.FindObjectOfType<ResourceRecycler>();
			}
			return _inst;
		}
	}
	void OnEnable()
	{
		if (_inst != null && _inst != this)
		{
			// Removes only this component, leaving its GameObject in place.
			DestroyImmediate(this);
			return;
		}
		// Keeps the pool alive across scene loads so cached instances can be reused.
		DontDestroyOnLoad(gameObject);
		_inst = this;
	}
	void OnDisable()
	{
		// A duplicate removing itself leaves the kept instance in place.
		if (_inst == this)
			_inst = null;
	}
	/************************************************public functions********************************************************/
	public ResourcePaire CreateModel(string modelName, Vector3 localPos, Quaternion localRot, Vector3 localScal, bool show = true, Transform parent = null)
	{
		return GenerateAlgorithm(CachedModelList, modelName, ModelPath, localPos, localRot, localScal, show, parent);
	}
	public ResourcePaire CreateUIModel(string modelName, Vector3 localPos, Quaternion localRot, Vector3 localScal, bool show = true, Transform parent = null)
	{
		return GenerateAlgorithm(CachedUIModelList, modelName, UIPath, localPos, localRot, localScal, show, parent);
	}
	/// <summary>
	/// Empties the three pools without destroying the cached GameObjects.
	/// </summary>
	public void ClearAllModelAndEff()
	{
		CachedModelList.Clear();
		CachedEffList.Clear();
		CachedUIModelList.Clear();
	}
	public ResourcePaire CreateEffect(string effName, Vector3 localPos, Quaternion localRot, Vector3 localScal, bool show = true, Transform parent = null)
	{
		return GenerateAlgorithm(CachedEffList, effName, EffPath, localPos, localRot, localScal, show, parent);
	}
	protected void DestroyUIModel(ResourcePaire res)
	{
		RecycleAlgorithm(CachedUIModelList, res, MaxUIModelCachedLength);
	}
	protected void DestroyModel(ResourcePaire res)
	{
		RecycleAlgorithm(CachedModelList, res, MaxModelCachedLength);
	}
	protected void DestroyEff(ResourcePaire res)
	{
		RecycleAlgorithm(CachedEffList, res, MaxEffCachedLength);
	}
	/// <summary>
	/// Nulls the caller's reference whether or not it held an instance.
	/// </summary>
	public void SafeDestroyEff(ref ResourcePaire res)
	{
		if (res != null)
		{
			res.GameObj.transform.parent = null;
			res.GameObj.SetActive(false);
			DestroyEff(res);
		}
		res = null;
	}
	/************************************************private functions********************************************************/
	private static void RecycleAlgorithm(List<ResourcePaire> recycleBin, ResourcePaire target, int queueLenght)
	{
		target.GameObj.gameObject.SetActive(false);
		target.GameObj.transform.parent = null;
		recycleBin.Insert(0, target);
		if (queueLenght < recycleBin.Count)
		{
			ResourcePaire oldest = recycleBin[recycleBin.Count - 1];
			recycleBin.RemoveAt(recycleBin.Count - 1);
			UnityEngine.Object.Destroy(oldest.GameObj);
		}
	}
	static private ResourcePaire GenerateAlgorithm(List<ResourcePaire> recycleBin, string key, string prefabRootPath, Vector3 localPos, Quaternion localRot, Vector3 localScale, bool show, Transform parent)
	{
		// Reuses the first pooled instance with the same key and takes it out of the pool so it
		// can't be handed out twice.
		int index = recycleBin.FindIndex(tmp => tmp.Key == key);
		ResourcePaire paire = null;
		if (index < 0)
		{
			GameObject prefab = Resources.Load(prefabRootPath + key) as GameObject;
			if (prefab != null)
			{
				paire = new ResourcePaire();
				paire.GameObj = UnityEngine.Object.Instantiate(prefab) as GameObject;
				paire.Key = key;
			}
			else
			{
				// A missing prefab is logged and the method returns null, so callers must handle
				// null.
				Debug.LogError("the model can not be found __" + key + "__");
			}
		}
		else
		{
			paire = recycleBin[index];
			recycleBin.RemoveAt(index);
		}
		if (paire == null)
			return null;
		// Parent is set before the local values so they are measured in the new parent's space.
		paire.GameObj.transform.parent = parent;
		paire.GameObj.transform.localPosition = localPos;
		paire.GameObj.transform.localRotation = localRot;
		paire.GameObj.transform.localScale = localScale;
		paire.GameObj.SetActive(show);
		return paire;
	}
	public enum ChangeShaderType
	{
		ToHurt,
		ToNormal,
		ToLaserDeath,
	}
	
	/// <summary>
	/// Changes the shader on the renderer's own material instance; hurt also tints _AdjustColor
	/// red, and laser death resets _Amount to 0 and sets the dissolve texture. A null renderer is
	/// left alone.
	/// </summary>
	public static void ChangeSkinRendererShader(SkinnedMeshRenderer root, ChangeShaderType type, bool isTransparent)
	{
		SkinnedMeshRenderer mr = root;
		if (mr != null)
		{
			if (type == ChangeShaderType.ToNormal)
			{
				if (isTransparent)
					mr.material.shader = Instance.NormalShaderTransparent;
				else
					mr.material.shader = Instance.NormalShaderDiffuse;
			}
			else if (type == ChangeShaderType.ToHurt)
			{
				if (isTransparent)
				{
					mr.material.shader = Instance.HurtShaderTransparent;
					mr.material.SetColor("_AdjustColor", Color.red);
				}

				else
				{
					mr.material.shader = Instance.HurtShaderDiffuse;
					mr.material.SetColor("_AdjustColor", Color.red);
				}
			}
			else if (type == ChangeShaderType.ToLaserDeath)
			{
				mr.material.shader  = Instance.LaserDeathShader;
				mr.material.SetFloat("_Amount", 0.0f);
				mr.material.SetTexture("_DissolveSrc", Instance.LaserDeathTexture);
			}
		}
		
	}
	public static bool IsSkinedRendererTransparentShader(SkinnedMeshRenderer root)
	{
		SkinnedMeshRenderer mr = root;
		// Only NormalShaderDiffuse counts as opaque; any other shader, the hurt diffuse one
		// included, returns true.
		if (mr.material.shader == Instance.NormalShaderDiffuse)
			return false;
		return true;
	}

	/// <summary>
	/// Returns the boss prefab for chapters 1 to 3 without instantiating it, and null for any other
	/// chapter.
	/// </summary>
	public GameObject ShowBoss(int chapter)
	{
		switch (chapter)
		{
			case 1:
				return Resources.Load<GameObject>("DynamicResource/Boss/Ch_Sb_0");
			case 2:
				return Resources.Load<GameObject>("DynamicResource/Boss/Ch_Sb_1_NEW");
			case 3:
				return Resources.Load<GameObject>("DynamicResource/Boss/Ch_Sb_2");
			default:
				return null;
		}
	}

	/// <summary>
	/// Deactivates and unparents the instance, returns it to the model pool, and clears the
	/// caller's field.
	/// </summary>
	public void SafeDestroyModel(ref ResourcePaire modelPaire)
	{
		if (modelPaire != null)
		{
			modelPaire.GameObj.transform.parent = null;
			modelPaire.GameObj.SetActive(false);
			DestroyModel(modelPaire);
		}
		modelPaire = null;
	}
	public void SafeDestroyUIModel(ref ResourcePaire modelPaire)
	{
		if (modelPaire != null)
		{
			modelPaire.GameObj.transform.parent = null;
			modelPaire.GameObj.SetActive(false);
			DestroyUIModel(modelPaire);
		}
		modelPaire = null;
	}
}
/// <summary>
/// Links a pooled instance to the prefab key it was loaded from, which GenerateAlgorithm matches
/// for reuse.
/// </summary>
[Serializable]
public class ResourcePaire
{
	public string Key;
	public GameObject GameObj;
}
/// <summary>
/// Pairs a chapter number with a boss prefab.
/// </summary>
[Serializable]
public class BossModelData
{
	public int Chapter;
	public GameObject BossPrefab;
}
