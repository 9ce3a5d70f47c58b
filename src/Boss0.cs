/*
 * Drives one boss fight as a chain of timed steps. Init picks a scripted route when chapter and
 * level are both 1 (jumps, a slide, sustained fire, and a run-off once Hp is gone) and a
 * three-target route otherwise (run in, hop between high points, grow, throw two boxes, die). Each
 * step either passes its successor to WaitForNextFunc with a delay or sets a motion flag plus
 * nextFunc2, which Update calls once tmpTime passes wholeTime. tmpTime, wholeTime, start, end and
 * the speeds are shared, so each step sets them before raising its flag. BeHit drains Hp, advances
 * targetIndex and starts the next stage.
 */
using System.Collections;
using UnityEngine;

public class Boss0 : BossBase
{
    /// <summary>
    /// Four copies that Update switches on one by one, every CanYingDuration seconds, while the
    /// root grows after DongZhangXiWang; LeftBox hides them again.
    /// </summary>
    public GameObject CanYing1;
    public GameObject CanYing2;
    public GameObject CanYing3;
    public GameObject CanYing4;

    private float CanYingDuration; //残影出现的间隔时间
    private float deltaCanYing; //已经消逝了的时间
    private bool isCanYing; //是否在做残影
    public GameObject render;
    public GameObject Shoot0;
    public GameObject ZiDan;

    /// <summary>
    /// Only the three-target route sets these; JumpBase applies one to Shoot0's local rotation when
    /// the landing waypoint is "9", "10", "11" or "12", so the muzzle effect is aimed per high
    /// point.
    /// </summary>
    private Vector3 Shoot0Euler9; //射击角度的欧拉角
    private Vector3 Shoot0Euler10;
    private Vector3 Shoot0Euler11;
    private Vector3 Shoot0Euler12;

    /// <summary>
    /// Used only by the chapter 1, level 1 route: the root is placed at Initposition and OriginRot
    /// is built from InitEuler.
    /// </summary>
    private Vector3 Initposition;
    private Vector3 InitEuler;

    public GameObject Gun;
    public GameObject body;
    public GameObject gun1;
    public GameObject gun2;

    private bool xJudge;
    private bool zJudge;

    public Transform ObjLookAt;

    //Phase0
    private bool isPhase0;
    /// <summary>
    /// Rotation put back onto the root in WaitZhenPing0_1 after the second jump, undoing the LookAt
    /// turns that JumpBase made.
    /// </summary>
    private Quaternion OriginRot;
    private bool isLookAt;
    /// <summary>
    /// Copy of sBossData.JumpPath whose children, named "1" to "14", are looked up by name as
    /// waypoints for every jump, run and particle placement.
    /// </summary>
    private GameObject JumpPath;
    private bool isJump;
    private bool isCamMove;
    private Vector3 start;
    private Vector3 end;
    /// <summary>
    /// Per-second velocities: xSpeed and zSpeed are horizontal, vSpeed is vertical and changed each
    /// frame by vAcc; xAcc and zAcc are only used by the JianSu slow-down.
    /// </summary>
    private float xSpeed;
    private float zSpeed;
    private float vAcc;
    private float xAcc;
    private float zAcc;
    /// <summary>
    /// Duration of whichever timed motion or camera turn is running; each step overwrites it before
    /// starting its motion, and RunToBase reads it, so it must be set before that call.
    /// </summary>
    private float wholeTime;
    private float vSpeed; //v末 - v初
    /// <summary>
    /// Motion flags of the scripted route, checked by Update in the order isCamMove, isJump,
    /// isGunChu, isJianSu, isRunAway; only the first true one runs in a frame.
    /// </summary>
    private bool isGunChu;
    private bool isJianSu;
    private bool isRunAway; //开始跑
    private bool isRunRot;

    //Phase1
    private bool isRunTo;
    /// <summary>
    /// Counts jumps in the high-point stage: reset in BackToPose, 1 for the jump from 8 to 9, 2 and
    /// 3 for the hops after ShouCanHigh, 4 for JumpToGround. JumpBase uses 1 and 4 to pick a higher
    /// arc.
    /// </summary>
    private int timesJumpTo;
    /// <summary>
    /// Health left at the current high point, refilled in JumpTo to a third of the current target's
    /// tarHp; BeHit drains it together with Hp.
    /// </summary>
    private float Hp2;
    /// <summary>
    /// isHp2 sends BeHit down the high-point path; timesHp2 counts how often Hp2 ran out, and the
    /// third time ends the stage.
    /// </summary>
    private bool isHp2;
    private int timesHp2;
    /// <summary>
    /// Waypoint the boss stands on during the high-point stage, 9 to 12; minus 9 it indexes BossY,
    /// minus 8 it indexes HuiChen.
    /// </summary>
    private int whichHighPlace;
    public GameObject RightHand;
    /// <summary>
    /// Degrees per second applied around the up axis while isRot is set; the sign chooses the
    /// direction.
    /// </summary>
    private float RotSpeed;
    private bool isRot;
    private bool isScale;
    /// <summary>
    /// Added to each axis of localScale per second while isScale is set.
    /// </summary>
    private float scaleSpeed;
    private Vector3 BoxEuler;
    private GameObject XiangZi1;
    private GameObject XiangZi2;
    private GameObject XiangZi3;
    private GameObject XiangZi4;
    private GameObject XiangZi5;
    private GameObject HuiChen0;
    private float deltaXiangZi5; //箱子特效出现前已经消逝了的时间
    private bool isXiangZi5;
    private float deltaStepAudio; //脚步声出现的间隔时间
    private float tmpStepAudio; //已经消逝了的时间
    private bool isDie;
    private float tmpDie;

    /// <summary>
    /// Boxes found by name in UseLeftBox and UseRightBox, carried by RightHand, then released;
    /// BeHit destroys them with the explosion effect if they still exist.
    /// </summary>
    private GameObject left;
    private GameObject right;
    private int timesInHowlBase;
    /// <summary>
    /// Five dust effects placed at waypoints 8 to 12, so HuiChen[waypoint - 8] is the one under a
    /// given waypoint.
    /// </summary>
    private GameObject[] HuiChen = new GameObject[5];

    /// <summary>
    /// Heights the root's y is snapped to on landing at waypoints 9 to 12, indexed by
    /// whichHighPlace - 9, because the frame-stepped jump does not end exactly on end.y.
    /// </summary>
    private float[] BossY = { 7.3f, 7.37f, 7.32f, 10.4f };

    /// <summary>
    /// While dying, the wait before each step sound is 6.665 times the difference of two
    /// neighbours: idxDie 1 waits 6.665 × 0.17 ≈ 1.13 s, idxDie 2 waits 6.665 × 0.14 ≈ 0.93 s;
    /// idxDie runs 1 to 5, so five sounds play.
    /// </summary>
    private readonly float[] DieThreshold = { 0f, 0.17f, 0.31f, 0.36f, 0.56f, 0.64f };
    private int idxDie = 1;

    private float tmpFloat; //两点之间的距离
    /// <summary>
    /// Copies of the GunChu speeds, kept so JianSu starts slowing from the same velocity.
    /// </summary>
    private float tmpX;
    private float tmpZ;

    private float TimeTouchGround; //开枪那里还在地上的时间
    private float tmpTimeTouchGround; //同上 已经消逝了的时间
    private bool isEndTouchGround; //同上 是否开播音效

    /// <summary>
    /// which is the second index into the BossData tables tarHp, DropCoins, rate and hurt.
    /// </summary>
    private void Awake()
    {
        which = 0;
    }

