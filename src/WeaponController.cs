/*
 * Handles the player's current weapon. It loads the weapon model under the main camera and works
 * out fire rate, damage and blast radius from the equipped weapon data. On each PullTrigger call
 * it raycasts from the sight, colours the aim marker and, once the fire interval has passed,
 * applies the hit. Hits are sorted by tag: bosses, targets, other flyers and buff pickups get
 * their own handling. Everything else gets an impact effect, direct damage and a sphere-cast
 * blast. A list of targets already struck keeps one HitAble from being damaged twice per shot.
 * Switching weapons goes through the weapon's Unload and the load callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using AutoGenerator;

public class WeaponController : MonoBehaviour
{
    private float _speed;
    private float _explosionRadius;

    private float _demage;
    public float WeaponLastTriggerTime = 0.0f;

    public WeaponInstance CurrWeaponCache;

    private ResourcePaire WeaponModel;
    public ResourcePaire WeaponHitBuildEff;
    public ResourcePaire WeaponHitGroundEff;
    public ResourcePaire WeaponHitEnemyEff;

    public WeaponType CurrWeaponType;

    protected static WeaponController _inst = null;

    public static WeaponController Instance
    {
        // Uses the instance in the scene if there is one. Otherwise it creates a new GameObject
        // carrying this component.
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<WeaponController>();
                if (_inst == null)
                {
                    var obj = new GameObject("__WeaponController");
                    _inst = obj.AddComponent<WeaponController>();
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
    /// Seconds between shots. Speed 5 gives 0.2 s, and under the Rampage buff it is ten times
    /// shorter, 0.02 s.
    /// </summary>
    public float TriggerInterval
    {
        get
        {
            if (BuffController.Instance.CurrentBuff != null && BuffController.Instance.CurrentBuff.Type == BuffGenerator.BuffType.Rampage)
                return 1f / Speed * 0.1f;
            return 1f / Speed;
        }
    }

    public float Speed
    {
        get { return _speed; }
    }

    public float ExplosionRadius
    {
        get { return _explosionRadius; }
    }

    protected void RecalculateWeaponValues()
    {
        WeaponData weaponData = CurrentWeaponData.PrototypeData;

        _speed = weaponData.Speed;
        // Damage is raised by LaserUp percent. For example, Dph 50 with LaserUp 20 gives 50 * 1.2
        // = 60.
        _demage = weaponData.Dph*(1 + Player.Instance.getEquipRoleData().LaserUp/100f);

        switch (CurrentWeaponData.Type)
        {
            case WeaponType.Rifle:
                // The blast radius grows with the square root of Range. Range 144 gives a radius
                // of 0.5 for the rifle, 1 for the cannon and 0.25 for the laser gun.
                _explosionRadius = Mathf.Sqrt(weaponData.Range)/24f;
                break;
            case WeaponType.Cannon:
                _explosionRadius = Mathf.Sqrt(weaponData.Range)/12f;
                break;
            case WeaponType.LaserGun:
                _explosionRadius = Mathf.Sqrt(weaponData.Range)/48f;
                break;
            default:
                // Any weapon type other than the three handled here throws.
                throw new System.ArgumentOutOfRangeException();
        }
    }

    public float Demage
    {
        get { return _demage; }
    }

    public void PullTrigger(bool isTrigger)
    {
        var cam = Camera.main;
        var ray = cam.ScreenPointToRay(OperationController.Instance.SightPos);

        RaycastHit firstCollider;
        bool isTargetAvailable = false;

        // The raycast and aim colouring run on every call, whether or not the trigger is pressed.
        if (Physics.Raycast(ray, out firstCollider))
        {
            isTargetAvailable = this.IsTargetValidate(firstCollider);
        }

        if (isTargetAvailable)
        {
            UIBattleManager.Instance.SetFrontAimColor(Color.red);
            var enemy = NGUITools.FindInParents<GroundEnemyAIBase>(firstCollider.transform);
            EnemyController.Instance.SetAnemyAiming(enemy);
        }
        else
        {
            EnemyController.Instance.SetAnemyAiming(null);
            UIBattleManager.Instance.SetFrontAimColor(Color.green);
        }

        // While a weapon change is in progress, only the aim update above takes effect.
        if (UIBattleManager.Instance.IsChangingWeapon)
            return;

        // While the boss cannot be hit, the weapon plays its fire action but does no damage.
        if (BossBase.Instance && BossBase.Instance.CantHit)
        {
            if (CurrWeaponCache != null)
                CurrWeaponCache.DoFire();
            return;
        }

        if (GameTimer.Instance.TimeFromStart - WeaponLastTriggerTime > TriggerInterval && !UIBattleManager.Instance.IsChangingWeapon)
        {
            if (isTrigger)
            {
                // The shot time is recorded only when a shot is actually fired, so the interval
                // counts from the last real shot.
                WeaponLastTriggerTime = GameTimer.Instance.TimeFromStart;

                if (CurrWeaponType != WeaponType.LaserGun)
                    UIBattleManager.Instance.PlayFrontAimAnimation();

                this.OnHitSth(firstCollider, ray);
            }
        }
    }

    private bool IsTargetValidate(RaycastHit firstCollider)
    {
        return firstCollider.transform.tag == "Boss" ||
               firstCollider.transform.tag.Substring(0, 6) == "Target" ||
               firstCollider.transform.tag == "CommonHead" ||
               firstCollider.transform.tag == "AirEnemy" ||
               firstCollider.transform.tag == "CommonEnemy" ||
               firstCollider.transform.tag == "Others" ||
               firstCollider.transform.tag == "BuffHitter";
    }

    private void HitAudio()
    {
        switch (CurrWeaponType)
        {
            case WeaponType.Rifle:
                AudioManager.Instance.PlayClip("blood_rifle_01", AudioManager.AudioType.sfx, false, 1f, false);
                break;
            case WeaponType.Cannon:
                AudioManager.Instance.PlayClip("boom_small_01", AudioManager.AudioType.sfx, false, 1f, false);
                break;
        }
    }

    private void OnHitSth(RaycastHit firstCollider, Ray ray)
    {
        if (CurrWeaponCache != null)
            CurrWeaponCache.DoFire();

        // If the raycast hit nothing, the weapon still plays its fire action but no damage is
        // applied.
        if (firstCollider.transform == null) return;

        if (firstCollider.transform.tag == "Boss")
        {
            if (WeaponHitEnemyEff != null)
            {
                WeaponHitEnemyEff.GameObj.transform.position = firstCollider.point;
                WeaponHitEnemyEff.GameObj.gameObject.SetActive(true);
                WeaponHitEnemyEff.GameObj.particleSystem.Play(true);
                HitAudio();
            }

            // Bosses take half damage from a direct hit and are not caught in the blast.
            firstCollider.transform.GetComponent<BossBase>().BeHit(Demage*0.5f);
            return;
        }

        if (firstCollider.transform.tag.Substring(0, 6) == "Target")
        {
            if (WeaponHitEnemyEff != null)
            {
                WeaponHitEnemyEff.GameObj.transform.position = firstCollider.point;
                WeaponHitEnemyEff.GameObj.gameObject.SetActive(true);
                WeaponHitEnemyEff.GameObj.particleSystem.Play(true);
                HitAudio();
            }
            var target = firstCollider.transform.GetComponent<TargetBase>();
            // Targets are given 1.5 times and 0.5 times the damage as the two values of BeHit.
            target.BeHit(Demage*1.5f, Demage*0.5f);


            return;
        }

        if (firstCollider.transform.tag == "Others")
        {
            firstCollider.transform.GetComponent<FlyBase>().BeHit(Demage);
            return;
        }

        if (firstCollider.transform.tag == "BuffHitter")
        {
            BuffController.Instance.OnDropBuffBeHited(firstCollider.transform);
            return;
        }

        // The hit's tag only decides which impact effect and sound play. Damage is applied to
        // every case below the same way.
        bool isCommon = firstCollider.transform.CompareTag("CommonEnemy") ||
                        firstCollider.transform.CompareTag("CommonHead") ||
                        firstCollider.transform.CompareTag("AirEnemy");

        bool isDynamic = firstCollider.transform.CompareTag("DynamicObj");


        if (isCommon)
        {
            //生效果
            if (WeaponHitEnemyEff != null)
            {
                WeaponHitEnemyEff.GameObj.transform.position = firstCollider.point;
                WeaponHitEnemyEff.GameObj.gameObject.SetActive(true);
                WeaponHitEnemyEff.GameObj.particleSystem.Play(true);
                HitAudio();
            }
        }
        else if (isDynamic)
        {
            if (WeaponHitBuildEff != null)
            {
                WeaponHitBuildEff.GameObj.gameObject.SetActive(true);
                WeaponHitBuildEff.GameObj.particleSystem.Play(true);
                WeaponHitBuildEff.GameObj.transform.position = firstCollider.point;
                AudioManager.Instance.PlayClip("bullet_sand_01", AudioManager.AudioType.sfx, false, 1f, false);
            }
        }
        else
        {
            if (WeaponHitGroundEff != null)
            {
                WeaponHitGroundEff.GameObj.gameObject.SetActive(true);
                WeaponHitGroundEff.GameObj.particleSystem.Play(true);
                WeaponHitGroundEff.GameObj.transform.position = firstCollider.point;
                AudioManager.Instance.PlayClip("bullet_sand_01", AudioManager.AudioType.sfx, false, 1f, false);
            }
        }

        var explosion = firstCollider.point;

        //直接命中效果
        HitAble hitObj;
        DoDemage(firstCollider.transform.gameObject, true, out hitObj, null);
        // The blast centre moves toward the camera by the blast radius, at the hit point's height.
        // A hit at (0,0,10) seen from (0,2,0) with radius 0.5 gives a centre of (0,0,9.5).
        var cameraPoint = ray.origin;
        cameraPoint.y = explosion.y;
        explosion = Vector3.MoveTowards(explosion, cameraPoint, ExplosionRadius);

        //爆炸
        BulletExplort(explosion, ray.direction, firstCollider.transform.gameObject, hitObj);
    }

    void BulletExplort(Vector3 position, Vector3 dir, GameObject hitObject, HitAble hitObj)
    {
        // Sweeps a sphere of blast radius for twice that distance along the shot direction to find
        // objects in the blast.
        var hitSthInfos = Physics.SphereCastAll(position, ExplosionRadius, dir, ExplosionRadius*2);

        var n = hitSthInfos.Length;
        var counted = new List<HitAble>(n + 1);
        // The directly hit target is added first, so the blast does not damage it a second time.
        counted.Add(hitObj);
        for (var i = 0; i < n; i++)
        {
            var item = hitSthInfos[i];
            var aboutHit = item.transform.gameObject;
            if (aboutHit != hitObject)
            {
                // Head colliders are skipped in the blast, so headshot damage comes only from a
                // direct hit.
                if (aboutHit.tag == "CommonHead")
                    continue;

                HitAble hitTarget = null;
                this.DoDemage(aboutHit, false, out hitTarget, counted);
                counted.Add(hitTarget);
            }
        }
    }

    void DoDemage(GameObject hitObject, bool isDirect, out HitAble hitTarget, List<HitAble> counted)
    {
        // Finds the HitAble on the hit object or one of its parents. Several colliders on one
        // enemy therefore resolve to the same target, which the counted list then filters out.
        var ht = NGUITools.FindInParents<HitAble>(hitObject);
        hitTarget = ht;
        if (counted == null || !counted.Contains(hitTarget))
        {
            if (ht is EnemyBase)
            {
                // A head hit counts as a headshot and deals 100000 damage instead of the weapon's
                // damage.
                if (hitObject.tag == "CommonHead")
                {
                    EnemyController.Instance.AddHeadHit();
                    EnemyController.Instance.HitEnemy((ht as EnemyBase),
                        100000, isDirect, true);
                }
                else
                {
                    EnemyController.Instance.HitEnemy((ht as EnemyBase), Demage, isDirect);
                }
            }
            else if (ht is DynamicSceneObj)
            {
                var obj = (ht as DynamicSceneObj);
                obj.OnDemage(Demage, isDirect);
            }
        }
    }

    public void DoChangeWeapon()
    {
        if (CurrWeaponCache != null)
        {
            // With a weapon loaded, the old one is unloaded and the type moves to the next enum
            // value, wrapping from LaserGun back to Rifle. The new model is not created in this
            // branch.
            CurrWeaponCache.Unload();

            if (CurrWeaponCache)
            {
                if (CurrWeaponType == WeaponType.LaserGun)
                {
                    CurrWeaponType = WeaponType.Rifle;
                }
                else
                {
                    CurrWeaponType += 1;
                }
            }
        }
        else
        {
            // With no weapon loaded, the model for the current type is created at once.
            UIBattleManager.Instance.SetFrontAim(CurrWeaponType);
            OnWeaponUnloadFinish();
        }
    }

    public WeaponArchiveData CurrentWeaponData
    {
        get
        {
            return Player.Instance.GetEquipedWeapon(CurrWeaponType);
        }
    }

    public void OnWeaponLoadFinish()
    {
        UIBattleManager.Instance.SetFrontAimVisible(true);
        UIBattleManager.Instance.SetFrontAim(CurrWeaponType);
        // Remembers the equipped type on the player.
        Player.Instance.LastEquip = CurrWeaponType;
        // Under Rampage the weapon uses its gold look, otherwise its normal one.
        if (BuffController.Instance.CurrentBuff != null && BuffController.Instance.CurrentBuff.Type == BuffGenerator.BuffType.Rampage)
			ChangeToGold();
		else
			ChangeToNormal();
      
    }

    private void ChangeToGold()
    {
        if (CurrWeaponCache)
        {
            CurrWeaponCache.ChangeToGold();
        }
    }

    public void OnWeaponUnloadFinish()
    {
        // Releases the previous model and its three hit effects before the new weapon is created.
        if (WeaponModel != null)
        {
            ResourceRecycler.Instance.SafeDestroyModel(ref WeaponModel);
            ResourceRecycler.Instance.SafeDestroyEff(ref WeaponHitBuildEff);
            ResourceRecycler.Instance.SafeDestroyEff(ref WeaponHitEnemyEff);
            ResourceRecycler.Instance.SafeDestroyEff(ref WeaponHitGroundEff);
            UIBattleManager.Instance.SetFrontAimVisible(false);
        }

        var weaponData = CurrentWeaponData.PrototypeData;
        Camera cam = Camera.main;
        // The weapon model is parented to the main camera so it follows the view.
        WeaponModel = ResourceRecycler.Instance.CreateModel(weaponData.Model,
            Vector3.one, Quaternion.identity, Vector3.one, true, cam.transform);

        CurrWeaponCache = WeaponModel.GameObj.GetComponent<WeaponInstance>();

        CurrWeaponCache.SetWeaponType(weaponData.Type);
        CurrWeaponCache.Load();

        // Runs after the model is set up and uses CurrWeaponType, so the stats match the weapon
        // just loaded.
        RecalculateWeaponValues();

        // An empty effect name leaves the field null, and OnHitSth then skips that impact effect
        // and its sound.
        if (string.IsNullOrEmpty(weaponData.HitEnemyEff))
        {
            WeaponHitEnemyEff = null;
        }
        else
        {
            WeaponHitEnemyEff = ResourceRecycler.Instance.CreateEffect(weaponData.HitEnemyEff, Vector3.zero,
                Quaternion.identity, Vector3.one, false, null);
        }


        if (string.IsNullOrEmpty(weaponData.HitBuildEff))
        {
            WeaponHitBuildEff = null;
        }
        else
        {
            WeaponHitBuildEff = ResourceRecycler.Instance.CreateEffect(weaponData.HitBuildEff, Vector3.zero,
                Quaternion.identity, Vector3.one, false, null);
        }


        if (string.IsNullOrEmpty(weaponData.HitGroundEff))
        {
            WeaponHitGroundEff = null;
        }
        else
        {
            WeaponHitGroundEff = ResourceRecycler.Instance.CreateEffect(weaponData.HitGroundEff, Vector3.zero,
                Quaternion.identity, Vector3.one, false, null);
        }
    }

    public void BeginShooting()
    {
        // Needs a loaded weapon. CurrWeaponCache is set in OnWeaponUnloadFinish.
        this.CurrWeaponCache.OnBeginShooting();
    }

    public void StopShooting()
    {
        this.CurrWeaponCache.OnStopShooting();
    }

    public void SetTrialWeapons()
    {
        // Switches to the cannon and marks the trial weapons on the player, then reloads the same
        // way DoChangeWeapon does.
        CurrWeaponType = WeaponType.Cannon;
        Player.Instance.SetTrialWeapons(true);
        if (CurrWeaponCache != null)
        {
            CurrWeaponCache.Unload();
        }
        else
        {
            UIBattleManager.Instance.SetFrontAim(CurrWeaponType);
            OnWeaponUnloadFinish();
        }
    }

	public void ChangeToNormal()
	{   
        if (CurrWeaponCache)
		{
			CurrWeaponCache.ChangeToNormal();
		}
	}
}
