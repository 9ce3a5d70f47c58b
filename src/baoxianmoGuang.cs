using UnityEngine;
 
public class baoxianmoGuang : MonoBehaviour {
    public float offset_x;
    public float offset_y;
	

	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	foreach (Material material in renderer.materials)
        {
            // The offset grows with Time.time, so the texture scrolls offset_x and offset_y units
            // per second.
            material.mainTextureOffset = new Vector2(Time.time * offset_x, Time.time * offset_y);
        }
    }
 
}
