/*
 * Blinks the object's MeshRenderer by toggling it every animSpeed seconds of scaled Unity time;
 * with 0.5 it is shown for 0.5 s, then hidden for 0.5 s.
 */
using UnityEngine;

public class PoliceDogTutorialAnim : MonoBehaviour
{
    public float animSpeed = 0.5f;

    private MeshRenderer myMesh;
    private float currentTime;
    private bool toZero;

    protected void Awake()
    {
        myMesh = gameObject.GetComponent<MeshRenderer>();
        toZero = true;
    }

    protected void Update()
    {
        currentTime += Time.deltaTime;
        if (currentTime >= animSpeed)
        {
            myMesh.enabled = !myMesh.enabled;
            currentTime = 0f;
        }
    }
}
