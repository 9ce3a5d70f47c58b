/*
 * Holds a boss fight's balance numbers in static tables and the objects that one fight shares on a
 * single component. Instance returns the cached component, finds one in the scene, or creates one
 * on a new GameObject. Awake claims the static reference and loads the weak-point hint and the box
 * explosion effect. BoxFly reads hurt by [difficulty, which, targetIndex - 1] and moves
 * XiangZiBaoZha to a box before playing it.
 */
using UnityEngine;

/// <summary>
/// Boss战的数据：按 [难度, Boss(which), 目标(targetIndex-1)] 排列的数值表，以及一场Boss战共用的对象。
/// BossBase.Start 把它加到新建的 "__BossDataBase" 上，所以弱点提示和箱子爆炸特效在 Awake 里自己加载，
/// 跳跃路径和箱子、灰尘的预设由 Boss0.Init 填进来。
/// 目标 0~2 是正式战斗的三管血（高处开枪、左箱子、右箱子），目标 3 只用于第1章第1关的开场。
/// </summary>
public class BossData : MonoBehaviour
{
    private static BossData _inst = null;

    public static BossData Instance
    {
        get
        {
            // Only the first access without a cached instance searches the scene; later ones
            // return _inst directly.
            if (_inst == null)
            {
                _inst = FindObjectOfType<BossData>();
                if (_inst == null)
                {
                    GameObject go = new GameObject("__BossDataBase");
                    // AddComponent runs Awake at once, and Awake already sets _inst to this same
                    // component before the assignment completes.
                    _inst = go.AddComponent<BossData>();
                }
            }
            return _inst;
        }
    }

    // 每个目标的血量
    public static float[,,] tarHp =
    {
        { { 1500f, 1200f, 1200f, 400f } },
        { { 2400f, 1800f, 1800f, 600f } },
        { { 3300f, 2500f, 2500f, 800f } },
        { { 4500f, 3300f, 3300f, 1000f } },
    };

    // Boss每一枪（或砸中玩家的箱子）对玩家造成的伤害
    public static float[,,] hurt =
    {
        { { 8f, 10f, 10f, 1f } },
        { { 10f, 12f, 12f, 1f } },
        { { 12f, 15f, 15f, 1f } },
        { { 15f, 18f, 18f, 1f } },
    };

    // Boss每一枪的命中率
    public static float[,,] rate =
    {
        { { 0.3f, 0.35f, 0.35f, 1f } },
        { { 0.35f, 0.4f, 0.4f, 1f } },
        { { 0.4f, 0.45f, 0.45f, 1f } },
        { { 0.45f, 0.5f, 0.5f, 1f } },
    };

    // 打败Boss掉的金币 [难度, Boss]
    public static int[,] DropCoins = { { 600 }, { 900 }, { 1200 }, { 1500 } };

    // 提示时镜头转向的点 [Boss, 目标]：跳跃路径上 8、13、14、5 号点的Boss身上（见 Boss0/JumpPath）
    public static Vector3[,] hintPos =
    {
        { new Vector3(0f, 1.5f, 40f), new Vector3(0f, 1.5f, 46f), new Vector3(0f, 1.5f, 52f), new Vector3(24f, 1.5f, 74f) },
    };

    public GameObject JumpPathPrefab;
    public GameObject JumpPath;

    public GameObject pXiangZi1;
    public GameObject pXiangZi2;
    public GameObject pXiangZi3;
    public GameObject pXiangZi4;
    public GameObject pXiangZi5;
    public GameObject pHuiChen0;

    // 镜头提示期间为 true，Boss可以被打时为 false
    public bool CantTouch = true;

    // 弱点提示（第一次提示时挂到UI相机下）
    public GameObject weak;

    // 箱子爆炸特效，Boss0 和 BoxFly 把它移到箱子的位置再播放
    public GameObject XiangZiBaoZha;

    void Awake()
    {
        // Each BossData that wakes replaces the cached instance, so the most recently awakened one
        // is what Instance returns.
        _inst = this;

        // The hint is created inactive and stays hidden until a hint shows it; the explosion below
        // is left active and is only placed and played by its users.
        weak = Instantiate(Resources.Load<GameObject>("Boss0/Weak")) as GameObject;
        weak.SetActive(false);

        XiangZiBaoZha = Instantiate(Resources.Load<GameObject>("Boss0/Ch_Sb_0_XiangZiBaoZha")) as GameObject;
    }
}
