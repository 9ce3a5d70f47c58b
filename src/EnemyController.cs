using System.Collections.Generic;
using UnityEngine;
using AutoGenerator;

/// <summary>
/// The battle's bookkeeping: ticks the level's EnemySpawnAlgorithm, spawns its ground and air
/// enemies, keeps the enemies in the scene, applies hits, counts kills, head shots and coins, and
/// ends the battle: a win when every wave is spawned and cleared, a loss when the player's HP is
/// gone.
/// </summary>
public class EnemyController : MonoBehaviour
{
    // Seconds the lost battle stays on screen before going back to the menu.
    private const float LoseDelay = 2f;
    // Chance that a buff plane comes at a wave's start (EnemySpawnAlgorithm asks every other wave).
    private const float BuffDropRate = 0.5f;

    private static readonly BuffGenerator.BuffType[] DropBuffTypes =
    {
        BuffGenerator.BuffType.Healing,
        BuffGenerator.BuffType.Immune,
        BuffGenerator.BuffType.Frost,
        BuffGenerator.BuffType.Rampage,
        BuffGenerator.BuffType.Boom,
    };

    protected EnemySpawnAlgorithm Algorithm;
    protected List<EnemyBase> EnemiesInScene = new List<EnemyBase>();
    protected GroundEnemyAIBase AimingEnemy;
    protected float FrostSpeed = 1f;
    protected bool IsBossLevel;
    protected bool IsStarted;
    protected int HeadHitCount;

    public int KillCount { get; private set; }
    /// <summary>Stars won by this battle (0 until it is won).</summary>
    public int Stars { get; private set; }
    public bool IsBattleEnd { get; private set; }

