/*
 * Keeps a scene-level game clock that stops while paused, and passes pause and resume on to audio,
 * enemies, the boss, the battle UI, routes, the police dog and registered damage numbers. Instance
 * finds the component or creates one, and OnEnable and OnDisable keep the static reference on the
 * enabled one. Static helpers convert between local dates and 100-nanosecond file-time stamps.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameTimer : MonoBehaviour, PauseAbleBase {
	
	private float TimeFromSceneLoad = 0.0f;
	private bool IsPaused = false;

	protected static GameTimer _inst = null;
	public static GameTimer Instance {
		get {
			if (_inst == null) {
				_inst = FindObjectOfType<GameTimer>();
				if (_inst == null) {
					GameObject go = new GameObject("__GameTimer");
					_inst = go.AddComponent<GameTimer>();
				}
			}
			
			return _inst;
		}
	}

	private void OnEnable () {
		_inst = this;
	}
	private void OnDisable () {
		_inst = null;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!IsPaused) {
			// Scaled frame time is added only while unpaused, so TimeFromStart leaves out paused
			// spans.
			TimeFromSceneLoad += Time.deltaTime;
		}
	}

	public float DeltaTime {
		get {
			// Returns zero while paused, so anything that multiplies by it halts.
			if (IsPaused) {
				return 0;
			} else {
				return Time.deltaTime;
			}
		}
	}

	public bool Pause {
		get {
			return IsPaused;
		}
	}

	public void OnPause() {
		AudioManager.Instance.OnPause();
		EnemyController.Instance.PauseGame();
		if (BossBase.Instance) {
			BossBase.Instance.WhenPause();
		}
		if(UIBattleManager.Instance)
		{
			UIBattleManager.Instance.PauseBuff();
		}

		if (RouteWayPoint.Instance)
		{
			RouteWayPoint.Instance.OnPause();
		}

		if(PoliceDogController.IsExist())
		{
			PoliceDogAI.Instance.OnPause();
		}
		
		foreach (DamageValue item in DamageNumList) {
			item.OnPause();
		}

		// The flag is set only after every listener has been told.
		IsPaused = true;
	}
	
	public void OnResume() {
		AudioManager.Instance.OnResume();

		// Cleared before enemies resume, so DeltaTime is already nonzero when they restart.
		IsPaused = false;
		
		EnemyController.Instance.ResumeGame();
		if (BossBase.Instance) {
			BossBase.Instance.WhenResume();
		}

		if(UIBattleManager.Instance)
		{
			UIBattleManager.Instance.ResumeBuff();
		}

		if (RouteWayPoint.Instance)
		{
			RouteWayPoint.Instance.OnResume();
		}

		if(PoliceDogController.IsExist())
		{
			PoliceDogAI.Instance.OnResume();
		}
		
		foreach (DamageValue item in DamageNumList) {
			item.OnResume();
		}
	}

	public float TimeFromStart {
		get {
			return TimeFromSceneLoad;
		}
	}

	public static long SystemNowTimeStamp
	{
		get
		{
			// File time counts 100-nanosecond intervals since 1601 UTC; GetTimeFormat converts it
			// back to a local date.
			return DateTime.Now.ToFileTime();
		}
	}

	public static void GetNowTimeFormat(out int year, out int month, out int day)
	{
		GetTimeFormat(out year, out month, out day, GameTimer.SystemNowTimeStamp);
	}

	//timestamp, in 100 nanoseconds.
	public static void GetTimeFormat(out int year, out int month, out int day, long timeStamp)
	{
		var date = DateTime.FromFileTime(timeStamp);
		year = date.Year;
		month = date.Month;
		day = date.Day;
	}

	/// <summary>
	/// Compares local calendar dates, so two stamps a minute apart across local midnight count as
	/// different days.
	/// </summary>
	public static bool IsSameDay(long timestamp1, long timestamp2)
	{
		int year1,month1,day1,year2,month2,day2;
		GameTimer.GetTimeFormat(out year1, out month1, out day1, timestamp1);
		GameTimer.GetTimeFormat(out year2, out month2, out day2, timestamp2);

		if(year2 != year1 || month2 != month1 || day2 != day1)
			return false;
		
		return true;
	}

	/// <summary>
	/// TimeSpan ticks are also 100 ns, so results add directly to file-time stamps.
	/// </summary>
	public static long Ticks(int days, int hours, int mins, int secs)
	{
		return new TimeSpan(days, hours, mins, secs).Ticks;
	}

	public static int TimeSpanMinites(long after, long before)
	{
		// Floors, so a negative gap of 90 seconds gives -2 rather than -1.
		return Mathf.FloorToInt((float)new TimeSpan(after - before).TotalMinutes);
	}

	public static int TimeSpanDays(long after, long before)
	{
		// Whole days truncated toward zero, then made positive: a 36-hour gap either way gives 1.
		return Mathf.Abs(new TimeSpan(after - before).Days);
	}

	public static double TimeSpanSeconds(long after, long before)
	{
		return new TimeSpan(after - before).TotalSeconds;
	}


	//Damage Value
	protected BetterList<DamageValue> DamageNumList = new BetterList<DamageValue>();
	/// <summary>
	/// Registered damage numbers are paused and resumed along with the game.
	/// </summary>
	public void AddDamageValue(DamageValue param)
	{
		DamageNumList.Add(param);
	}
	public void RemoveDamageValue(DamageValue param)
	{
		DamageNumList.Remove(param);
	}
	
}
