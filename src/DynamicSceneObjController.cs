/*
 * Keeps a list of registered scene objects, forwards pause and resume to each, and applies a scene
 * config that hides objects whose index it does not list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicSceneObjController : MonoBehaviour {

	private List<DynamicSceneObj> AllObject=new List<DynamicSceneObj>();
	private static DynamicSceneObjController _inst;
	public static DynamicSceneObjController Instance{
		get{
			if(_inst==null){
				_inst=GameObject.FindObjectOfType<DynamicSceneObjController>();
				if(_inst==null){
					GameObject go= new GameObject("__DynamicSceneObjController");
					_inst=go.AddComponent<DynamicSceneObjController>();
				}
			}
			return _inst;
		}
	}

	void OnEnable(){
		_inst=this;
	}
	
	void OnDisable(){
		_inst=null;
	}
	private List<int>DynamicMask;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Pause(){
		AllObject.ForEach(delegate(DynamicSceneObj tmp) {
			tmp.OnPause();
		});
	}
	public void Resume(){
		AllObject.ForEach(delegate(DynamicSceneObj tmp) {
			tmp.OnResume();
		});
	}
	/// <summary>
	/// There is no duplicate check; an object added twice gets Pause and Resume twice.
	/// </summary>
	public void AddDynamicObject(DynamicSceneObj dynamicSceneObj){
		AllObject.Add(dynamicSceneObj);;
	}

	public void SetSceneCfg(AutoGenerator.SceneCfgData sceneCfgDataRecord){
		// Example: DynamicObj "1,3" keeps objects with Index 1 and 3 active and deactivates the
		// rest; an empty string deactivates them all.
		DynamicMask=new List<int>();
		// Expects a comma-separated list of integers; empty entries are skipped, a non-numeric one
		// makes ToInt32 throw.
		string[] SceneArray= sceneCfgDataRecord.DynamicObj.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		foreach(string entry in SceneArray){
			 DynamicMask.Add(System.Convert.ToInt32(entry));
		}
		
		FilterObject();
	}
	/// <summary>
	/// 过滤不需要的动态物件
	/// </summary>
	protected void FilterObject(){
		// Only objects registered so far are filtered, and listed objects are never reactivated.
		AllObject.ForEach(delegate(DynamicSceneObj tmp) {
			if(!DynamicMask.Contains(tmp.Index)){
				tmp.gameObject.SetActive(false);
			} 
		});
	}
}