    protected static EnemyController _inst = null;
    public static EnemyController Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<EnemyController>();
                if (_inst == null)
                {
                    GameObject go = new GameObject("__EnemyController");
                    _inst = go.AddComponent<EnemyController>();
                }
            }
            return _inst;
        }
    }

    void OnEnable()
    {
        _inst = this;
    }

    void OnDisable()
    {
        _inst = null;
    }

    /// <summary>
    /// The level's boss, from its data row (0: no boss).
    /// </summary>
    public static int GetBossId(int chapter, int level)
    {
        foreach (SceneCfgData cfg in DatabaseExporter.DataBaseManager.Instance.SceneCfgDataRecords)
        {
            if (cfg.Chapter == chapter && cfg.Level == level)
            {
                return cfg.BossID;
            }
        }
        return 0;
    }

    /// <summary>
    /// Coins dropped in this battle (added with Player.Coin, whose setter refreshes the coin label).
    /// </summary>
    public int DropCoin { get; set; }

    void Awake()
    {
        // The battle screen comes up first (it fills the player's HP), so the views of the scene
        // register with it.
        UIBattleManager.Instance.SetPlayerHp(Player.Instance.Hp);
    }

    void Start()
    {
        SceneCfgData cfg = SceneLoader.Instance.CurrentCfgData;
        int chapter = SceneLoader.Instance.CurrentChaper;
        IsBossLevel = cfg.BossID > 0;

        Algorithm = new EnemySpawnAlgorithm();
        Algorithm.SetSceneInfo(cfg);
        Algorithm.SetStartTimer(GameTimer.Instance.TimeFromStart);

        // The buff and air-strike planes cross the sky in front of the player.
        Vector3 playerPos = OperationController.Instance.RotateTrans.position;
        BuffController.Instance.SetFlyInfo(playerPos + new Vector3(-60f, 25f, 30f), playerPos + new Vector3(60f, 25f, 30f));
        AoeController.Instance.SetAoeFlyInfo(playerPos + new Vector3(-60f, 30f, 20f), playerPos + new Vector3(60f, 30f, 20f));

        if (IsBossLevel)
        {
            GameObject boss = ResourceRecycler.Instance.ShowBoss(chapter);
            if (boss != null)
            {
                Instantiate(boss);
            }
        }
        else
        {
            RefreshLevelProcess();
        }

        // A VIP has the police dog on the levels whose data gives it an attack.
        if (cfg.DogAttack > 0 && Player.Instance.IsVip())
        {
            PoliceDogController.Instance.init();
            NewbieTutorialManager.Instance.checkTutorial(NodeTriggerCondition.VIPEnterLevel);
        }
    }

    void Update()
    {
        if (!IsStarted)
        {
            // The scenery has registered in its Start; hide the pieces this level doesn't use.
            IsStarted = true;
            DynamicSceneObjController.Instance.SetSceneCfg(SceneLoader.Instance.CurrentCfgData);
        }

        if (IsBattleEnd)
        {
            return;
        }
        if (Player.Instance.Hp <= 0)
        {
            LoseBattle();
            return;
        }

        int wave, index, airTotal, airIdx;
        bool isWaveLast;
        CommonEnemyData common;
        AirEnemyData air;
        RouteWayPoint.RouteWayInfo route;
        Algorithm.GenerateCommonEnemy(out wave, out index, out isWaveLast, out common, out route, GameTimer.Instance.DeltaTime);
        if (common != null)
        {
            SpawnGroundEnemy(common, wave, route);
        }
        Algorithm.GenerateAirEnemy(out air, out airTotal, out airIdx, GameTimer.Instance.TimeFromStart);
        if (air != null)
        {
            SpawnAirEnemy(air, airTotal, airIdx);
        }

        // A boss level is won by the boss's death (WinBattle from the boss).
        if (!IsBossLevel && EnemiesInScene.Count == 0 && Algorithm.IsCommonEnemyAndAirEnemyGeneratFinished())
        {
            WinBattle(0);
        }
    }

    protected void SpawnGroundEnemy(CommonEnemyData data, int wave, RouteWayPoint.RouteWayInfo route)
    {
        GameObject go = new GameObject(data.Name);
        GroundEnemyAIBase enemy = go.AddComponent<GroundEnemyAIBase>();
        enemy.EnemyData = data;
        enemy.Wave = wave;

        ParatrooperPoint point = null;
        if (data.Type == SoldierType.Paratrooper)
        {
            // A paratrooper comes down at a drop point instead of running a route.
            if (route != null)
            {
                RouteWayPoint.Instance.AddWayInfo(route, wave, IsSpecialEnemyWave(wave));
            }
            point = ParatrooperWayPointMgr.Instance.GetPoint();
            route = new RouteWayPoint.RouteWayInfo();
            route.SetInfo(point.BeginPosition, point.EndPosition, false);
        }
        go.transform.position = route.Begin;
        enemy.ResetEnemyData();
        enemy.BeginRoute(route);
        if (point != null)
        {
            go.AddComponent<ParatrooperDroper>().BeginDropSoldier(point);
            // ParatrooperDroper alone brings it down: off the ground's nav-mesh, its agent doesn't walk.
            go.GetComponent<NavMeshAgent>().Stop(true);
        }
        if (FrostSpeed != 1f)
        {
            enemy.Speed = FrostSpeed;
        }
    }

    /// <summary>
    /// Air enemies cross in front of the player, alternately from the left and the right, a little
    /// further out each; they shoot in the middle part of the flight.
    /// </summary>
    protected void SpawnAirEnemy(AirEnemyData data, int total, int idx)
    {
        const float flyTime = 20f;
        float side = idx % 2 == 0 ? 1f : -1f;
        float depth = 18f + idx * 3f;
        Vector3 p = OperationController.Instance.RotateTrans.position;
        Vector3[] nodes =
        {
            p + new Vector3(-55f * side, 14f, depth + 25f),
            p + new Vector3(-40f * side, 12f, depth + 20f),
            p + new Vector3(-15f * side, 8f, depth + 5f),
            p + new Vector3(0f, 6f, depth),
            p + new Vector3(15f * side, 8f, depth + 5f),
            p + new Vector3(40f * side, 12f, depth + 20f),
            p + new Vector3(55f * side, 14f, depth + 25f),
        };

        GameObject go = new GameObject("AirEnemy_" + data.Model);
        AirEnemyInstance enemy = go.AddComponent<AirEnemyInstance>();
        enemy.EnemyData = data;
        AnimationCurve linear = new AnimationCurve(new Keyframe(0f, 0f, 1f, 1f), new Keyframe(1f, 1f, 1f, 1f));
        enemy.SetAirLine(new iTween.CRSpline(nodes), flyTime, flyTime * 0.2f, flyTime * 0.8f, linear,
            MovePath.TowardsControlType.useIt);
        enemy.OnSpawn();
    }

    public void AddEnemyInScene(EnemyBase enemy)
    {
        if (!EnemiesInScene.Contains(enemy))
        {
            EnemiesInScene.Add(enemy);
        }
    }

    public void RemoveEnemyInScene(EnemyBase enemy)
    {
        EnemiesInScene.Remove(enemy);
        if (AimingEnemy == enemy)
        {
            AimingEnemy = null;
        }

        GroundEnemyAIBase ground = enemy as GroundEnemyAIBase;
        if (ground != null)
        {
            if (PoliceDogController.IsExist())
            {
                PoliceDogController.Instance.removeAssailableEnemy(ground);
            }
            ParatrooperDroper droper = ground.GetComponent<ParatrooperDroper>();
            if (droper)
            {
                droper.Die();
                droper.RecycleWayPoint();
            }
        }
    }

    /// <summary>
    /// A hit on an enemy still in the fight; one that dies of it counts as a kill.
    /// </summary>
    public void HitEnemy(EnemyBase enemy, float damage, bool isDirect, bool isHeadHit = false)
    {
        if (IsBattleEnd || enemy == null || !EnemiesInScene.Contains(enemy))
        {
            return;
        }
        enemy.OnDemage(damage, isDirect, isHeadHit);
        if (!EnemiesInScene.Contains(enemy))
        {
            KillCount++;
        }
    }

    /// <summary>
    /// Kills every ground enemy within radius of center (exploding scenery, the air strike's
    /// blasts; aoeId names the strike).
    /// </summary>
    public void KillGroundEnemy(Vector3 center, float radius, bool isDirect = true, int aoeId = -1)
    {
        center.y = 0f;
        foreach (EnemyBase enemy in EnemiesInScene.ToArray())
        {
            GroundEnemyAIBase ground = enemy as GroundEnemyAIBase;
            if (ground == null)
            {
                continue;
            }
            Vector3 pos = ground.transform.position;
            pos.y = 0f;
            if (Vector3.Distance(pos, center) <= radius + ground.Radius)
            {
                HitEnemy(ground, StaticData.EXPLOSION_FIXED_DAMAGE, isDirect);
            }
        }
    }

    public void AddHeadHit()
    {
        HeadHitCount++;
        UIBattleManager.Instance.HeadHitCount.text = HeadHitCount.ToString();
        UIBattleManager.Instance.PlayHeadHitAnim();
    }

    /// <summary>
    /// The share of the level's ground enemies already killed.
    /// </summary>
    public void RefreshLevelProcess()
    {
        if (IsBossLevel || Algorithm == null || Algorithm.TotalCommonEnemy == 0)
        {
            return;
        }
        int alive = 0;
        foreach (EnemyBase enemy in EnemiesInScene)
        {
            if (enemy is GroundEnemyAIBase)
            {
                alive++;
            }
        }
        UIBattleManager.Instance.SetEnemyCountInfo(Algorithm.UnspawnEnemyCount + alive, Algorithm.TotalCommonEnemy);
    }

    public bool IsSpecialEnemyWave(int wave)
    {
        return Algorithm != null && Algorithm.IsSpecialWave(wave);
    }

    /// <summary>
    /// The ground enemy under the sight shows its HP bar.
    /// </summary>
    public void SetAnemyAiming(GroundEnemyAIBase enemy)
    {
        if (AimingEnemy == enemy)
        {
            return;
        }
        if (AimingEnemy != null)
        {
            AimingEnemy.SetAiming(false);
        }
        AimingEnemy = enemy;
        if (AimingEnemy != null)
        {
            AimingEnemy.SetAiming(true);
        }
    }

    public void FrostBuffApply(BuffFrost frost)
    {
        SetGroundEnemySpeed(frost.Speed);
    }

    public void ForstBuffRemove()
    {
        SetGroundEnemySpeed(1f);
    }

    protected void SetGroundEnemySpeed(float speed)
    {
        FrostSpeed = speed;
        foreach (EnemyBase enemy in EnemiesInScene)
        {
            GroundEnemyAIBase ground = enemy as GroundEnemyAIBase;
            if (ground != null)
            {
                ground.Speed = speed;
            }
        }
    }

    /// <summary>
    /// Every other wave a supply plane may drop a buff; low HP makes healing likelier.
    /// </summary>
    public void CheckBuffGen()
    {
        if (IsBattleEnd || Random.Range(0f, 1f) >= BuffDropRate)
        {
            return;
        }
        BuffGenerator.BuffType type = DropBuffTypes[Random.Range(0, DropBuffTypes.Length)];
        if (Player.Instance.Hp < SceneLoader.PlayerInitHp * 0.5f && Random.Range(0, 2) == 0)
        {
            type = BuffGenerator.BuffType.Healing;
        }
        BuffController.Instance.BuffDropping(type);
    }

    public void PauseGame()
    {
        foreach (EnemyBase enemy in EnemiesInScene)
        {
            PauseAbleBase pauseAble = enemy as PauseAbleBase;
            if (pauseAble != null)
            {
                pauseAble.OnPause();
            }
        }
        DynamicSceneObjController.Instance.Pause();
    }

    public void ResumeGame()
    {
        foreach (EnemyBase enemy in EnemiesInScene)
        {
            PauseAbleBase pauseAble = enemy as PauseAbleBase;
            if (pauseAble != null)
            {
                pauseAble.OnResume();
            }
        }
        DynamicSceneObjController.Instance.Resume();
    }

    /// <summary>
    /// Every wave cleared (or the boss dead, with its coins): the stars from the HP left are
    /// saved, the achievements counted, and the reward chest opens.
    /// </summary>
    public void WinBattle(int coins)
    {
        if (IsBattleEnd)
        {
            return;
        }
        EndBattle();

        if (coins > 0)
        {
            Player.Instance.Coin += coins;
            DropCoin += coins;
        }

        float hpRate = Player.Instance.Hp / SceneLoader.PlayerInitHp;
        Stars = hpRate > 0.7f ? 3 : hpRate > 0.4f ? 2 : 1;
        int chapter = SceneLoader.Instance.CurrentChaper;
        int level = SceneLoader.Instance.CurrentLevel;
        int oldStars = Player.Instance.GetLevelStars(chapter, level);
        if (Stars > oldStars)
        {
            // Only stars beyond the level's best count, for spending and for the achievement.
            Player.Instance.SetLevelStars(chapter, level, Stars);
            Player.Instance.Stars += Stars - oldStars;
            Player.Instance[AchieveType.LevelStars].AchieveCount += Stars - oldStars;
        }
        Player.Instance[AchieveType.WinBattle].AchieveCount++;
        if (IsBossLevel)
        {
            Player.Instance[AchieveType.KillBoss].AchieveCount++;
        }
        Player.Instance[AchieveType.KillEnemy].AchieveCount += KillCount;
        Player.Instance.SaveArchive();

        ViewTreasureBoxBattle view = UIBattleManager.Instance.GetView(ViewType.TreasureBoxBattle) as ViewTreasureBoxBattle;
        view.Show();
    }

    /// <summary>
    /// The player's HP is gone: the kills still count, and the battle goes back to the level select.
    /// </summary>
    protected void LoseBattle()
    {
        EndBattle();
        PauseGame();
        Player.Instance[AchieveType.KillEnemy].AchieveCount += KillCount;
        Player.Instance.SaveArchive();
        Invoke("BackToLevelSelect", LoseDelay);
    }

    protected void EndBattle()
    {
        IsBattleEnd = true;
        SetAnemyAiming(null);
        BuffController.Instance.ClearAllBuff();
        UIBattleManager.Instance.OnBattleEnd();
    }

    public void BackToLevelSelect()
    {
        SceneLoader.Instance.GotoMainMenu(true);
    }
}
