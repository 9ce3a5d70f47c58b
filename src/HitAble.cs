/*
 * Base for anything that takes hits; OnDemage does nothing unless overridden.
 */
using UnityEngine;

public class HitAble : MonoBehaviour
{
    public virtual void OnDemage(float demage, bool isDirect, bool isHeadHit)
    {

    }
}