    /// <summary>
    /// Loads shared prefabs, then sets up one of two routes; both end in WhenResume, so clip speeds
    /// are applied from Dic.
    /// </summary>
    protected override void Init()
    {
        Initposition = new Vector3(44f, 29.4f, 134.6f);
        InitEuler = new Vector3(1.732f, -172.8f, 2.63f);

        BoxEuler = new Vector3(0.24f, 90.1f, -1.43f);

        BossData.Instance.JumpPathPrefab = Resources.Load<GameObject>("Boss0/JumpPath");
        BossData.Instance.JumpPath = Instantiate(BossData.Instance.JumpPathPrefab) as GameObject;
        // Hides the markers "1" through "14" (i stops before 15) of the shared JumpPath so only
        // their positions matter.
        for (var i = 1; i < 15; i++)
        {
            BossData.Instance.JumpPath.transform.Find(i.ToString()).renderer.enabled = false;
        }

        CanYingDuration = 0.5f;

        isJump = false;
        isPhase0 = false;
        isGunChu = false;
        isJianSu = false;

        // Number of targets summed into wholeHp in the three-target route.
        targetNum = 3;

        isLookAt = false;

        isRunAway = false;

        isScale = false;

        // Clips whose speed a step can change at runtime; keeping the speed in Dic lets WhenResume
        // restore the current value instead of a constant.
        Dic.Add("Ch_Sb_0_JianQiang", 0.2f);
        Dic.Add("Ch_Sb_0_LiangXiang", 0.2f);

        anim = root.Find("Ch_Sb_0").animation;

        JumpPath = Instantiate(sBossData.JumpPath) as GameObject;

        // Chapter 1, level 1 runs the scripted route with a single target; any other level runs
        // the three-target route.
        if (SceneLoader.Instance.CurrentChaper == 1 && SceneLoader.Instance.CurrentLevel == 1)
        {
            UIBattleManager.Instance.SetBossHpInfo(3, 1);

            Dic["Ch_Sb_0_Jump"] = 0.2f;

            BossData.Instance.pXiangZi1 = Resources.Load<GameObject>("Boss0/Ch_Sb_0_XiangZi_1");
            BossData.Instance.pXiangZi2 = Resources.Load<GameObject>("Boss0/Ch_Sb_0_XiangZi_2");
            BossData.Instance.pXiangZi3 = Resources.Load<GameObject>("Boss0/Ch_Sb_0_XiangZi_3");
            BossData.Instance.pXiangZi4 = Resources.Load<GameObject>("Boss0/Ch_Sb_0_XiangZi_4");

            // 4 marks the scripted route: BeHit's non-Hp2 path sends Hp reaching zero at
            // targetIndex 4 to the run-off ending. Hp comes from tarHp index 3.
            targetIndex = 4;

            root.position = Initposition;
            OriginRot = Quaternion.Euler(InitEuler);

            Hp = BossData.tarHp[difficulty, which, targetIndex - 1];
            wholeHp = Hp;

            isPhase0 = true;

            // The camera turns from its current rotation to face ObjLookAt over wholeTime = 2 s in
            // Update's isCamMove branch, which then starts WaitJump.
            isCamMove = true;

            OriginQuat = camObj.rotation;
            lookHelper.transform.position = camObj.position;
            lookHelper.transform.rotation = camObj.rotation;
            lookHelper.transform.LookAt(ObjLookAt); //先看boss
            DestQuat = lookHelper.transform.rotation;
            tmpTime = 0f;
            wholeTime = 2f;
            isLookAt = false;
        }

        else
        {
            BossData.Instance.pXiangZi5 = Resources.Load<GameObject>("Boss0/Ch_Sb_0_XiangZi_5");
            BossData.Instance.pHuiChen0 = Resources.Load<GameObject>("Boss0/Ch_Sb_0_HuiChen");
            HuiChen0 = Instantiate(BossData.Instance.pHuiChen0) as GameObject;
            // One dust instance per waypoint 8 to 12, placed at the waypoint with the prefab's
            // rotation.
            for (var i = 8; i <= 12; i++)
            {
                HuiChen[i - 8] = Instantiate(BossData.Instance.pHuiChen0, JumpPath.transform.Find(i.ToString()).position,
                                             BossData.Instance.pHuiChen0.transform.rotation) as GameObject;
            }
            ZiDan.particleSystem.startLifetime = 1f;

            timesHp2 = 0;

            Dic["Ch_Sb_0_Jump"] = 0.3f;

            targetIndex = 1;

            Hp = BossData.tarHp[difficulty, which, 0];
            // The progress bar total is the sum of all three targets: with tarHp 100, 200 and 300,
            // wholeHp is 600 and BeHit reports tmpWholeHp / 600.
            wholeHp = 0f;

            for (var i = 0; i < targetNum; i++)
            {
                wholeHp += BossData.tarHp[difficulty, which, i];
            }

            tmpWholeHp = 0f;
            // Added here because ReSetTag reads TargetBase from body right after; gun1 and gun2
            // must already carry one.
            body.AddComponent<TargetBase>();

            // Starts at target 1 and begins LookToBoss, which leads to RunInScene.
            ReSetTag(1);
            LookToBoss();

            Shoot0Euler9 = new Vector3(-2.5f, -94f, -0.49f);
            Shoot0Euler10 = new Vector3(-2.18f, -92.9f, -5.5f);
            Shoot0Euler11 = new Vector3(-2.6f, -93.56f, -0.6f);
            Shoot0Euler12 = new Vector3(-2.6f, -92.1f, -6.2f);
        }
        WhenResume();
    }

    /// <summary>
    /// Started by name from Update once the opening camera turn ends; waits three frames before the
    /// first jump.
    /// </summary>
    private IEnumerator WaitJump()
    {
        yield return null;
        yield return null;
        yield return null;
        Jump0_1();
    }

    /// <summary>
    /// Retags the hit objects as "Target" plus id; toggling each TargetBase off and on runs any
    /// OnDisable/OnEnable handlers again with the new tag. BeHit repeats the toggle on body alone
    /// for targets 2 and 3.
    /// </summary>
    private void ReSetTag(int id)
    {
        body.tag = "Target" + id;
        gun1.tag = "Target" + id;
        gun2.tag = "Target" + id;

        body.GetComponent<TargetBase>().enabled = false;
        body.GetComponent<TargetBase>().enabled = true;

        gun1.GetComponent<TargetBase>().enabled = false;
        gun1.GetComponent<TargetBase>().enabled = true;

        gun2.GetComponent<TargetBase>().enabled = false;
        gun2.GetComponent<TargetBase>().enabled = true;
    }

    /// <summary>
    /// Restores playback speeds after WhenPause. Jump's speed depends on the route, and JianQiang
    /// and LiangXiang are read from Dic because ShortBreak and ShortBreak1 store 0 there, so
    /// resuming during such a freeze keeps them frozen.
    /// </summary>
    public override void WhenResume()
    {
        anim["Ch_Sb_0_Jump"].speed = Dic["Ch_Sb_0_Jump"];
        anim["Ch_Sb_0_GunChu"].speed = 0.5f;
        anim["Ch_Sb_0_FaXianWanJia"].speed = 0.2f;
        anim["Ch_Sb_0_JianQiang"].speed = Dic["Ch_Sb_0_JianQiang"];
        anim["Ch_Sb_0_MiaoZhun"].speed = 0.2f;
        anim["Ch_Sb_0_Shut"].speed = 0.5f;
        anim["Ch_Sb_0_ShouCan"].speed = 0.2f;
        anim["Ch_Sb_0_Run"].speed = 0.4f;
        anim["Ch_Sb_0_shoot"].speed = 0.5f;
        anim["Ch_Sb_0_ZhuaXiangZi"].speed = 0.2f;
        anim["Ch_Sb_0_ShouCan_2"].speed = 0.2f;
        anim["Ch_Sb_0_ShouShang"].speed = 0.2f;
        anim["Ch_Sb_0_RengXiangZi"].speed = 0.2f;
        anim["Ch_Sb_0_PaoDaoZuoBian"].speed = 0.3f;
        anim["Ch_Sb_0_ChongChu"].speed = 0.2f;
        anim["Ch_Sb_0_Die"].speed = 0.2f;
        anim["Ch_Sb_0_BaQiang"].speed = 0.2f;
        anim["Ch_Sb_0_BuFaChenZhong"].speed = 0.2f;
        anim["Ch_Sb_0_DongZhangXiWang"].speed = 0.2f;
        anim["Ch_Sb_0_LuanHouLuanJiao"].speed = 0.6f;
        anim["Ch_Sb_0_LiangXiang"].speed = Dic["Ch_Sb_0_LiangXiang"];
        anim["Ch_Sb_0_shoushang_2"].speed = 0.2f;


        CanYing1.animation["Ch_Sb_0_DongZhangXiWang"].speed = 0.2f;
        CanYing2.animation["Ch_Sb_0_DongZhangXiWang"].speed = 0.2f;
        CanYing3.animation["Ch_Sb_0_DongZhangXiWang"].speed = 0.2f;
        CanYing4.animation["Ch_Sb_0_DongZhangXiWang"].speed = 0.2f;
        Camera.main.animation["Ani_ZhenPing"].speed = 1f;

        // Passes false for the same particle objects that WhenPause passes true for.
        Part(XiangZi1, false);
        Part(XiangZi2, false);
        Part(XiangZi3, false);
        Part(XiangZi4, false);
        Part(XiangZi5, false);
        Part(HuiChen0, false);
        for (var i = 0; i < 5; i++)
        {
            Part(HuiChen[i], false);
        }

        Part(BossData.Instance.XiangZiBaoZha, false);
    }

