/*
 * Defines timed buffs and the object that delivers them. BuffBase adds up elapsed time, and when a
 * positive TotalTime is exceeded it calls Finished, which goes through OnBuffRemove to
 * BuffController.RemoveBuff. A TotalTime of zero or less never expires. BuffBoom is instant: it
 * cuts the player's HP to a tenth and removes itself in BeginBuff. BuffCarrier is the visible
 * pickup: after its drop point's delay it fades in, drifts from the start position to the end
 * position while facing the camera, then fades out and destroys itself.
 */
using AutoGenerator;
using System;
using UnityEngine;

public abstract class BuffBase
{
    protected float TimePassed;

    protected float TotalTime;

    public abstract BuffGenerator.BuffType Type {get;}

    public virtual void Update(float deltaTime)
    {
        TimePassed += deltaTime;
        // A TotalTime of zero or less means no timed expiry. Such a buff ends only when Finished
        // is called some other way.
        if (TotalTime > 0 && TimePassed > TotalTime)
        {
            Finished();
        }
    }

    public virtual void Finished()
    {
        OnBuffRemove();
    }

    public virtual void OnBuffRemove()
    {
        BuffController.Instance.RemoveBuff(this);
    }

    public virtual void BeginBuff()
    {
        
    }
}

public class BuffBoom : BuffBase
{
    public sealed override BuffGenerator.BuffType Type
    {
        get { return BuffGenerator.BuffType.Boom; }
    }

    public override void BeginBuff()
    {
        base.BeginBuff();
        AudioManager.Instance.PlayClip("boom_big_0", AudioManager.AudioType.sfx, false, 1f, false);
        // Cuts player HP to 10%: for example, 80 becomes 8.
        Player.Instance.Hp *= 0.1f;
        UIBattleManager.Instance.RefreshPlayerHp();
        // Removes itself straight away, so the effect happens once and no timer runs.
        this.Finished();
    }
}

public class BuffCarrier : MonoBehaviour
{
    private const string ModelName = "BuffCarrier";

    private ResourcePaire Model;

    protected float PassedTime;

    protected Vector3 MoveDir;

    public BuffGenerator.BuffType Type;

    protected BuffPoint DropPoint;

    void Update()
    {
        if (DropPoint)
        {
            PassedTime += GameTimer.Instance.DeltaTime;
            // The carrier stays invisible until its drop point's delay has passed. The model is
            // created on the first frame after that.
            if (DropPoint.DelayTime < PassedTime)
            {
                if (Model == null)
                {
                    Model = ResourceRecycler.Instance.CreateModel(ModelName, Vector3.zero, Quaternion.identity, Vector3.one, true, this.transform);

                    TweenObjectAlpha tween = UITweener.Begin<TweenObjectAlpha>(Model.GameObj, 0.5f);
                    // Setting value to the starting alpha applies it at once, so the model does
                    // not show at full opacity before the fade-in begins.
                    tween.value = 0.1f;
                    tween.from = 0.1f;
                    tween.to = 1f;

                    var icon = Model.GameObj.GetComponent<BuffIcon>();
                    if (icon)
                    {
                        icon.Icon.material.color = Color.white;
                        icon.SetTextureByType(Type);
                    }

                    CharacterGuideManager.Instance.changeGuideTarget(transform, transform);
                }

                Move();

                // Fades out within about 0.32 units of the end point, since the square of the
                // distance is compared with 0.1.
                if (Vector3.SqrMagnitude(DropPoint.EndPosition - this.transform.position) < 0.1f)
                {
                    FadeOut();
                }
            }
        }
    }

    public void DestroyCarrier()
    {
        CharacterGuideManager.Instance.removeGuideCharacter(this.transform);
        ResourceRecycler.Instance.SafeDestroyModel(ref Model);
        Destroy(gameObject);
    }

    public void FadeOut()
    {
        TweenObjectAlpha tween = UITweener.Begin<TweenObjectAlpha>(Model.GameObj, 0.5f);
        tween.from = 1f;
        tween.to = 0.1f;
        // Clears any earlier listeners so that only DestroyCarrier runs when this fade ends.
        tween.onFinished.Clear();
        EventDelegate.Add(tween.onFinished, DestroyCarrier);

        var icon = Model.GameObj.GetComponent<BuffIcon>();
        if (icon)
        {
            TweenObjectAlpha tweenIcon = UITweener.Begin<TweenObjectAlpha>(icon.gameObject, 0.5f);
            tweenIcon.from = 1f;
            tweenIcon.to = 0.1f;
        }

        // Clearing DropPoint stops Update, so the fade-out starts only once and the carrier no
        // longer moves.
        DropPoint = null;
    }

    void Move()
    {
        // Moves 1 unit per second of game time along the fixed direction worked out in
        // BeginDropBuff.
        this.transform.Translate(GameTimer.Instance.DeltaTime * 1f * MoveDir, Space.World);

        this.transform.LookAt(Camera.main.transform.position, Vector3.up);
    }

    public void BeginDropBuff(BuffGenerator.BuffType type, BuffPoint bp)
    {
        this.Type = type;
        this.DropPoint = bp;
        // The direction is fixed once, from the start to the end of the drop point, and the
        // carrier is placed at the start.
        MoveDir = (DropPoint.EndPosition - DropPoint.BeginPosition).normalized;
        this.transform.position = bp.BeginPosition;
    }
}
