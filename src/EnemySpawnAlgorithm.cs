/*
 * Turns a scene config's text fields into a spawn schedule for ground and air enemies, then hands
 * that schedule out one enemy at a time as game time advances. SetSceneInfo must run first: it
 * parses the ground enemy pool, shuffles it, puts five fixed leaders at the front, splices in
 * special groups, and reads the per-wave timing orders and the air waves. GenerateCommonEnemy is
 * then called with a frame delta, and GenerateAirEnemy with an absolute timer measured from the
 * value given to SetStartTimer. Both keep cursors in this object and return null until the next
 * spawn is due, and the remaining members report progress over those cursors.
 */
using System;
using System.Collections.Generic;

public class EnemySpawnAlgorithm
{
    /// <summary>
    /// One air wave, parsed from an AirEnemy entry: SpawnCount enemies of EnemyType, SpawnInterval
    /// apart, starting once BeginSpawnTime has passed since the start timer.
    /// </summary>
    public class SceneAirEnemyData
    {
        public AutoGenerator.AirForceType EnemyType;
        public float BeginSpawnTime;
        public int SpawnCount;
        public float SpawnInterval;
    }

    /// <summary>
    /// Timing of one ground wave: the first enemy waits StartWait after the previous wave, later
    /// ones wait Interval, and the wave ends after SoldierCount spawns.
    /// </summary>
    public class CommonOrder
    {
        public float StartWait;
        public float Interval;
        public int SoldierCount;
    }

    /// <summary>
    /// Spawn order for all ground enemies across all waves, consumed front to back through
    /// CurrCommonEnemyIdx; waves take consecutive slices sized by CommonOrders.
    /// </summary>
    private List<AutoGenerator.SoldierID> CommonEnemiesDatas = new List<AutoGenerator.SoldierID>();
    private List<CommonOrder> CommonOrders = new List<CommonOrder>();
    private List<SceneAirEnemyData> AirEnemyDatas = new List<SceneAirEnemyData>();
    /// <summary>
    /// Zero-based indexes of waves that hold a special group.
    /// </summary>
    private List<int> SpecialWave = new List<int>();
    /// <summary>
    /// Route for each position in the current wave, built at the wave's first spawn and cleared
    /// when it ends.
    /// </summary>
    private List<RouteWayPoint.RouteWayInfo> RouteWayInfos = new List<RouteWayPoint.RouteWayInfo>();

    public EnemySpawnAlgorithm()
    {

    }

