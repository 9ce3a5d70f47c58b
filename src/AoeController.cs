/*
 * Runs a plane fly-over and sets off explosion points group by group. Points register under their
 * group number, and the flight path and delay timing are set ahead of time. Each click then spawns
 * the flying object and resets every registered point with a delay based on its group.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AoeController : MonoBehaviour
{
	protected const float FlySpeed = 30f;

	protected Vector3 FlyBegin;			protected Vector3 FlyEnd;
	protected float DelayTime = 2f;	protected float IntervalTime = 2f;
	protected int Id;

	protected Dictionary<int, List<AoeExplorePoint>> AoeGroup = new Dictionary<int, List<AoeExplorePoint>>();

	#region 单例调用
	protected static AoeController _inst = null;
	public static AoeController Instance
	{
		get
		{
			if (_inst == null)
			{
				_inst = FindObjectOfType<AoeController>();
				if (_inst == null)
				{
					var obj = new GameObject("__AoeController");
					_inst = obj.AddComponent<AoeController>();
				}
			}
			return _inst;
		}
	}
	#endregion

	void OnEnable()
	{
		_inst = this;
	}

	void OnDisable()
	{
		_inst = null;
	}

	public void DoAoeClicked()
	{
		GameObject go = new GameObject();
		StaticFlyObject sfo = go.AddComponent<StaticFlyObject>();

		sfo.SetFlyInfo(FlyBegin, FlyEnd, FlySpeed);
		sfo.SetModel("AoePlane");

		// Keys are sorted ascending so lower group numbers go off first; with the defaults 2 and
		// 2, groups {1, 5, 9} get delays 2, 4 and 6.
		List<int> keys = new List<int>(AoeGroup.Keys.ToArray());
		keys.Sort();
		for(int i = 0; i < keys.Count; i++) {
			AoeGroup[keys[i]].ForEach(
				delegate(AoeExplorePoint point) {
					point.Reset(Id);
					point.DelayTime = i * IntervalTime + DelayTime;
				});
		}
		// Advanced after the points are reset so each click hands them a new id.
		++Id;
	}

	public void SetAoeFlyInfo(Vector3 begin, Vector3 end)
	{
		FlyBegin = begin;
		FlyEnd = end;
	}

	public void SetAoeDelayInfo(float delay, float interval)
	{ 
		DelayTime = delay;
		IntervalTime = interval;
	}

    //将组和爆炸点一起加入进来    
	public void AddExplorePoint(AoeExplorePoint ap)
	{
		if (AoeGroup.ContainsKey(ap.Group)) AoeGroup[ap.Group].Add(ap);
		else AoeGroup.Add(ap.Group, new List<AoeExplorePoint> { ap });
	}
}