    /// <summary>
    /// Zeroes every clip speed, the copies' clip and the camera clip; Dic is left untouched so
    /// WhenResume brings back each clip's last speed.
    /// </summary>
    public override void WhenPause()
    {
        anim["Ch_Sb_0_Jump"].speed = 0f;
        anim["Ch_Sb_0_GunChu"].speed = 0f;
        anim["Ch_Sb_0_FaXianWanJia"].speed = 0f;
        anim["Ch_Sb_0_JianQiang"].speed = 0f;
        anim["Ch_Sb_0_MiaoZhun"].speed = 0f;
        anim["Ch_Sb_0_Shut"].speed = 0f;
        anim["Ch_Sb_0_ShouCan"].speed = 0f;
        anim["Ch_Sb_0_Run"].speed = 0f;
        anim["Ch_Sb_0_shoot"].speed = 0f;
        anim["Ch_Sb_0_ZhuaXiangZi"].speed = 0f;
        anim["Ch_Sb_0_ShouCan_2"].speed = 0f;
        anim["Ch_Sb_0_ShouShang"].speed = 0f;
        anim["Ch_Sb_0_RengXiangZi"].speed = 0f;
        anim["Ch_Sb_0_PaoDaoZuoBian"].speed = 0f;
        anim["Ch_Sb_0_ChongChu"].speed = 0f;
        anim["Ch_Sb_0_Die"].speed = 0f;
        anim["Ch_Sb_0_BaQiang"].speed = 0f;
        anim["Ch_Sb_0_BuFaChenZhong"].speed = 0f;
        anim["Ch_Sb_0_DongZhangXiWang"].speed = 0f;
        anim["Ch_Sb_0_LuanHouLuanJiao"].speed = 0f;
        anim["Ch_Sb_0_LiangXiang"].speed = 0f;
        anim["Ch_Sb_0_shoushang_2"].speed = 0f;


        CanYing1.animation["Ch_Sb_0_DongZhangXiWang"].speed = 0f;
        CanYing2.animation["Ch_Sb_0_DongZhangXiWang"].speed = 0f;
        CanYing3.animation["Ch_Sb_0_DongZhangXiWang"].speed = 0f;
        CanYing4.animation["Ch_Sb_0_DongZhangXiWang"].speed = 0f;
        Camera.main.animation["Ani_ZhenPing"].speed = 0f;

        Part(XiangZi1, true);
        Part(XiangZi2, true);
        Part(XiangZi3, true);
        Part(XiangZi4, true);
        Part(XiangZi5, true);
        Part(HuiChen0, true);
        for (var i = 0; i < 5; i++)
        {
            Part(HuiChen[i], true);
        }

        Part(BossData.Instance.XiangZiBaoZha, true);
    }

    /// <summary>
    /// Starts a timed jump from waypoint StartS to EndS. Horizontal speed is constant; vertical
    /// speed starts at vSpeed and changes by vAcc, chosen from y = vSpeed·T + ½·vAcc·T² so the
    /// height change after T equals end.y − start.y. Example: flat ground, |dx| + |dz| = 14, T ≈ 1,
    /// vSpeed = 10 gives vAcc = −20 and a peak of 2.5 at half time. Update integrates per frame, so
    /// landing steps snap y afterwards.
    /// </summary>
    private void JumpBase(string StartS, string EndS)
    {
        AudioManager.Instance.PlayClip("boss1_02", AudioManager.AudioType.sfx, false, 1f);

        if (EndS == "9")
        {
            Shoot0.transform.localRotation = Quaternion.Euler(Shoot0Euler9);
        }
        else if (EndS == "10")
        {
            Shoot0.transform.localRotation = Quaternion.Euler(Shoot0Euler10);
        }
        else if (EndS == "11")
        {
            Shoot0.transform.localRotation = Quaternion.Euler(Shoot0Euler11);
        }
        else if (EndS == "12")
        {
            Shoot0.transform.localRotation = Quaternion.Euler(Shoot0Euler12);
        }

        start = JumpPath.transform.Find(StartS).position;
        end = JumpPath.transform.Find(EndS).position;

        // Level 0 jumps last 1.5 s, others about 1 s.
        wholeTime = SceneLoader.Instance.CurrentLevel == 0 ? 1.5f : 1.0000001f;
        // Horizontal Manhattan distance; the launch speed scales with it, so longer jumps rise
        // higher.
        tmpFloat = Mathf.Abs(end.z - start.z) + Mathf.Abs(end.x - start.x);
        vSpeed =
            Random.Range(0.5f * tmpFloat, 0.8f * tmpFloat); //这个值越小，跳的越低，越不容易打到 //约为两点距离的0.5~0.8倍 
        // High arc for the first jump of the high-point stage (8 to 9) and for JumpToGround
        // (timesJumpTo 4) unless it starts from waypoint 12.
        if ((isHp2 && timesJumpTo == 1) || (timesJumpTo == 4 && whichHighPlace != 12))
        {
            vSpeed = Random.Range(1.3f * tmpFloat, 2f * tmpFloat);
        }

        // Snap to the start point so leftover error from the previous motion does not carry into
        // this jump.
        root.position = start;
        xSpeed = (end.x - start.x)/wholeTime;
        zSpeed = (end.z - start.z)/wholeTime;
        vAcc = 2f*(end.y - start.y - vSpeed*wholeTime)/(wholeTime*wholeTime);

        tmpTime = 0f;
        isJump = true;
        root.LookAt(new Vector3(end.x, root.position.y, end.z)); //只需要朝向x坐标和z坐标的朝向（忽略y轴）
        anim.CrossFade("Ch_Sb_0_Jump");
    }

    /// <summary>
    /// Starts a straight ground run from StartS to EndS at constant horizontal speed; the caller
    /// must set wholeTime first, and the root is not snapped to start.
    /// </summary>
    private void RunToBase(string StartS, string EndS)
    {
        start = JumpPath.transform.Find(StartS).position;
        end = JumpPath.transform.Find(EndS).position;

        isRunTo = true;
        tmpTime = 0f;
        xSpeed = (end.x - start.x)/wholeTime;
        zSpeed = (end.z - start.z)/wholeTime;
        root.LookAt(new Vector3(end.x, root.position.y, end.z));
    }

    /// <summary>
    /// First jump of the scripted route, 1 to 2; on landing, Update's phase0 jump branch plays the
    /// Zhenping effect, stops the jump clip and calls WaitJump0_2.
    /// </summary>
    private void Jump0_1()
    {
        XiangZi1 = Instantiate(BossData.Instance.pXiangZi1) as GameObject;
        XiangZi1.particleSystem.Play(true);
        JumpBase("1", "2");
        nextFunc2 = WaitJump0_2;
    }

