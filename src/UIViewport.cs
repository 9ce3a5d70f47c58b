/*
 * Each LateUpdate fits this camera's viewport to the screen rectangle between two world markers,
 * as the source camera sees them. It then scales the orthographic size to match.
 */
using UnityEngine;

/// <summary>
/// This script will replicate the source camera's settings at the end of LateUpdate().
/// </summary>
[AddComponentMenu("NGUI/UI/Viewport Camera"), RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;
    
    Camera mCam;
    
    void Start () 
    {
	    mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }
    
    void LateUpdate ()
    { 
        if(topLeft != null && bottomRight != null){
            
            Vector3 topLeftPos = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 bottomRightPos = sourceCamera.WorldToScreenPoint(bottomRight.position);
            // On a 1000x500 screen with markers at (100,400) and (300,150), the rect is (0.1, 0.3,
            // 0.2, 0.5).
            Rect rect = new Rect(topLeftPos.x/Screen.width,bottomRightPos.y/Screen.height,
                                (bottomRightPos.x-topLeftPos.x)/Screen.width,(topLeftPos.y-bottomRightPos.y)/Screen.height);
            // Orthographic size follows the rect's height share, which is 0.5 times fullSize in
            // that example.
            float cameraSize = fullSize * rect.height;
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != cameraSize) mCam.orthographicSize = cameraSize;
            
        }
        
    }
}
