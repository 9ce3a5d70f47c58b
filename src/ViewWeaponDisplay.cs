/*
 * Shows a 3D weapon model that the player turns by dragging and swaps with a sliding animation.
 * Two holder transforms alternate through CurrentIdx. Show resets to holder 0 and creates
 * WeaponModel. ExchangeWeapon slides the current holder out and builds WeaponModelAvatar in the
 * other holder, sliding it in. OnModelTweenFinished then destroys the old model, promotes the new
 * one and notifies the weapon view. Orange-quality weapons get a GodWeaponRender that shows their
 * own colours when unlocked and black when locked.
 */
using System;
using UnityEngine;

public class ViewWeaponDisplay : ViewBase {
    /// <summary>
    /// Needs at least two entries, because AutoSpin and the CurrentIdx toggle use indices 0 and 1.
    /// </summary>
    public Transform[] CachedTransfrom;
    protected Spin[] CachedSpin;
    protected int CurrentIdx;

    protected Material _black;
    //UI模型
    protected ResourcePaire WeaponModel;
    protected ResourcePaire WeaponModelAvatar; //展示下个武器的时候使用

    /// <summary>
    /// Target yaw in degrees that the smoothing step eases the active holder toward.
    /// </summary>
    public float ideaAngle;
    /// <summary>
    /// Degrees of yaw for each centimetre of horizontal drag.
    /// </summary>
    public float Sensitivity = 360.0f;
    public float SmoothSpeed = 10.0f;

    public override ViewType TypeDefine { get { return ViewType.WeaponDisplay; }}

    public Transform RotateTrans { get { return CachedTransfrom[CurrentIdx]; } }
    
    /// <summary>
    /// On first access, a slow Y-axis Spin is added to both holders; the active holder's Spin is
    /// returned.
    /// </summary>
    protected Spin AutoSpin {
        get {
            if (CachedSpin == null) {
                CachedSpin = new Spin[2];
                CachedSpin[0] = CachedTransfrom[0].gameObject.AddComponent<Spin>();
                CachedSpin[0].rotationsPerSecond = new Vector3(0, -0.03f, 0);
                
                CachedSpin[1] = CachedTransfrom[1].gameObject.AddComponent<Spin>();
                CachedSpin[1].rotationsPerSecond = new Vector3(0, -0.03f, 0);
            }
            return CachedSpin[CurrentIdx];
        }
    }

    public Material Black {
        get {
            if (!_black) {
                _black = new Material(Shader.Find("Diffuse"));
                _black.color = Color.black;
            }
            return _black;
        }
    }

    private void Update() {
        ProcessTouch();
    }

    protected void ProcessTouch() {
        if (Input.touchCount > 0) {
            var touch = Input.GetTouch(0);
            if (IsInTouchRange(touch.position)) {
                if (touch.deltaPosition.SqrMagnitude() > 0 && touch.phase == TouchPhase.Moved) {
                    // Scales the drag by the ratio of frame time to touch sample time. A zero
                    // touch deltaTime yields NaN or infinity, so the factor falls back to 1.
                    var dt = Time.deltaTime / touch.deltaTime;
                    if (float.IsNaN(dt) || float.IsInfinity(dt))
                        dt = 1.0f;
                    var dx = touch.deltaPosition.x * dt;

                    //屏幕移动的像素距离 => 物品的偏移。 这个是操作系数，固定不变。
                    // Negated so the model turns against the finger's horizontal direction.
                    float targetAngle = -OperationController.Convert(dx, OperationController.DistanceUnit.Pixels,
                        OperationController.DistanceUnit.Centimeters) * Sensitivity;
                    var euler = RotateTrans.eulerAngles;
                    euler.y = Mathf.Lerp(OperationController.NormalizePitch(euler.y + targetAngle),
                        OperationController.NormalizePitch(euler.y + targetAngle), Time.deltaTime * 40);
                    // Only the target is set here; the holder is eased toward it below.
                    ideaAngle = euler.y;
                }
            }
            // Easing runs on every frame with a touch, even outside the touch area, so the model
            // finishes settling. LerpAngle takes the short way across 0/360.
            if (Mathf.Abs(RotateTrans.eulerAngles.y - ideaAngle) > 0.001f) {
                var euler = RotateTrans.eulerAngles;
                RotateTrans.eulerAngles = new Vector3(0, Mathf.LerpAngle(euler.y, ideaAngle, Time.deltaTime * SmoothSpeed), 0);
            }
        } else {
            // Turns the spin back on on any frame without a touch.
            AutoSpin.enabled = true;
        }
    }

    public bool IsInTouchRange(Vector2 touchPos) {
        // For example, on 1920x1080 a touch counts only at x 192–1152 and y 324–864.
        if (touchPos.x < Screen.width * .1f || touchPos.x > Screen.width * .6f) return false;
        if (touchPos.y < Screen.height * .3f || touchPos.y > Screen.height * .8f) return false;
        return true;
    }

