/*
 * Turns an object to face the main camera every frame, and sets the width of a bar from a value.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class BillboardObject : MonoBehaviour
{
    public Transform BloodFG;

    protected Transform cachedCamera
    {
        get
        {
            if (LookCamera == null)
            {
                LookCamera = Camera.main.transform;
            }
            return LookCamera;
        }
    }

    private Transform LookCamera;
    private Transform _target;
    private Transform Target
    {
        get
        {
            if (_target == null)
            {
                _target = transform;
            }
            return _target;
        }
    }

    void Update ()
    {
	    // LookAt points the local forward axis at the camera and keeps world up as up.
	    Target.LookAt(cachedCamera, Vector3.up);
	}

    public float value
    {
        set
        {
            var scale = BloodFG.transform.localScale;
            // Width grows linearly with value: 0.5 gives an x scale of 7, and 1 gives 14.
            scale.x = value * 14.0f;
            BloodFG.transform.localScale = scale;
        }
    }
}
