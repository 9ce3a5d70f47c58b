using UnityEngine;

[ExecuteInEditMode]
public class SZUIRenderQueue : MonoBehaviour 
{
	public bool runOnlyOnce = false;
	public int renderQueue = 3000;
	
	// Use this for initialization
	void Start () 
	{
		// Runs once on start so the queue is applied before the first frame.
		Update();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(renderer != null && renderer.sharedMaterial != null)
		{
			// This changes the shared material, so every object using it gets this queue.
			renderer.sharedMaterial.renderQueue = renderQueue;
		}
		if(runOnlyOnce && Application.isPlaying)
		{
			this.enabled = false;
		}	
	}
}