    /// <summary>
    /// 传入这种视图显示的类型
    /// </summary>
    public void Show(WeaponArchiveData weapon) {
        base.ShowView();

        CurrentIdx = 0;
        RotateTrans.localRotation = Quaternion.identity;
        RotateTrans.localPosition = Vector3.zero;
        ideaAngle = 0;

        //先回收掉,如果之前就在, 第一次进不走这个逻辑
        if (WeaponModel != null)
            ResourceRecycler.Instance.SafeDestroyUIModel(ref WeaponModel);
        // Also removes a model left over from an exchange that had not finished.
        if (WeaponModelAvatar != null)
            ResourceRecycler.Instance.SafeDestroyUIModel(ref WeaponModelAvatar);

        WeaponModel = ResourceRecycler.Instance.CreateUIModel(weapon.PrototypeData.Model, Vector3.zero, 
            Quaternion.identity, Vector3.one, true, RotateTrans);
        // A missing GodWeaponRender is added before the colour is chosen.
        if (weapon.PrototypeData.Quality == AutoGenerator.WeaponQuality.Orange) {
            // 获取武器的颜色组件
            GodWeaponRender weaponRender = WeaponModel.GameObj.GetComponent<GodWeaponRender>() 
                                         ?? WeaponModel.GameObj.AddComponent<GodWeaponRender>();
            if (weapon.Unlocked)
                weaponRender.SetOrigin();
            else weaponRender.SetBlack();
        }
    }

    /// <summary>
    /// Reapplies the locked or unlocked colours to the shown model, for example after an unlock;
    /// non-orange weapons are left unchanged.
    /// </summary>
    public void RefreshWeapon(WeaponArchiveData cachedData) {
        if (cachedData.PrototypeData.Quality == AutoGenerator.WeaponQuality.Orange) {
            // 获取武器的颜色组件
            GodWeaponRender weaponRender = WeaponModel.GameObj.GetComponent<GodWeaponRender>()
                                    ?? WeaponModel.GameObj.AddComponent<GodWeaponRender>();
            if (cachedData.Unlocked)
                weaponRender.SetOrigin();
            else weaponRender.SetBlack();
        }
    }

    public void ExchangeWeapon(bool isRight, string model, WeaponArchiveData cachedData) {
        // This disables the outgoing holder's spin, because CurrentIdx has not changed yet.
        AutoSpin.enabled = false;
        
        // t1 belongs to the outgoing holder, since it is created before the index switches.
        var t1 = UITweener.Begin<TweenPosition>(RotateTrans.gameObject, 0.5f);
        t1.method = UITweener.Method.EaseOut;
        t1.onFinished.Clear();
        
        // Toggles between the two holders: 0 becomes 1 and 1 becomes 0.
        CurrentIdx++;
        CurrentIdx %= 2;
        RotateTrans.localRotation = Quaternion.identity;
        ideaAngle = 0;
        // The new model stays in WeaponModelAvatar until the slide-in finishes.
        WeaponModelAvatar = ResourceRecycler.Instance.CreateUIModel(model, Vector3.zero,
            Quaternion.identity, Vector3.one, true, RotateTrans);
        if (cachedData.PrototypeData.Quality == AutoGenerator.WeaponQuality.Orange) {
            // 获取武器的颜色组件
            GodWeaponRender weaponRender = WeaponModelAvatar.GameObj.GetComponent<GodWeaponRender>()
                                        ?? WeaponModelAvatar.GameObj.AddComponent<GodWeaponRender>();
            if (cachedData.Unlocked)
                weaponRender.SetOrigin();
            else weaponRender.SetBlack();
        }

        // t2 belongs to the incoming holder; its finish swaps the model references.
        var t2 = UITweener.Begin<TweenPosition>(RotateTrans.gameObject, 0.5f);
        t2.method = UITweener.Method.EaseOut;
        t2.onFinished.Clear();
        EventDelegate.Add(t2.onFinished, OnModelTweenFinished);

        // Going right, the old holder slides to -600 and the new one enters from +600; going left
        // is the mirror image. Setting value places the new holder off-screen before the tween's
        // first update.
        if (isRight) {
            t1.from = Vector3.zero;
            t1.to = new Vector3(-600, 0);
            
            t2.from = new Vector3(600, 0);
            t2.to = Vector3.zero;
            t2.value = new Vector3(600, 0);
        }
        else {
            t1.from = Vector3.zero;
            t1.to = new Vector3(600, 0);

            t2.from = new Vector3(-600, 0);
            t2.to = Vector3.zero;
            t2.value = new Vector3(-600, 0);
        }
    }

    /// <summary>
    /// Runs when the incoming slide ends, so the old model is destroyed only once it is off-screen.
    /// </summary>
    void OnModelTweenFinished() {
        ResourceRecycler.Instance.SafeDestroyUIModel(ref WeaponModel);
        WeaponModel = WeaponModelAvatar;
        WeaponModelAvatar = null;
        ViewWeapon weaponView = UIMainMenuManager.Instance.GetView(ViewType.Weapon) as ViewWeapon;
        weaponView.WeaponExchangeFinish();
    }
}
