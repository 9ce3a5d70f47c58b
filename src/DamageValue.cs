/*
 * Floating damage number. CreateEffect spawns it through ResourceRecycler under the battle UI
 * camera and registers it with GameTimer. FillData positions it and starts its animation. Update
 * unregisters and destroys it once one second of game time has passed. OnPause and OnResume set
 * its animation speed to 0 and 1.
 */
using UnityEngine;

public class DamageValue : MonoBehaviour,PauseAbleBase
{
    private const float TotalLifeTime = 1f;

    public UILabel Lable;

    public Animation AnimEff;

    [System.NonSerialized]
    public ResourcePaire RecycleId;

    private float LifeTime;

    public void FillData(int damage,Vector3 point,Camera ca)
    {
        // The world point is projected with the given camera and then unprojected with the UI
        // camera. Casting to Vector2 drops depth, so screen z is zero.
        Vector2 pos = ca.WorldToScreenPoint(point);
        transform.position = UIBattleManager.Instance.GetCurrentCamera().ScreenToWorldPoint(pos);
        Lable.text = damage.ToString();
        LifeTime = 0;
        AnimEff.Play();
    }

    public static DamageValue CreateEffect()
    {
        var pair = ResourceRecycler.Instance.CreateEffect("DamageValue", Vector3.zero, Quaternion.identity, Vector3.one, true, UIBattleManager.Instance.GetCurrentCamera().transform);
        var damageValue = pair.GameObj.GetComponent<DamageValue>();
        GameTimer.Instance.AddDamageValue(damageValue);
        damageValue.RecycleId = pair;
        return damageValue;
    }

    void Update()
    {
        // Counts GameTimer.Instance.DeltaTime; FillData resets LifeTime, so a reused instance gets
        // a full second again.
        LifeTime += GameTimer.Instance.DeltaTime;
        if (LifeTime > TotalLifeTime)
        {
            RecycleSelf();
        }
    }

    public void OnPause()
    {
        foreach (AnimationState state in AnimEff)
        {
            state.speed=0;

        }
    }

    public void OnResume()
    {
        foreach (AnimationState state in AnimEff)
        {
            state.speed=1;
        }
    }

    private void RecycleSelf()
    {
        GameTimer.Instance.RemoveDamageValue(this);
        ResourceRecycler.Instance.SafeDestroyEff(ref RecycleId);
    }

}