    public void SetSceneInfo(AutoGenerator.SceneCfgData config)
    {
        string commonEnemy = config.CommonEnemy;

        CommonEnemiesDatas.Clear();
        // With no ground enemy text the method returns here, before orders, special groups and air
        // waves are read.
        if (string.IsNullOrEmpty(commonEnemy))
        {
            return;
        }
        // Entries look like (Name,Count) separated by semicolons; Name must match a SoldierID
        // member or Enum.Parse throws, and a non-numeric count makes Convert throw.
        string[] commonEnemyTeam = commonEnemy.Split(';');

        foreach (string single in commonEnemyTeam)
        {
            string tempReady = single.TrimStart(Convert.ToChar("(")).TrimEnd(Convert.ToChar(")"));
            string[] infos = tempReady.Split(',');
            
            int count = Convert.ToInt32(infos[1]);
            AutoGenerator.SoldierID soldierType = (AutoGenerator.SoldierID)Enum.Parse(typeof(AutoGenerator.SoldierID), infos[0]);
            
            //add to a list
            for(int i = 0; i < count; ++ i)
            {
                CommonEnemiesDatas.Add(soldierType);
            }
        }
        
        // The shuffle happens before the leaders and special groups are inserted, so only the
        // plain pool is randomized and those inserts keep their given positions.
        RandomSortCommonEnemy();

        // The first five spawns are First5Enemy, placed at the front after the shuffle.
        CommonEnemiesDatas.InsertRange(0, new AutoGenerator.SoldierID[]{config.First5Enemy, config.First5Enemy, config.First5Enemy, config.First5Enemy, config.First5Enemy});

        CommonOrders.Clear();
        string order = config.CommonEnemyOrder;
        string[] commonEnemyrders = order.Split(';');
        // Each (StartWait,Interval,SoldierCount) entry becomes one ground wave, in order, so the
        // number of entries is the wave count.
        foreach (string single in commonEnemyrders)
        {
            string tempReady = single.TrimStart(Convert.ToChar("(")).TrimEnd(Convert.ToChar(")"));
            string[] infos = tempReady.Split(',');
            
            CommonOrder commonOrder = new CommonOrder();
            commonOrder.StartWait = Convert.ToSingle(infos[0]);
            commonOrder.Interval = Convert.ToSingle(infos[1]);
            commonOrder.SoldierCount = Convert.ToInt32(infos[2]);
            CommonOrders.Add(commonOrder);
        }

        if (!string.IsNullOrEmpty(config.SpecialEnemy))
        {
            string specialEnemy = config.SpecialEnemy;
            string[] specialList = specialEnemy.Split(';');
            foreach (string single in specialList)
            {
                string tempReady = single.TrimStart(Convert.ToChar("(")).TrimEnd(Convert.ToChar(")"));
                string[] infos = tempReady.Split(',');

                // Entry layout is wave, insert position, then Type,Count pairs. For
                // (3,20,TypeA,2,TypeB,1) teamCount is (6-2)/2 = 2, wave index 2 is marked special,
                // and three shuffled enemies go in at list index 19.
                int teamCount = (infos.Length - 2) / 2;
                int wave = Convert.ToInt32(infos[0]);
                AutoGenerator.SoldierID type;
                int count;
                int insertIndex = Convert.ToInt32(infos[1]);
                SpecialWave.Add(wave - 1);

                List<AutoGenerator.SoldierID> special = new List<AutoGenerator.SoldierID>();
                for (int i = 0; i < teamCount; ++i)
                {
                    type = (AutoGenerator.SoldierID)Enum.Parse(typeof(AutoGenerator.SoldierID), infos[i * 2 + 2]);
                    count = Convert.ToInt32(infos[i * 2 + 3]);
                    for (int j = 0; j < count; ++ j)
                    {
                        special.Add(type);
                    }
                }
                RandomSortList(special);
                // The insert position is one-based and applies to the list as it stands after
                // earlier inserts, including the five leaders.
                CommonEnemiesDatas.InsertRange(insertIndex - 1, special);

            }
        }

        string airForceEnemy = config.AirEnemy;
        if (!string.IsNullOrEmpty(airForceEnemy))
        {
            string[] airEnemytype = airForceEnemy.Split(';');
            foreach (string single in airEnemytype)
            {
                string tempReady = single.TrimStart(Convert.ToChar("(")).TrimEnd(Convert.ToChar(")"));
                string[] infos = tempReady.Split(',');

                // Air entry layout is (Type,Count,Interval,BeginTime).
                AutoGenerator.AirForceType airEnemyType = (AutoGenerator.AirForceType)Enum.Parse(typeof(AutoGenerator.AirForceType), infos[0]);
                int count = Convert.ToInt32(infos[1]);
                float interval = Convert.ToSingle(infos[2]);
                float beginTime = Convert.ToSingle(infos[3]);

                AirEnemyDatas.Add(new SceneAirEnemyData()
                {
                    EnemyType = airEnemyType,
                    SpawnCount = count,
                    SpawnInterval = interval,
                    BeginSpawnTime=beginTime,
                });
            }
        }
    }

    private void RandomSortCommonEnemy()
    {
        RandomSortList(CommonEnemiesDatas);
    }

    /// <summary>
    /// This is a Fisher-Yates shuffle from the end. Each step picks from the slots not yet fixed,
    /// [0, count-i), and swaps that item into the last unfixed slot.
    /// </summary>
    private static void RandomSortList<T>(List<T> list)
    {
        int count = list.Count;

        if (count <= 1)
        {
            return;
        }

        for (int i = 0; i < count; i++)
        {
            // On the last step the range is [0,1), so the first item swaps with itself.
            int random = UnityEngine.Random.Range(0, count - i);
            T last = list[count - 1 - i];
            list[count - i - 1] = list[random];
            list[random] = last;
        }
    }

