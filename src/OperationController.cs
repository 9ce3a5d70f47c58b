using UnityEngine;

/// <summary>
/// The player's controls in battle: a finger dragged on the screen turns the view (the main
/// camera), the sight stays at the screen centre, and the weapon fires while the finger is down.
/// </summary>
public class OperationController : MonoBehaviour
{
    public enum DistanceUnit
    {
        Pixels,
        Centimeters,
    }

    // Screen density used to turn pixels into physical lengths.
    private const float Dpi = 160f;
    // Degrees the view turns for one centimetre of finger travel.
    public float Sensitivity = 10f;
    public float MaxPitch = 30f;

    protected float Yaw;
    protected float Pitch;
    protected bool IsFiring;
    protected Camera CachedCamera;

    protected static OperationController _inst = null;
    public static OperationController Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<OperationController>();
                if (_inst == null)
                {
                    GameObject go = new GameObject("__OperationController");
                    _inst = go.AddComponent<OperationController>();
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

    public Camera MainCamera
    {
        get
        {
            if (CachedCamera == null)
            {
                CachedCamera = Camera.main;
            }
            return CachedCamera;
        }
    }

    /// <summary>
    /// What turns when the player aims; enemies face and shoot at its position.
    /// </summary>
    public Transform RotateTrans
    {
        get { return MainCamera.transform; }
    }

    /// <summary>
    /// 准星在屏幕中心
    /// </summary>
    public Vector2 SightPos
    {
        get { return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f); }
    }

    public static float Convert(float value, DistanceUnit from, DistanceUnit to)
    {
        return value / UnitsPerInch(from) * UnitsPerInch(to);
    }

    private static float UnitsPerInch(DistanceUnit unit)
    {
        return unit == DistanceUnit.Pixels ? Dpi : 2.54f;
    }

    /// <summary>
    /// An angle in degrees brought into (-180, 180].
    /// </summary>
    public static float NormalizePitch(float angle)
    {
        angle %= 360f;
        if (angle > 180f)
        {
            angle -= 360f;
        }
        else if (angle <= -180f)
        {
            angle += 360f;
        }
        return angle;
    }

    void Start()
    {
        Vector3 euler = RotateTrans.eulerAngles;
        Yaw = NormalizePitch(euler.y);
        Pitch = NormalizePitch(euler.x);

        // The battle starts with the weapon last used in hand.
        WeaponController.Instance.CurrWeaponType = Player.Instance.LastEquip;
        WeaponController.Instance.DoChangeWeapon();
    }

    void Update()
    {
        bool fingerDown = false;
        if (!GameTimer.Instance.Pause && !EnemyController.Instance.IsBattleEnd && Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                Turn(touch.deltaPosition);
            }
            fingerDown = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
        }

        // Shooting needs the weapon in hand; it is loaded after Start.
        if (WeaponController.Instance.CurrWeaponCache == null)
        {
            return;
        }
        if (fingerDown != IsFiring)
        {
            IsFiring = fingerDown;
            if (IsFiring)
            {
                WeaponController.Instance.BeginShooting();
            }
            else
            {
                WeaponController.Instance.StopShooting();
            }
        }
        if (!GameTimer.Instance.Pause && !EnemyController.Instance.IsBattleEnd)
        {
            WeaponController.Instance.PullTrigger(IsFiring);
        }
    }

    /// <summary>
    /// Dragging right turns the view right, dragging up looks up.
    /// </summary>
    protected void Turn(Vector2 deltaPixels)
    {
        Yaw = NormalizePitch(Yaw + Convert(deltaPixels.x, DistanceUnit.Pixels, DistanceUnit.Centimeters) * Sensitivity);
        Pitch = Mathf.Clamp(Pitch - Convert(deltaPixels.y, DistanceUnit.Pixels, DistanceUnit.Centimeters) * Sensitivity,
            -MaxPitch, MaxPitch);
        RotateTrans.localRotation = Quaternion.Euler(Pitch, Yaw, 0f);
    }

    /// <summary>
    /// A grenade or bomb lands by the player: the screen shakes and flashes red.
    /// </summary>
    public void PlayBombEff()
    {
        AudioManager.Instance.PlayClip("boom_small_01", AudioManager.AudioType.sfx, false, 1f, false);
        Zhenping.Instance.PlayBiggerEffect();
        UIBattleManager.Instance.BeginBloodEffect();
    }
}