    private void WaitJump0_2()
    {
        // Fixed landing height after the frame-stepped jump.
        root.position = new Vector3(root.position.x, 7, root.position.z);
        AudioManager.Instance.PlayClip("boss1_01_A", AudioManager.AudioType.sfx, false, 1f);

        XiangZi2 = Instantiate(BossData.Instance.pXiangZi2) as GameObject;
        XiangZi2.particleSystem.Play(true);
        WaitForNextFunc(1f, Jump0_2);
    }

    private void Jump0_2()
    {
        JumpBase("2", "3");
        nextFunc2 = WaitZhenPing0_1;
    }

    private void WaitZhenPing0_1()
    {
        AudioManager.Instance.PlayClip("boss1_01_A", AudioManager.AudioType.sfx, false, 1f);

        XiangZi3 = Instantiate(BossData.Instance.pXiangZi3) as GameObject;
        XiangZi3.particleSystem.Play(true);

        // Ground height after the second jump, then OriginRot restores the facing the boss had at
        // the start.
        root.position = new Vector3(root.position.x, 1, root.position.z);
        root.rotation = OriginRot;
        WaitForNextFunc(1.5f, ZhenPing0_1);
    }

    private void ZhenPing0_1()
    {
        Zhenping.Instance.PlayBiggerEffect();
        AudioManager.Instance.PlayClip("boss1_01_A", AudioManager.AudioType.sfx, false, 1f);
        WaitForNextFunc(1.5f, GunChu);
    }

    /// <summary>
    /// Moves the root from waypoint 3 toward 4 at constant speed for 0.666 s; the speeds go to
    /// tmpX/tmpZ for JianSu, and one step sound plays 0.4 s in.
    /// </summary>
    private void GunChu()
    {
        AudioManager.Instance.PlayClip("boss1_02", AudioManager.AudioType.sfx, false, 1f);
        Zhenping.Instance.PlayBiggerEffect();

        wholeTime = 0.666f; //开枪那里的移动的大致时间
        start = JumpPath.transform.Find("3").position;
        end = JumpPath.transform.Find("4").position;

        xSpeed = (end.x - start.x)/wholeTime;
        zSpeed = (end.z - start.z)/wholeTime;

        tmpX = xSpeed;
        tmpZ = zSpeed;

        tmpTime = 0f;

        isGunChu = true;

        tmpTimeTouchGround = 0f;
        isEndTouchGround = false;
        TimeTouchGround = 0.4f; //只有开枪那里这么设置

        anim.CrossFade("Ch_Sb_0_GunChu");
        XiangZi4 = Instantiate(BossData.Instance.pXiangZi4) as GameObject;
        XiangZi4.particleSystem.Play(true);
    }

    /// <summary>
    /// Slows uniformly from the GunChu speed to zero over the 4-to-5 distance, using a = −v² / (2d)
    /// and T = −v / a. Example: v = 6, d = 3 gives a = −6 and T = 1 s. wholeTime follows the x
    /// axis; z gets its own deceleration from its own distance.
    /// </summary>
    private void JianSu()
    {
        start = JumpPath.transform.Find("4").position;
        end = JumpPath.transform.Find("5").position;

        xSpeed = tmpX;
        zSpeed = tmpZ;

        xAcc = -(xSpeed*xSpeed)/(2*(end.x - start.x));
        zAcc = -(zSpeed*zSpeed)/(2*(end.z - start.z));

        wholeTime = -xSpeed/xAcc;

        tmpTime = 0f;
        isJianSu = true;
    }

    /// <summary>
    /// The scripted chain continues with fixed waits: 7.6 s to AudioHou, then 1.9 s to JianQiang.
    /// </summary>
    private void FaXianWanJia()
    {
        anim.CrossFade("Ch_Sb_0_FaXianWanJia");
        WaitForNextFunc(7.6f, AudioHou);
    }

    private void AudioHou()
    {
        AudioManager.Instance.PlayClip("boss1_03", AudioManager.AudioType.sfx, false, 1f);
        WaitForNextFunc(1.9f, JianQiang);
    }

    /// <summary>
    /// Removes the four scripted-route particle instances and starts a 2 s hint before the freeze.
    /// </summary>
    private void JianQiang()
    {
        Destroy(XiangZi1);
        Destroy(XiangZi2);
        Destroy(XiangZi3);
        Destroy(XiangZi4);

        isLookAt = false;
        anim.CrossFade("Ch_Sb_0_JianQiang");
        hintTime = 2f;
        InitHint();
        WaitForNextFunc(2f, ShortBreak);
    }

    /// <summary>
    /// Freezes JianQiang; storing 0 in Dic keeps it frozen if the game is paused and resumed during
    /// the pauseTime wait.
    /// </summary>
    private void ShortBreak()
    {
        Dic["Ch_Sb_0_JianQiang"] = 0f;
        anim["Ch_Sb_0_JianQiang"].speed = 0f;

        WaitForNextFunc(pauseTime, MiaoZhun);
    }

    /// <summary>
    /// Opens the boss to hits and restores JianQiang's speed before aiming.
    /// </summary>
    private void MiaoZhun()
    {
        UiAim.enabled = true;
        CantHit = false;

        BossData.Instance.CantTouch = false;
        BossData.Instance.weak.SetActive(false);

        Dic["Ch_Sb_0_JianQiang"] = 0.2f;
        anim["Ch_Sb_0_JianQiang"].speed = 0.2f;

        anim.CrossFade("Ch_Sb_0_MiaoZhun");
        WaitForNextFunc(1.3349999f, Shoot);
    }

    /// <summary>
    /// Passes itself back to WaitForNextFunc, so it repeats every 0.534 s; each call deals a flat 1
    /// damage with no hit roll, unlike HighFire.
    /// </summary>
    private void Shoot()
    {
        AudioManager.Instance.PlayClip("boss1_04", AudioManager.AudioType.sfx, false, 1f);

        anim.Stop("Ch_Sb_0_Shut");
        anim.Play("Ch_Sb_0_Shut");
        Shoot0.particleSystem.Play();
        WaitForNextFunc(0.534f, Shoot);
        Player.Instance.OnDemage(1f);
    }

    /// <summary>
    /// Ending of the scripted route: Update's isRunAway branch moves the root and turns it at
    /// −70°/s until RunAway clears isRunRot 1 s later (about 70°), then DesIt ends the battle 0.4 s
    /// after that.
    /// </summary>
    private void RunRot()
    {
        anim.CrossFade("Ch_Sb_0_Run");
        deltaStepAudio = 0.41625f;
        tmpStepAudio = 0f;

        isRunAway = true;
        isRunRot = true;
        WaitForNextFunc(1f, RunAway);
    }

    private void RunAway()
    {
        isRunRot = false;
        WaitForNextFunc(0.4f, DesIt);
    }

    /// <summary>
    /// The win reward is looked up by difficulty and which.
    /// </summary>
    private void DesIt()
    {
        EnemyController.Instance.WinBattle(BossData.DropCoins[difficulty, which]);
    }

    /// <summary>
    /// Places the root at waypoint 7 and turns the camera toward ObjLookAt over hintTime = 1 s in
    /// Update's isHint branch; isWeak false means no weak marker appears when the turn ends.
    /// </summary>
    private void LookToBoss()
    {
        root.position = JumpPath.transform.Find("7").transform.position;
        isHint = true;
        OriginQuat = camObj.transform.rotation;
        lookHelper.transform.position = camObj.position;
        lookHelper.transform.rotation = camObj.rotation;
        lookHelper.transform.LookAt(ObjLookAt); //先看boss
        DestQuat = lookHelper.transform.rotation;
        tmpTime = 0f;
        hintTime = 1f;
        isHp2 = false;
        isLookAt = true;
        isRot = false;
        isWeak = false;
        WaitForNextFunc(1.5f, RunInScene);
    }

