/*
 * Holds the single active buff and drives the buff drop. BuffDropping flies a plane along the path
 * from SetFlyInfo and drops a carrier at a random point from AddPoint; when the carrier is hit,
 * OnDropBuffBeHited ends the current buff, creates one of the carrier's type, shows a hit effect
 * and starts the new buff. Update ticks the buff and recycles the effect after 4 seconds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Buff控制器
/// </summary>
public class BuffController : MonoBehaviour {

	protected const float FlySpeed = 10;

	protected Vector3 BeginPos;
	protected Vector3 EndPos;
	
	protected static BuffController _inst = null;
	public static BuffController Instance{
		get {
			if(_inst == null) {
				_inst = GameObject.FindObjectOfType<BuffController>();
				if(_inst == null) {
					GameObject go = new GameObject("__BuffController");
					_inst = go.AddComponent<BuffController>();
				}
			} 
			return _inst;
		}
	}
	
	void OnEnable() {
		_inst = this;
	}
	
	void OnDisable() {
		_inst = null;
	}

	protected Dictionary<BuffGenerator.BuffType, BuffBase> BuffList = new Dictionary<BuffGenerator.BuffType, BuffBase>();
	protected List<BuffPoint> PointList = new List<BuffPoint>();

	public void SetFlyInfo(Vector3 begin, Vector3 end) {
		BeginPos = begin;
		EndPos = end;
	}
	
	public void AddPoint(BuffPoint bp) {
		PointList.Add (bp);
	}

	/// <summary>
	/// At most one buff is active; a new pickup ends and replaces it.
	/// </summary>
	public BuffBase CurrentBuff;

	public void OnDropBuffBeHited(Transform carrier) {
		if (carrier == null) {
			return;
		}
		// The hit transform is a child of the carrier, so the BuffCarrier is looked up on its
		// parent.
		BuffCarrier bc = (carrier.parent).GetComponent<BuffCarrier> ();
		if (bc == null) {
			return;
		}

		BuffGenerator.BuffType t = bc.Type;

		if (CurrentBuff != null) {
			CurrentBuff.Finished ();
		}

		CurrentBuff = CreateBuff (t);
		// The effect takes the carrier's position and rotation, so it is played before the carrier
		// is destroyed.
		PlayBuffHitEff (bc.transform.position, bc.transform.rotation, t);

		bc.DestroyCarrier ();

		CurrentBuff.BeginBuff ();
	}

	public float EffectTimer = 0;
	public ResourcePaire HitEff;
	
	void PlayBuffHitEff(Vector3 position, Quaternion rotation, BuffGenerator.BuffType type) {
		// An earlier hit's effect still showing goes back to the recycler first.
		ResourceRecycler.Instance.SafeDestroyEff(ref HitEff);
		if (type == BuffGenerator.BuffType.Boom) {
			HitEff = ResourceRecycler.Instance.CreateEffect("BuffBoomEff", position, rotation, Vector3.one, true);
		} else {
            HitEff = ResourceRecycler.Instance.CreateEffect("BuffHitEff", position, rotation, Vector3.one, true);
        }

		HitEff.GameObj.particleSystem.Play (true);
		
		// Reset so the new effect gets its full 4 seconds before Update recycles it.
		EffectTimer = 0;
	}

	static BuffBase CreateBuff(BuffGenerator.BuffType type) {
		switch (type) { 
		case BuffGenerator.BuffType.Healing:
			{
				return new BuffHealing();
			}
		case BuffGenerator.BuffType.Immune:
			{
				return new BuffImmune();
			}
		case BuffGenerator.BuffType.Frost:
			{
				return new BuffFrost();
			}
		case BuffGenerator.BuffType.Rampage:
			{
				return new BuffRampage();
			}
		case BuffGenerator.BuffType.Boom:
			{
				return new BuffBoom();
			}
		}
		// A type with no case here throws instead of returning null.
		throw new ArgumentOutOfRangeException("type");
	}

	public void BuffDropping(BuffGenerator.BuffType type) {
		AudioManager.Instance.PlayClip ("egg_plane_02", AudioManager.AudioType.sfx, false);

        GameObject bPlane = new GameObject("BuffPlane");
		StaticFlyObject sfo = bPlane.AddComponent<StaticFlyObject>();
		sfo.SetFlyInfo (BeginPos, EndPos, FlySpeed);
		sfo.SetModel("BuffPlane");

		// Needs at least one point from AddPoint; the drop target is picked at random among them.
		int index = UnityEngine.Random.Range (0, PointList.Count);

		GameObject dropObject = new GameObject ("DropBuff");

		dropObject.transform.rotation = Quaternion.identity;
		dropObject.transform.localScale = Vector3.one;

		BuffCarrier bc = dropObject.AddComponent<BuffCarrier>();
		bc.BeginDropBuff (type, PointList [index]);

		CharacterGuideManager.Instance.addGuideCharacter (dropObject.transform, bPlane.transform, GuideType.GiftGuide);  
	}

	public void RemoveBuff(BuffBase buffBase) {
		// Clears only if the given buff is still current, so a replaced buff ending later leaves
		// the newer one in place.
		if (CurrentBuff == buffBase) {
			CurrentBuff = null;
		}
	}

	public void AddBuff(BuffBase buffBase) {
		if (CurrentBuff == null) {
			CurrentBuff = buffBase;
		}
	}

	public void Update() {
		if (CurrentBuff != null) {
			CurrentBuff.Update(GameTimer.Instance.DeltaTime);
		}

		if (HitEff != null) {
			// This timer uses Unity frame time, while the buff is ticked with the GameTimer delta.
			EffectTimer += Time.deltaTime;
			
			if(EffectTimer > 4) {
				ResourceRecycler.Instance.SafeDestroyEff(ref HitEff);
			}
		}
	}

	public void ClearAllBuff() {
		if (CurrentBuff != null) {
			CurrentBuff.Finished ();
		}
	}
}
