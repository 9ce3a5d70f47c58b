/*
 * Flies a thrown box from where it was enabled toward where the main camera was at that moment,
 * then damages the player and explodes. The flight stops while GameTimer is paused, and a shot
 * explodes the box at once. Either way the shared explosion effect is moved to the box and played
 * before the box is destroyed.
 */
using UnityEngine;

/// <summary>
/// Boss0 扔出的箱子。Boss0 抓起箱子时加上这个组件并先关掉，脱手时打开：
/// 箱子从当前位置沿抛物线飞向玩家（主相机），砸中时按当前目标的 hurt 扣玩家血并爆炸。
/// 箱子的 tag 是 "Others"，飞行途中（或还在手上时）被打中就直接爆炸。
/// </summary>
public class BoxFly : FlyBase
{
    public float flyTime = 1.5f; //飞到玩家的时间
    public float arcHeight = 3f; //抛物线最高点比直线高出的距离

    private Vector3 start;
    private Vector3 end;
    private float tmpTime;

    void OnEnable()
    {
        // 每次打开都从当前位置重新起飞
        start = transform.position;
        // The target is taken once here, so camera movement after the throw doesn't steer the box.
        end = Camera.main.transform.position;
        tmpTime = 0f;
    }

    void Update()
    {
        if (GameTimer.Instance.Pause)
        {
            return;
        }

        tmpTime += Time.deltaTime;
        float t = Mathf.Clamp01(tmpTime/flyTime);
        // With flyTime 1.5 and arcHeight 3, at t = 0.5 the box is halfway and 4·3·0.5·0.5 = 3
        // units above the line; at t = 0 and t = 1 the lift is 0.
        transform.position = Vector3.Lerp(start, end, t) + Vector3.up*(4f*arcHeight*t*(1f - t));

        if (t >= 1f)
        {
            // 砸中玩家
            BossBase boss = BossBase.Instance;
            if (boss && !boss.isDead)
            {
                Player.Instance.OnDemage(BossData.hurt[boss.difficulty, boss.which, boss.targetIndex - 1]);
            }
            Zhenping.Instance.PlayBiggerEffect();
            Explode();
        }
    }

    public override void BeHit(float damage)
    {
        Explode();
    }

    private void Explode()
    {
        BossData.Instance.XiangZiBaoZha.transform.position = transform.position;
        BossData.Instance.XiangZiBaoZha.particleSystem.Play(true);
        Destroy(gameObject);
    }
}