    /// <summary>
    /// Runs from 7 to 8 over 4 s; isXiangZi5 makes Update spawn the XiangZi5 effect 1 s into the
    /// run, and Pose follows on arrival.
    /// </summary>
    private void RunInScene()
    {
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.Instance.PlayClip("boss1_01_A", AudioManager.AudioType.sfx, false, 1f);
        }
        else
        {
            AudioManager.Instance.PlayClip("boss1_01_B", AudioManager.AudioType.sfx, false, 1f);
        }

        isXiangZi5 = true;
        deltaXiangZi5 = 0f;

        anim.CrossFade("Ch_Sb_0_ChongChu");
        deltaStepAudio = 0.5714286f; //两个脚步声的时间间隔约为0.5714286秒
        tmpStepAudio = 0f;


        wholeTime = 4f;
        RunToBase("7", "8");
        nextFunc2 = Pose;
    }

    /// <summary>
    /// Faces the camera on the horizontal plane and starts a hint lasting as long as the wait
    /// passed to WaitForNextFunc.
    /// </summary>
    private void Pose()
    {
        root.LookAt(new Vector3(camObj.position.x, root.position.y, camObj.position.z));
        anim.CrossFade("Ch_Sb_0_LiangXiang");

        hintTime = 2.5655f;

        isLookAt = false;
        InitHint();

        AudioManager.Instance.PlayClip("boss1_03", AudioManager.AudioType.sfx, false, 1f);
        WaitForNextFunc(hintTime, ShortBreak1);
    }

    /// <summary>
    /// Pauses the sound and freezes LiangXiang for pauseTime; the 0 in Dic keeps it frozen across a
    /// pause and resume.
    /// </summary>
    private void ShortBreak1()
    {
        AudioManager.Instance.PauseOneClip("boss1_03");

        Destroy(XiangZi5);

        Dic["Ch_Sb_0_LiangXiang"] = 0f;
        anim["Ch_Sb_0_LiangXiang"].speed = 0f;
        WaitForNextFunc(pauseTime, BackToPose);
    }

    /// <summary>
    /// Enters the high-point stage: isHp2 routes BeHit to the Hp2 path and Hp is refilled to target
    /// 1's tarHp. CantHit stays true until HighAim lands the first jump.
    /// </summary>
    private void BackToPose()
    {
        AudioManager.Instance.ResumeOneClip("boss1_03");

        UiAim.enabled = true;

        BossData.Instance.weak.SetActive(false);

        Dic["Ch_Sb_0_LiangXiang"] = 0.2f;
        anim["Ch_Sb_0_LiangXiang"].speed = 0.2f;
        WaitForNextFunc(1.0995001f, JumpTo);
        timesJumpTo = 0;

        isHp2 = true;
        Hp = BossData.tarHp[difficulty, which, targetIndex - 1];

        BossData.Instance.CantTouch = false;
        CantHit = true;
    }

    /// <summary>
    /// Hp2 is a third of the target's health, refilled on every jump while Hp only drops: with
    /// tarHp 90, each high point takes 30 damage, and three depletions leave Hp near 0.
    /// </summary>
    private void JumpTo()
    {
        Hp2 = BossData.tarHp[difficulty, which, targetIndex - 1]/3f;
        timesJumpTo++;
        if (timesJumpTo == 1)
        {
            JumpBase("8", "9");
            whichHighPlace = 9;
            nextFunc2 = HighAim;
        }
        else
        {
            // After the first jump, picks a random high point 9 to 12 (integer Random.Range
            // excludes 4) that differs from the current one.
            int newWhich;
            do
            {
                newWhich = 9 + Random.Range(0, 4);
            } while (newWhich == whichHighPlace);
            JumpBase(whichHighPlace.ToString(), newWhich.ToString());
            whichHighPlace = newWhich;
            nextFunc2 = HighAim;
        }
        anim.CrossFade("Ch_Sb_0_Jump");
    }

    /// <summary>
    /// Landing at a high point: dust under it, y snapped from BossY, hits allowed again, and the
    /// root faces the camera then turns 40° about up before HighFire starts 0.835 s later.
    /// </summary>
    private void HighAim()
    {
        HuiChen[whichHighPlace - 8].particleSystem.Play(true);
        AudioManager.Instance.PlayClip("boss1_01_A", AudioManager.AudioType.sfx, false, 1f);

        root.position = new Vector3(root.position.x, BossY[whichHighPlace - 9], root.position.z);
        Zhenping.Instance.PlayBiggerEffect();
        CantHit = false;
        root.LookAt(new Vector3(camObj.position.x, root.position.y, camObj.position.z));
        root.transform.Rotate(Vector3.up*40);
        anim.CrossFade("Ch_Sb_0_BaQiang");
        WaitForNextFunc(835/1000f, HighFire);
    }

    /// <summary>
    /// Fires every 0.534 s while Hp2 is above 0; once BeHit drains Hp2, the next call does nothing
    /// and the loop ends. Each shot hits with probability rate and deals hurt for the current
    /// target.
    /// </summary>
    private void HighFire()
    {
        if (Hp2 > 0f)
        {
            AudioManager.Instance.PlayClip("boss1_04", AudioManager.AudioType.sfx, false, 1f);

            anim.Stop("Ch_Sb_0_shoot");
            anim.Play("Ch_Sb_0_shoot");
            Shoot0.particleSystem.Play();
            WaitForNextFunc(0.534f, HighFire);
            if (Random.Range(0f, 1f) < BossData.rate[difficulty, which, targetIndex - 1])
            {
                Player.Instance.OnDemage(BossData.hurt[difficulty, which, targetIndex - 1]);
            }
        }
    }

    /// <summary>
    /// Reaction after Hp2 runs out the first or second time; blocks hits, then jumps on to a new
    /// high point.
    /// </summary>
    private void ShouCanHigh()
    {
        AudioManager.Instance.PlayClip("boss1_09", AudioManager.AudioType.sfx, false, 1f);

        CantHit = true;
        anim.CrossFade("Ch_Sb_0_shoushang_2");
        WaitForNextFunc(1.3349999f, JumpTo);
    }

    /// <summary>
    /// Reaction after the third Hp2 depletion; JumpToGround runs 3.335 s later, by which time BeHit
    /// has already raised targetIndex to 2.
    /// </summary>
    private void ShouCanFinal()
    {
        AudioManager.Instance.PlayClip("boss1_09", AudioManager.AudioType.sfx, false, 1f);

        CantHit = true;
        anim.CrossFade("Ch_Sb_0_ShouCan_2");
        WaitForNextFunc(3.335f, JumpToGround);
    }

    /// <summary>
    /// Removes Gun, jumps back to waypoint 8 (timesJumpTo becomes 4, which selects the high arc)
    /// and fills Hp for target 2.
    /// </summary>
    private void JumpToGround()
    {
        Destroy(Gun);
        anim.CrossFade("Ch_Sb_0_Jump");


        timesJumpTo++;
        JumpBase(whichHighPlace.ToString(), "8");
        Hp = BossData.tarHp[difficulty, which, targetIndex - 1];
        nextFunc2 = DongZhangXiWang;
    }

    /// <summary>
    /// Lands at ground height and starts growing: scaleSpeed = 0.5 / 3.165, so localScale rises by
    /// 0.5 over 3.165 s, e.g. from 1 to about 1.5, while Update also shows the four copies. LeftBox
    /// follows when the growth ends.
    /// </summary>
    private void DongZhangXiWang()
    {
        root.position = new Vector3(root.position.x, 1, root.position.z);

        HuiChen[0].particleSystem.Play(true);

        Zhenping.Instance.PlayBiggerEffect();
        root.LookAt(new Vector3(camObj.position.x, root.position.y, camObj.position.z));
        anim.CrossFade("Ch_Sb_0_DongZhangXiWang");

        isScale = true;
        isCanYing = true;

        AudioManager.Instance.PlayClip("boss1_01_A", AudioManager.AudioType.sfx, false, 1f);
        AudioManager.Instance.PlayClip("boss1_05", AudioManager.AudioType.sfx, false, 1f);

        tmpTime = 0f;
        deltaCanYing = 0f;
        wholeTime = 3.165f; //变大的时间
        scaleSpeed = 0.5f/wholeTime; //变大的速度

        nextFunc2 = LeftBox;
    }

    /// <summary>
    /// Hides the copies and runs from waypoint 8 to 13 in 1.3 s.
    /// </summary>
    private void LeftBox()
    {
        CanYing1.SetActive(false);
        CanYing2.SetActive(false);
        CanYing3.SetActive(false);
        CanYing4.SetActive(false);

        anim.CrossFade("Ch_Sb_0_PaoDaoZuoBian");
        deltaStepAudio = 0.445f;
        tmpStepAudio = 0f;
        wholeTime = 1.3f; //走到左箱子的时间
        RunToBase("8", "13");

        nextFunc2 = ReachLeftBox;
    }

    /// <summary>
    /// Arrival at the left box: a 1.165 s hint, then ShortBreak2 and UseLeftBox.
    /// </summary>
    private void ReachLeftBox()
    {
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.Instance.PlayClip("boss1_01_A", AudioManager.AudioType.sfx, false, 1f);
        }
        else
        {
            AudioManager.Instance.PlayClip("boss1_01_B", AudioManager.AudioType.sfx, false, 1f);
        }
        timesInHowlBase = 0;

        anim.CrossFade("Ch_Sb_0_ZhuaXiangZi");
        hintTime = 1.165f;
        InitHint();

        WaitForNextFunc(hintTime, ShortBreak2);
    }

    private void ShortBreak2()
    {
        AudioManager.Instance.PlayClip("boss1_01_B", AudioManager.AudioType.sfx, false, 1f);
        WaitForNextFunc(pauseTime, UseLeftBox);
    }

    /// <summary>
    /// Opens the boss to hits and puts the object named "le" in RightHand with its BoxFly disabled;
    /// the root then turns −140° over 2.0677 s before DetachPa1.
    /// </summary>
    private void UseLeftBox()
    {
        AudioManager.Instance.PlayClip("boss1_08", AudioManager.AudioType.sfx, false, 1f);

        UiAim.enabled = true;

        BossData.Instance.CantTouch = false;
        BossData.Instance.weak.SetActive(false);

        CantHit = false;

        anim.CrossFade("Ch_Sb_0_RengXiangZi");

        //把左箱子先父给右手
        left = GameObject.Find("le");
        left.transform.parent = RightHand.transform;
        left.tag = "Others";
        left.AddComponent<BoxFly>();
        left.GetComponent<BoxFly>().enabled = false;

        tmpTime = 0f;
        isRot = true;
        wholeTime = 2.0677001f; //并不是整个动作的时间，而是旋转的时间
        RotSpeed = -140/wholeTime;

        nextFunc2 = DetachPa1;
    }

    /// <summary>
    /// Runs only while Hp remains and the box still exists (Unity's == null is also true for a
    /// destroyed object); otherwise nothing is released. The box is unparented, BoxFly starts, and
    /// HowlBase begins 1.2673 s later.
    /// </summary>
    private void DetachPa1()
    {
        if (Hp > 0f)
        {
            if (left == null)
            {
                return;
            }

            left.transform.parent = null;
            left.GetComponent<BoxFly>().enabled = true;
            WaitForNextFunc(1.2673f, HowlBase);
        }
    }

    /// <summary>
    /// Repeats every 2.2216666 s while Hp remains, restarting the clip and its sound each time;
    /// once BeHit leaves Hp at or below 0, the next call stops the loop.
    /// </summary>
    public override void HowlBase()
    {
        if (Hp > 0f)
        {
            AudioManager.Instance.StopClip("boss1_03");
            AudioManager.Instance.PlayClip("boss1_03", AudioManager.AudioType.sfx, false, 1f);

            anim.Stop("Ch_Sb_0_LuanHouLuanJiao");
            anim.CrossFade("Ch_Sb_0_LuanHouLuanJiao");
            WaitForNextFunc(2.2216666f, HowlBase);
        }
    }

    /// <summary>
    /// Called from BeHit when target 2's Hp runs out; RightBox follows 1.335 s later.
    /// </summary>
    private void ShouShang()
    {
        AudioManager.Instance.StopClip("boss1_03");
        AudioManager.Instance.PlayClip("boss1_09", AudioManager.AudioType.sfx, false, 1f);

        CantHit = true;

        anim.CrossFade("Ch_Sb_0_ShouShang");
        WaitForNextFunc(1.3349999f, RightBox);
    }

    /// <summary>
    /// Refills Hp from tarHp for target 3, since BeHit raised targetIndex after calling ShouShang;
    /// then runs from 13 to 14 in 2.5 s.
    /// </summary>
    private void RightBox()
    {
        Hp = BossData.tarHp[difficulty, which, targetIndex - 1];

        anim.CrossFade("Ch_Sb_0_PaoDaoZuoBian");
        deltaStepAudio = 0.445f;
        tmpStepAudio = 0f;
        wholeTime = 2.5f; //走到右箱子的时间
        RunToBase("13", "14");
        nextFunc2 = ReachRightBox;
    }

    /// <summary>
    /// Arrival at the right box: hits allowed again and the rotation set to BoxEuler before the
    /// grab.
    /// </summary>
    private void ReachRightBox()
    {
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.Instance.PlayClip("boss1_01_A", AudioManager.AudioType.sfx, false, 1f);
        }
        else
        {
            AudioManager.Instance.PlayClip("boss1_01_B", AudioManager.AudioType.sfx, false, 1f);
        }

        CantHit = false;

        root.rotation = Quaternion.Euler(BoxEuler);

        anim.CrossFade("Ch_Sb_0_ZhuaXiangZi");
        hintTime = 1.165f;
        InitHint();
        timesInHowlBase = 0;

        WaitForNextFunc(hintTime, ShortBreak3);
    }

    private void ShortBreak3()
    {
        AudioManager.Instance.PlayClip("boss1_01_B", AudioManager.AudioType.sfx, false, 1f);
        WaitForNextFunc(pauseTime, UseRightBox);
    }

    /// <summary>
    /// Same as UseLeftBox with the object named "ri" and a +80° turn; CantHit was already cleared
    /// in ReachRightBox.
    /// </summary>
    private void UseRightBox()
    {
        AudioManager.Instance.PlayClip("boss1_08", AudioManager.AudioType.sfx, false, 1f);
        UiAim.enabled = true;

        BossData.Instance.CantTouch = false;
        BossData.Instance.weak.SetActive(false);
        right = GameObject.Find("ri");

        anim.CrossFade("Ch_Sb_0_RengXiangZi");

        //把右箱子先父给右手
        right.transform.parent = RightHand.transform;
        right.tag = "Others";
        right.AddComponent<BoxFly>();
        right.GetComponent<BoxFly>().enabled = false;

        tmpTime = 0f;
        isRot = true;
        wholeTime = 2.0677001f; //并不是整个动作的时间，而是旋转的时间
        RotSpeed = 80/wholeTime;

        nextFunc2 = DetachPa2;
    }

    /// <summary>
    /// Mirror of DetachPa1 for the right box.
    /// </summary>
    private void DetachPa2()
    {
        if (Hp > 0f)
        {
            if (right == null)
            {
                return;
            }

            right.transform.parent = null;
            right.GetComponent<BoxFly>().enabled = true;
            WaitForNextFunc(1.2673f, HowlBase);
        }
    }

    /// <summary>
    /// Final target emptied: isDie lets Update play spaced step sounds, and InDie follows 6.165 s
    /// later.
    /// </summary>
    private void Die()
    {
        AudioManager.Instance.StopClip("boss1_03");

        AudioManager.Instance.PlayClip("boss1_07", AudioManager.AudioType.sfx, false, 1f);

        isDie = true;
        tmpDie = 0f;

        anim.CrossFade("Ch_Sb_0_Die");
        WaitForNextFunc(6.165f, InDie);
    }

    /// <summary>
    /// Moves HuiChen0 to 0.8 below ObjLookAt, detached from any parent, plays it, and ends the
    /// battle 1 s later.
    /// </summary>
    private void InDie()
    {
        AudioManager.Instance.PlayClip("boss1_01_A", AudioManager.AudioType.sfx, false, 1f);

        Zhenping.Instance.PlayBiggerEffect();
        HuiChen0.transform.parent = null;
        HuiChen0.transform.position = ObjLookAt.position - new Vector3(0f, 0.8f, 0f);
        HuiChen0.particleSystem.Play(true);
        WaitForNextFunc(1f, JieSuanUI);
    }

    private void JieSuanUI()
    {
        EnemyController.Instance.WinBattle(BossData.DropCoins[difficulty, which]);
    }

    /// <summary>
    /// Ignored while CantHit is set or after isDead. Damage goes to Hp, and while isHp2 also to
    /// Hp2; reallyHurt is the part actually used, added to tmpWholeHp for the progress bar.
    /// </summary>
    public override void BeHit(float damage)
    {
        if (CantHit || isDead)
        {
            return;
        }
        reallyHurt = damage; //实际伤害永远等于输出伤害，哪怕回血（其他Boss都不一样）

        if (isHp2)
        {
            Hp -= damage;
            Hp2 -= damage;

            UIBattleManager.Instance.SetBossHpInfo(targetIndex, Mathf.Max(0, Hp)/BossData.tarHp[difficulty, which, targetIndex - 1]);

            // Zero counts as empty. reallyHurt drops the overkill: Hp2 = 5 and damage = 8 leave
            // Hp2 = −3, so 8 + (−3) = 5 is counted.
            if (Hp2 < float.Epsilon)
            {
                reallyHurt = damage + Hp2; //实际伤害没那么多

                AudioManager.Instance.PlayClip("boss1_06", AudioManager.AudioType.sfx, false, 1f);

                timesHp2++;
                // Depletions one and two move to another high point; the third leaves the stage,
                // retags body as Target2 and moves on to target 2.
                if (timesHp2 < 3)
                {
                    ShouCanHigh();
                }
                else
                {
                    isHp2 = false;
                    body.tag = "Target2";
                    body.GetComponent<TargetBase>().enabled = false;
                    body.GetComponent<TargetBase>().enabled = true;
                    ShouCanFinal();
                    targetIndex++;
                }
            }

            tmpWholeHp += reallyHurt;
            // Clamped so the bar never passes full.
            UIBattleManager.Instance.SetBossHpProc(Mathf.Min(wholeHp, tmpWholeHp)/wholeHp);
        }

        else
        {
            Hp -= damage;

            // Clamped to 3 so the scripted route's targetIndex 4 shows as 3, matching the
            // SetBossHpInfo(3, 1) call in Init.
            UIBattleManager.Instance.SetBossHpInfo(Mathf.Min(3, targetIndex), Mathf.Max(0, Hp)/BossData.tarHp[difficulty, which, targetIndex - 1]);

            if (Hp < float.Epsilon)
            {
                reallyHurt = damage + Hp; //实际伤害没那么多

                AudioManager.Instance.PlayClip("boss1_06", AudioManager.AudioType.sfx, false, 1f);

                // Only the scripted route has targetIndex 4; returning here keeps tmpWholeHp from
                // being added twice.
                if (targetIndex == 4)
                {
                    isDead = true;
                    tmpWholeHp += reallyHurt;

                    UIBattleManager.Instance.SetBossHpProc(Mathf.Min(wholeHp, tmpWholeHp)/wholeHp);

                    anim.CrossFade("Ch_Sb_0_ShouCan");

                    AudioManager.Instance.PlayClip("boss1_09", AudioManager.AudioType.sfx, false, 1f);
                    WaitForNextFunc(4.165f, RunRot);
                    return;
                }
                // Target 2 is the left-box stage: the box explodes if it still exists, body
                // becomes Target3, and ShouShang leads to the right box.
                if (targetIndex == 2)
                {
                    if (left != null)
                    {
                        BossData.Instance.XiangZiBaoZha.transform.position = left.transform.position;
                        BossData.Instance.XiangZiBaoZha.particleSystem.Play(true);
                        Destroy(left);
                    }

                    body.tag = "Target3";
                    body.GetComponent<TargetBase>().enabled = false;
                    body.GetComponent<TargetBase>().enabled = true;

                    ShouShang();
                }
                else if (targetIndex == 3)
                {
                    // Target 3 is the last: the right box explodes, and isDead blocks further hits
                    // before Die.
                    if (right != null)
                    {
                        BossData.Instance.XiangZiBaoZha.transform.position = right.transform.position;
                        BossData.Instance.XiangZiBaoZha.particleSystem.Play(true);
                        Destroy(right);
                    }

                    isDead = true;

                    Die();
                }


                // Raised after the stage step is called, so steps that run later, such as
                // RightBox, read the new index.
                targetIndex++;
            }

            // While the target still has Hp, reallyHurt is the full damage.
            tmpWholeHp += reallyHurt;
            UIBattleManager.Instance.SetBossHpProc(Mathf.Min(wholeHp, tmpWholeHp)/wholeHp);
        }
    }

    /// <summary>
    /// Moves whatever motion is active, in priority order: camera hint, then scripted-route
    /// motions, then run, jump, turn, growth and dying. Returning while GameTimer is paused stops
    /// every timer here, including CprToWaitTime.
    /// </summary>
    private void Update()
    {
        if (GameTimer.Instance.Pause)
        {
            return;
        }

        CprToWaitTime();

        // Camera hint: Slerp from OriginQuat to DestQuat as tmpTime / hintTime goes from 0 to 1
        // (Unity clamps beyond 1). The early return makes all other motion wait; at the end the
        // weak marker is shown if isWeak is set, parented once to the current UI camera.
        if (isHint)
        {
            tmpTime += Time.deltaTime;
            camObj.transform.rotation = Quaternion.Slerp(OriginQuat, DestQuat, tmpTime/hintTime);

            if (tmpTime > hintTime)
            {
                if (isWeak)
                {
                    sBossData.weak.SetActive(true);
                    AudioManager.Instance.PlayClip("boss1_10", AudioManager.AudioType.sfx, false, 1f);

                    if (sBossData.weak.transform.parent == null)
                    {
                        UITran = UIBattleManager.Instance.GetCurrentUiCamera().transform;
                        sBossData.weak.transform.parent = UITran;
                        sBossData.weak.transform.localPosition = new Vector3(0f, 0f, 0f);
                    }
                }
                isHint = false;
            }
            return;
        }

        if (isLookAt)
        {
            // Keeps the camera pointed at ObjLookAt every frame while isLookAt is set.
            camObj.LookAt(ObjLookAt.transform); //一直看Boss
        }

        // isPhase0 is set only in the scripted route and never cleared, so in that route the
        // branches after this one never run.
        if (isPhase0)
        {
            if (isCamMove)
            {
                tmpTime += Time.deltaTime;
                camObj.transform.rotation = Quaternion.Slerp(OriginQuat, DestQuat, tmpTime/wholeTime);
                if (tmpTime > wholeTime)
                {
                    // After the opening turn the camera follows ObjLookAt directly, and WaitJump
                    // starts the first jump.
                    isCamMove = false;
                    isLookAt = true; //没有Hint，所以直接转向Boss
                    StartCoroutine("WaitJump");
                }
            }

            else if (isJump)
            {
                // Moves along the root's own axes (the default space of Translate), unlike the
                // Space.World jump further down.
                root.Translate(xSpeed*Time.deltaTime, vSpeed*Time.deltaTime, zSpeed*Time.deltaTime);
                vSpeed += vAcc*Time.deltaTime; //v末 - v初
                tmpTime += Time.deltaTime;
                if (tmpTime > wholeTime)
                {
                    isJump = false;
                    Zhenping.Instance.PlayBiggerEffect();
                    anim.Stop("Ch_Sb_0_Jump");
                    nextFunc2();
                }
            }

            else if (isGunChu) //做X轴Z轴的移动，用来开枪
            {
                root.Translate(xSpeed*Time.deltaTime, 0f, zSpeed*Time.deltaTime);
                tmpTime += Time.deltaTime;

                // One step sound per GunChu, TimeTouchGround seconds in.
                if (tmpTime > TimeTouchGround && !isEndTouchGround)
                {
                    isEndTouchGround = true;
                    AudioManager.Instance.PlayClip("boss1_01_B", AudioManager.AudioType.sfx, false, 1f);
                }

                if (tmpTime > wholeTime)
                {
                    isGunChu = false;
                    JianSu();
                }
            }

            else if (isJianSu)
            {
                root.Translate(xSpeed*Time.deltaTime, 0f, zSpeed*Time.deltaTime);
                // Speed falls linearly toward zero; with the JianSu example, 6 → 0 across 1 s.
                xSpeed += xAcc*Time.deltaTime;
                zSpeed += zAcc*Time.deltaTime;
                tmpTime += Time.deltaTime;
                if (tmpTime > wholeTime)
                {
                    isJianSu = false;
                    FaXianWanJia();
                }
            }

            else if (isRunAway)
            {
                // A step sound every deltaStepAudio seconds, A or B at random.
                tmpStepAudio += Time.deltaTime;
                if (tmpStepAudio > deltaStepAudio)
                {
                    tmpStepAudio = 0f;
                    if (Random.Range(0, 2) == 0)
                    {
                        AudioManager.Instance.PlayClip("boss1_01_A", AudioManager.AudioType.sfx, false, 1f);
                    }
                    else
                    {
                        AudioManager.Instance.PlayClip("boss1_01_B", AudioManager.AudioType.sfx, false, 1f);
                    }
                }
                // No end condition here; DesIt ends the battle.
                root.Translate(Vector3.right*-6*Time.deltaTime);

                if (isRunRot)
                {
                    root.Rotate(Vector3.up*-70*Time.deltaTime);
                }
            }
        }

        else if (isRunTo) //做X轴Z轴的移动，用来走到箱子
        {
            // Only RunInScene sets isXiangZi5, so the XiangZi5 effect appears once, 1 s into that
            // run, under the root's x and z with the prefab's y.
            if (isXiangZi5)
            {
                deltaXiangZi5 += Time.deltaTime;
                if (deltaXiangZi5 > 1f)
                {
                    XiangZi5 = Instantiate(BossData.Instance.pXiangZi5) as GameObject;
                    XiangZi5.transform.position = new Vector3(root.position.x, XiangZi5.transform.position.y, root.position.z);
                    XiangZi5.particleSystem.Play(true);
                    isXiangZi5 = false;
                }
            }

            tmpStepAudio += Time.deltaTime;
            if (tmpStepAudio > deltaStepAudio)
            {
                tmpStepAudio = 0f;
                if (Random.Range(0, 2) == 0)
                {
                    AudioManager.Instance.PlayClip("boss1_01_A", AudioManager.AudioType.sfx, false, 1f);
                }
                else
                {
                    AudioManager.Instance.PlayClip("boss1_01_B", AudioManager.AudioType.sfx, false, 1f);
                }
            }

            // y stays fixed on ground runs; the move comes before the time check, so the last
            // frame can carry the root slightly past end.
            root.Translate(xSpeed*Time.deltaTime, 0, zSpeed*Time.deltaTime);
            tmpTime += Time.deltaTime;


            if (tmpTime > wholeTime)
            {
                isRunTo = false;
                nextFunc2();
            }
        }

        else if (isJump) //会飞起来从空中落下
        {
            // World-space move with the vertical speed and acceleration JumpBase set up; the
            // landing step then snaps y.
            root.Translate(xSpeed*Time.deltaTime, vSpeed*Time.deltaTime, zSpeed*Time.deltaTime, Space.World);
            vSpeed += vAcc*Time.deltaTime; //v末 - v初
            tmpTime += Time.deltaTime;

            if (tmpTime > wholeTime)
            {
                isJump = false;
                nextFunc2();
            }
        }

        else if (isRot) //会旋转
        {
            tmpTime += Time.deltaTime;
            // For the left box, RotSpeed = −140 / 2.0677 ≈ −67.7°/s.
            root.Rotate(Vector3.up*RotSpeed*Time.deltaTime);
            if (tmpTime > wholeTime)
            {
                isRot = false;
                nextFunc2();
            }
        }

        else if (isScale) //变大
        {
            tmpTime += Time.deltaTime;
            root.localScale += new Vector3(scaleSpeed, scaleSpeed, scaleSpeed)*Time.deltaTime;

            if (tmpTime > wholeTime)
            {
                isScale = false;
                nextFunc2();
            }

            if (isCanYing)
            {
                deltaCanYing += Time.deltaTime;
                // Every CanYingDuration (0.5 s) the next hidden copy is shown with its clip
                // started at k × deltaCanYing / wholeTime: about 0.16, 0.32, 0.47 and 0.63 for
                // copies 1 to 4. The copies appear around 0.5, 1.0, 1.5 and 2.0 s, all before the
                // 3.165 s growth ends.
                if (deltaCanYing > CanYingDuration) //每经过一段时间
                {
                    if (!CanYing1.activeSelf)
                    {
                        CanYing1.SetActive(true);
                        CanYing1.animation["Ch_Sb_0_DongZhangXiWang"].normalizedTime = deltaCanYing/wholeTime;
                        CanYing1.animation.CrossFade("Ch_Sb_0_DongZhangXiWang");
                        deltaCanYing = 0f;
                    }
                    else if (!CanYing2.activeSelf)
                    {
                        CanYing2.SetActive(true);
                        CanYing2.animation["Ch_Sb_0_DongZhangXiWang"].normalizedTime = 2*deltaCanYing/wholeTime;
                        CanYing2.animation.CrossFade("Ch_Sb_0_DongZhangXiWang");
                        deltaCanYing = 0f;
                    }
                    else if (!CanYing3.activeSelf)
                    {
                        CanYing3.SetActive(true);
                        CanYing3.animation["Ch_Sb_0_DongZhangXiWang"].normalizedTime = 3*deltaCanYing/wholeTime;
                        CanYing3.animation.CrossFade("Ch_Sb_0_DongZhangXiWang");
                        deltaCanYing = 0f;
                    }
                    else
                    {
                        CanYing4.SetActive(true);
                        CanYing4.animation["Ch_Sb_0_DongZhangXiWang"].normalizedTime = 4*deltaCanYing/wholeTime;
                        CanYing4.animation.CrossFade("Ch_Sb_0_DongZhangXiWang");
                        // deltaCanYing is not reset here, since no fifth copy follows.
                        isCanYing = false; //出4个残影就停止
                    }
                }
            }
        }
        else if (isDie)
        {
            tmpDie += Time.deltaTime;

            // Stops once idxDie reaches DieThreshold.Length, that is after five sounds; each gap
            // restarts tmpDie from 0.
            if (idxDie < DieThreshold.Length)
            {
                if (tmpDie > 6.665f*(DieThreshold[idxDie] - DieThreshold[idxDie - 1]))
                {
                    idxDie++;
                    tmpDie = 0;

                    if (Random.Range(0, 2) == 0)
                    {
                        AudioManager.Instance.PlayClip("boss1_01_A", AudioManager.AudioType.sfx, false, 1f);
                    }
                    else
                    {
                        AudioManager.Instance.PlayClip("boss1_01_B", AudioManager.AudioType.sfx, false, 1f);
                    }
                }
            }
        }
    }
}