    public bool IsSpecialWave(int wave)
    {
        return SpecialWave.Contains(wave);
    }


    /// <summary>
    /// Delay before the next ground spawn: StartWait for a wave's first enemy, Interval for the
    /// rest. It reads CommonOrders[CurrCommonWave], so it holds only while that wave exists.
    /// </summary>
    private float CommonInterval { get { return CurrCommonNum == 0 ? CommonOrders[CurrCommonWave].StartWait : CommonOrders[CurrCommonWave].Interval; } }

    private float CommonLastTimer = 0;
    private int CurrCommonWave = 0;
    private int CurrCommonNum = 0;
    private int CurrCommonEnemyIdx = 0;

    private float AirTotalTimer = 0;
    private float LastAirTimer = 0;
    private int CurrAirWaveIdx = 0;
    private int CurrAirIdx = 0;

    /// <summary>
    /// Sets the base that air waves' BeginSpawnTime values are measured from.
    /// </summary>
    public void SetStartTimer(float timer)
    {
        AirTotalTimer = timer;
    }

    private AutoGenerator.CommonEnemyData temp;
    protected bool CheckBuffGen = false;
    /// <summary>
    /// Called each frame with dt. Outputs keep their defaults, with null common and route, unless a
    /// spawn is due; wave and index are read before the cursors move, so they give the spawned
    /// enemy's zero-based wave and its position in that wave.
    /// </summary>
    public void GenerateCommonEnemy(out int wave, out int index, out bool isWaveLast, out AutoGenerator.CommonEnemyData common, out RouteWayPoint.RouteWayInfo routeInfo, float dt)
    {
        common = null;
        wave = CurrCommonWave;
        index = CurrCommonNum;
        isWaveLast = false;
        routeInfo = null;
        if (CurrCommonEnemyIdx < CommonEnemiesDatas.Count)
        {
            CommonLastTimer += dt;
            // The accumulated delta must strictly exceed the wait; on a spawn it resets to zero,
            // so any overshoot is dropped rather than carried over.
            if (CommonLastTimer > CommonInterval)
            {
                if (CheckBuffGen)
                {
                    // CurrCommonWave was already advanced when the flag was set, so the buff check
                    // runs at the first spawn of waves 2, 4 and so on, and never at wave 1.
                    if(CurrCommonWave % 2 != 1)
                        EnemyController.Instance.CheckBuffGen();
                    CheckBuffGen = false;
                }
                
                CommonLastTimer = 0;

                if (CurrCommonNum == 0)
                {
                    // Routes are built once per wave, at its first spawn, with one entry per
                    // soldier slot.
                    ReallocRouteWayInfos(CurrCommonWave);
                }

                // Ground enemy records are looked up by the SoldierID's integer value.
                common = DatabaseExporter.DataBaseManager.Instance.CommonEnemyDataRecords[(int)CommonEnemiesDatas[CurrCommonEnemyIdx++]];
                routeInfo = RouteWayInfos[CurrCommonNum];
                CurrCommonNum ++;

                // After the increment, CurrCommonNum == 1 marks a wave's first spawn; in chapter 1
                // level 1 this triggers guidance on zero-based waves 0, 1, 2 and 4.
                if (SceneLoader.Instance.CurrentChaper == 1 && SceneLoader.Instance.CurrentLevel == 1)
                {
                    if (CurrCommonWave == 0 && CurrCommonNum == 1)
                    {
                        UIBattleManager.Instance.StartCoroutine("fireTutorialHandler");
                    }
                    else if (Player.Instance.needExperienceSWeapon() && CurrCommonWave == 1 && CurrCommonNum == 1)
                    {
                        ViewTrailerManager.Instance.showTrailerForChapter("似乎火力有点弱呢，我这里的三把S级武器" +
                        "先借你体验一下吧^_^", true, true, false, showTrialsGift, true);
                    }
                    else if (CurrCommonWave == 2 && CurrCommonNum == 1)
                    {
                        NewbieTutorialManager.Instance.checkTutorial(AutoGenerator.NodeTriggerCondition.TwoLevelTwoWave);
                    }
                    else if (CurrCommonWave == 4 && CurrCommonNum == 1)
                    {
                        UIBattleManager.Instance.StartCoroutine("aoeTutorialHandler");
                    }
                }

                // On the wave's last soldier, the route system is notified, per-wave state is
                // reset and the buff check is flagged for the next spawn.
                if (CurrCommonNum >= CommonOrders[CurrCommonWave].SoldierCount)
                {
                    RouteWayPoint.Instance.OnAllWaveEnemySpawnFinish(CurrCommonWave);
                    CurrCommonNum = 0;
                    RouteWayInfos.Clear();
                    CurrCommonWave ++;
                    CheckBuffGen = true;
                    isWaveLast = true;
                }

            }
        }

        
    }

