using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// JOBS 17-19 in a battle reached from scene 0: weapon change, air strike, buffs, police dog, paratroopers.
/// Level 1-3 Normal has the dog for a VIP (DogAttack 100) and paratroopers (K_1_3); level 1-4 has a boss and no dog.
/// </summary>
public class BattleExtrasTests
{
    /// <summary>A player past the tutorial with chapter 1 won up to the level before, holding `aoe` air strikes (a VIP if `vip`), starts that level.</summary>
    static void StartBattle(int level, int aoe, int coins = 0, bool vip = false)
    {
        TestEnvironment.ToMainMenu(TestEnvironment.PastTutorialProfile(p =>
        {
            for (int l = 1; l < level; l++) p.SetLevelStars(1, l, 3);
            p.Aoe = aoe;
            p.Coin = coins;
        }));
        if (vip) TestEnvironment.BuyVip();
        TestEnvironment.ChooseLevel(level);
        TestEnvironment.Run("wait 6");
        Assert.Equal("M_001" + (level > 3 ? "_02" : ""), Application.loadedLevelName);
    }

    static string Show() { return TestEnvironment.Run("show"); }

    static GroundEnemyAIBase[] Enemies() { return Object.FindObjectsOfType<GroundEnemyAIBase>(); }

    static float Hp(EnemyBase enemy)
    {
        return (EncryptData<float>)typeof(EnemyBase).GetField("Hp", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(enemy);
    }

    /// <summary>A buff plane drops that buff (as EnemyController.CheckBuffGen does) and the player shoots the drop.</summary>
    static void DropAndShootBuff(BuffGenerator.BuffType type)
    {
        var earlier = Object.FindObjectsOfType<BuffCarrier>();
        BuffController.Instance.BuffDropping(type);
        var drop = Object.FindObjectsOfType<BuffCarrier>().Single(c => !earlier.Contains(c));
        TestEnvironment.Touch();
        for (int frame = 0; frame < 300 && drop; frame++) TestEnvironment.AimAt(drop.transform.position);
        TestEnvironment.Run("release");
        Assert.True(drop == null);
    }

    [Fact]
    public void WeaponChangeSwapsTheGunAndWaitsOutItsCooldown()
    {
        StartBattle(3, 0);
        Assert.Contains("AimPoint: sprite FrontSight_Rifle", Show());

        TestEnvironment.Run("call UIBattleManager OnChangeWeaponClick", "wait 1");
        Assert.Contains("AimPoint: sprite FrontSight_Cannon", Show());
        Assert.Equal(AutoGenerator.WeaponType.Cannon, WeaponController.Instance.CurrWeaponType);

        // Within 1.5 s the button does nothing.
        TestEnvironment.Run("call UIBattleManager OnChangeWeaponClick", "wait 1");
        Assert.Contains("AimPoint: sprite FrontSight_Cannon", Show());

        TestEnvironment.Run("call UIBattleManager OnChangeWeaponClick", "wait 1");
        Assert.Contains("AimPoint: sprite FrontSight_Laser", Show());
        Assert.Equal(AutoGenerator.WeaponType.LaserGun, Player.Instance.LastEquip);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AirStrikeKillsTheGroundEnemiesInItsRadiusAndSpendsAStrike()
    {
        StartBattle(3, 2);
        TestEnvironment.Run("wait 9", "call UIBattleManager OnAoeClick", "wait 0.1");
        Assert.Equal(1, Player.Instance.Aoe);
        string screen = Show();
        Assert.Contains("AoeCount: \"+1\"", screen);
        Assert.Contains("AoeCoolDown: sprite AoeCoolDown", screen);

        // Each point blows up in its turn (2, 4, 6 s): the ground enemies within its radius die, the others live.
        var points = Object.FindObjectsOfType<AoeExplorePoint>();
        var blown = new System.Collections.Generic.HashSet<AoeExplorePoint>();
        int killed = 0;
        for (int frame = 0; frame < 200 && blown.Count < points.Length; frame++)
        {
            var alive = Enemies().Where(e => Hp(e) > 0).Select(e => new { e, pos = Flat(e.transform.position) }).ToArray();
            if (frame == 30)
            {
                // Within the 5 s cooldown the button refuses a second strike.
                TestEnvironment.Run("call UIBattleManager OnAoeClick");
                Assert.Equal(1, Player.Instance.Aoe);
            }
            TestEnvironment.Run("wait 0.034");
            foreach (var p in points.Where(p => !blown.Contains(p) && p.transform.childCount > 0).ToArray())
            {
                blown.Add(p);
                foreach (var a in alive)
                {
                    float d = Vector3.Distance(a.pos, Flat(p.transform.position));
                    if (d < p.ExploreRadius) { Assert.True(Hp(a.e) <= 0); killed++; }
                    if (d > p.ExploreRadius + 1) Assert.True(Hp(a.e) > 0);
                }
            }
        }
        Assert.Equal(points.Length, blown.Count);
        Assert.True(killed > 0);
        Assert.DoesNotContain("EnemyInfo: \"0 %\"", Show());
        TestEnvironment.Run("wait 1");
        Assert.DoesNotContain("AoeCoolDown", Show());

        // A second strike once the cooldown is over, while the last points still burn: every point blows up again.
        AudioSource.PlayLog.Clear();
        TestEnvironment.Run("call UIBattleManager OnAoeClick", "wait 7");
        Assert.Equal(points.Length, AudioSource.PlayLog.Count(clip => clip == "boom_big_01"));

        // The strikes were saved at once.
        Player.Instance.init();
        Assert.Equal(0, Player.Instance.Aoe);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WithNoStrikeLeftTheBoxSellsThreeForCoinsAndTheStrikeGoesOff()
    {
        StartBattle(3, 0, 2500);
        TestEnvironment.Run("call UIBattleManager OnAoeClick", "wait 0.5");
        Assert.Contains("[box MsgBuyAoe]", Show());
        Assert.True(GameTimer.Instance.Pause);

        // Closing without buying resumes the battle and launches nothing.
        TestEnvironment.Run("call MsgBuyAoe OnCloseClick", "wait 0.5");
        Assert.False(GameTimer.Instance.Pause);
        Assert.Equal(0, Player.Instance.Aoe);
        Assert.Null(Object.FindObjectOfType<StaticFlyObject>());

        TestEnvironment.Run("call UIBattleManager OnAoeClick", "wait 0.5", "call MsgBuyAoe OnOkClick", "wait 0.5");
        Assert.Equal(500, Player.Instance.Coin);
        Assert.Equal(2, Player.Instance.Aoe);
        Assert.False(GameTimer.Instance.Pause);
        Assert.NotNull(Object.FindObjectOfType<StaticFlyObject>());

        // Short of coins the box stays and says so.
        Player.Instance.Aoe = 0;
        TestEnvironment.Run("wait 5", "call UIBattleManager OnAoeClick", "wait 0.5", "call MsgBuyAoe OnOkClick", "wait 0.5");
        Assert.Contains("金币不足", Show());
        Assert.Equal(500, Player.Instance.Coin);
        Assert.Equal(0, Player.Instance.Aoe);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BossLevelForbidsTheAirStrikeAndHasNoDog()
    {
        StartBattle(4, 2);
        Assert.Contains("AoeForbidden: sprite AoeForbidden", Show());
        TestEnvironment.Run("call UIBattleManager OnAoeClick", "wait 3");
        Assert.Equal(2, Player.Instance.Aoe);
        Assert.DoesNotContain("MsgBuyAoe", Show());
        Assert.Null(Object.FindObjectOfType<PoliceDogAI>());
    }

    static Vector3 Flat(Vector3 v) { v.y = 0; return v; }

    static bool HasParachute(GroundEnemyAIBase soldier)
    {
        return soldier.GetParaRoot().Cast<Transform>().Any(c => c.name.StartsWith("Parachute") && c.gameObject.activeSelf);
    }

    [Fact]
    public void AShotPicksUpFrostWhichSlowsTheGroundEnemiesForTenSeconds()
    {
        StartBattle(3, 0);
        TestEnvironment.Run("wait 4");
        DropAndShootBuff(BuffGenerator.BuffType.Frost);
        Assert.Contains("FrostEffRoot: sprite Buff_Frost", Show());
        Assert.IsType<BuffFrost>(BuffController.Instance.CurrentBuff);
        Assert.All(Enemies(), e => Assert.Equal(e.EnemyData.MoveSpeed * 0.5f, e.GetComponent<NavMeshAgent>().speed, 3));
        // Its looping sound goes on after a pause.
        TestEnvironment.Run("call UIBattleManager OnPauseClick", "wait 1", "call ViewPauseGame OnResumeClick", "wait 0.1");
        Assert.True(AudioManager.Instance.IsPlaying("egg_slow_02", AudioManager.AudioType.sfx));

        TestEnvironment.Run("wait 10.5");
        Assert.DoesNotContain("FrostEffRoot", Show());
        Assert.Null(BuffController.Instance.CurrentBuff);
        Assert.All(Enemies().Where(e => Hp(e) > 0), e => Assert.Equal(e.EnemyData.MoveSpeed, e.GetComponent<NavMeshAgent>().speed, 3));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BuffsHealShieldAndGildTheGunUntilTheyEndOrTheNextOneReplacesThem()
    {
        StartBattle(3, 0);
        TestEnvironment.Run("wait 4");
        float full = Player.Instance.Hp;

        // The bomb drop takes 90 % of the HP; healing fills it again.
        DropAndShootBuff(BuffGenerator.BuffType.Boom);
        Assert.True(Player.Instance.Hp <= full * 0.1f);
        DropAndShootBuff(BuffGenerator.BuffType.Healing);
        Assert.True(Player.Instance.Hp > full * 0.9f);
        Assert.Contains("HealingEffRoot: sprite Buff_Healing", Show());

        // The shield takes no damage while it lasts.
        DropAndShootBuff(BuffGenerator.BuffType.Immune);
        Assert.Contains("ImmuneEffRoot: sprite Buff_Immune", Show());
        float hp = Player.Instance.Hp;
        Player.Instance.OnDemage(50);
        TestEnvironment.Run("wait 3");
        Assert.Equal(hp, Player.Instance.Hp);

        // Rampage ends the shield, turns the gun gold (its scroller on) and fires ten times faster.
        DropAndShootBuff(BuffGenerator.BuffType.Rampage);
        Assert.DoesNotContain("ImmuneEffRoot", Show());
        Assert.Contains("RampageEffRoot: sprite Buff_Rampage", Show());
        hp = Player.Instance.Hp;
        Player.Instance.OnDemage(50);
        Assert.Equal(hp - 50, Player.Instance.Hp);
        var gun = WeaponController.Instance.CurrWeaponCache;
        Assert.True(gun.RenderList[0].GetComponent<ShaderOffSet>().enabled);
        Assert.Equal(gun.GoldShine[0].name, gun.RenderList[0].materials[0].name);
        Assert.Equal(0.1f / WeaponController.Instance.Speed, WeaponController.Instance.TriggerInterval, 4);

        // A full bar, so that the enemies' fire over the buff's ten seconds cannot end the battle first.
        Player.Instance.Hp = full;
        TestEnvironment.Run("wait 10.5");
        Assert.Equal("M_001", Application.loadedLevelName);
        Assert.DoesNotContain("RampageEffRoot", Show());
        Assert.False(gun.RenderList[0].GetComponent<ShaderOffSet>().enabled);
        Assert.NotEqual(gun.GoldShine[0].name, gun.RenderList[0].materials[0].name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DogBitesAnEnemyInRangeAndComesBackAndParatroopersLandAndFight()
    {
        StartBattle(3, 0, vip: true);
        Assert.True(Player.Instance.IsVip());
        var dog = Object.FindObjectOfType<PoliceDogAI>();
        Vector3 home = dog.transform.position;

        // The first enemies stop about 15 units out, within the dog's reach; it runs out and bites (100 a bite).
        TestEnvironment.Run("wait 12");
        Assert.True(Vector3.Distance(home, dog.transform.position) > 5);
        Assert.Contains(Enemies(), e => Hp(e) < e.EnemyData.HP);

        // Once no enemy is left in reach the dog runs back.
        EnemyController.Instance.KillGroundEnemy(Vector3.zero, 30f);
        TestEnvironment.Run("wait 4");
        Assert.True(Vector3.Distance(home, dog.transform.position) < 0.01f);

        // Wave 3 brings two paratroopers down at the drop points, under their parachutes.
        GroundEnemyAIBase[] paras = null;
        for (int i = 0; i < 30 && (paras == null || paras.Length < 2); i++)
        {
            TestEnvironment.Run("wait 1");
            paras = Enemies().Where(e => e.EnemyData.Type == AutoGenerator.SoldierType.Paratrooper).ToArray();
        }
        Assert.Equal(2, paras.Length);
        Assert.All(paras, p => Assert.True(HasParachute(p)));
        var ends = Object.FindObjectsOfType<ParatrooperPoint>().Select(p => p.EndPosition).ToArray();
        Assert.Equal(2, paras.Select(p => p.transform.position.x).Distinct().Count());

        // They come down 20 m at the parachute's 1 m/s alone: still in the air 15 s after both are out.
        TestEnvironment.Run("wait 15");
        Assert.All(paras, p => Assert.True(p.transform.position.y > 1f && HasParachute(p)));
        // Landed, they drop the parachute and shoot; they count in the wave like any ground enemy.
        TestEnvironment.Run("wait 6");
        Assert.All(paras, p => Assert.Contains(ends, end => Vector3.Distance(end, p.transform.position) < 0.01f));
        Assert.All(paras, p => Assert.False(HasParachute(p)));
        bool shot = false;
        for (int frame = 0; frame < 90 && !shot; frame++)
        {
            TestEnvironment.Run("wait 0.034");
            shot = paras[0].GetParaRoot().GetComponent<EnemyModel>().ModelAnimation.IsPlaying(Constant.EnemyAnimationName.Attack);
        }
        Assert.True(shot);
        int kills = EnemyController.Instance.KillCount;
        EnemyController.Instance.HitEnemy(paras[0], 1000f, true);
        Assert.Equal(kills + 1, EnemyController.Instance.KillCount);
        Assert.Empty(Engine.Errors);
    }
}