    /// <summary>
    /// Pauses the game while the trial gift dialog is shown; trialsSWeapon is passed as both
    /// callbacks, so either path resumes time and equips the trial weapons.
    /// </summary>
    private void showTrialsGift()
    {
        GameTimer.Instance.OnPause();
        Player.Instance.needShowTrailDialog = true;
        ViewGift.Instance.show(GiftType.SWeaponTrials, trialsSWeapon, trialsSWeapon, false);
    }
    
    private void trialsSWeapon()
    {
        GameTimer.Instance.OnResume();
        WeaponController.Instance.SetTrialWeapons();
    }

    private void ReallocRouteWayInfos(int wave)
    {
        for (int i = 0; i < CommonOrders[CurrCommonWave].SoldierCount; ++i)
        {
            // Special waves are flagged to GetWayInfo so their routes can differ.
            RouteWayPoint.RouteWayInfo info =  RouteWayPoint.Instance.GetWayInfo(i, wave, IsSpecialWave(wave));
            RouteWayInfos.Add(info);
        }
    }

    /// <summary>
    /// The timer is absolute. A spawn needs the time since SetStartTimer to pass the wave's
    /// BeginSpawnTime and the time since the last air spawn to pass SpawnInterval. With a start of
    /// 10, BeginSpawnTime 5 and interval 2, spawns begin just after 15 and then come about every 2
    /// units.
    /// </summary>
    public void GenerateAirEnemy(out AutoGenerator.AirEnemyData air, out int totalCount, out int currIdx, float timer)
    {
        air = null;
        totalCount = 0;
        currIdx = 0;
        if (CurrAirWaveIdx < AirEnemyDatas.Count 
            && timer - AirTotalTimer> AirEnemyDatas[CurrAirWaveIdx].BeginSpawnTime 
            && timer - LastAirTimer > AirEnemyDatas[CurrAirWaveIdx].SpawnInterval)
        {
            LastAirTimer = timer;
            air = DatabaseExporter.DataBaseManager.Instance.AirEnemyDataRecords[(int)AirEnemyDatas[CurrAirWaveIdx].EnemyType];
            totalCount = AirEnemyDatas[CurrAirWaveIdx].SpawnCount;
            currIdx = CurrAirIdx;

            CurrAirIdx ++;
            if (CurrAirIdx >= AirEnemyDatas[CurrAirWaveIdx].SpawnCount)
            {
                CurrAirWaveIdx ++;
                CurrAirIdx = 0;
                // Reset to zero, the interval test compares against absolute time for the next
                // wave's first spawn, so BeginSpawnTime is usually what holds it back.
                LastAirTimer = 0;
            }
        }
    }

    public bool IsCommonEnemyAndAirEnemyGeneratFinished()
    {
        // True once every ground enemy and every air wave has been handed out; spawned enemies may
        // still be alive.
        return (CurrAirWaveIdx >= AirEnemyDatas.Count) && (CurrCommonEnemyIdx >= CommonEnemiesDatas.Count);
    }

    public int TotalCommonEnemy
    {
        get
        {
            return CommonEnemiesDatas.Count;
        }
    }

    public int UnspawnEnemyCount
    {
        get
        {
            return TotalCommonEnemy - CurrCommonEnemyIdx;
        }
    }

    public int TotalGroundEnemyWave
    {
        get
        {
            return CommonOrders.Count;
        }
    }
}
