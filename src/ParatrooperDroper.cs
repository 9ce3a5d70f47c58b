/*
 * Flies an enemy in a straight line from a drop point's begin position to its end position,
 * creating a parachute model on the first frame and fading it in. BeginDropSoldier must be called
 * first, since Update does nothing while no point is held. On landing, FadeOut fades the
 * parachute, tells the enemy AI to attack and drops the point, and the model is destroyed when
 * that fade ends.
 */
using UnityEngine;


public class ParatrooperDroper : MonoBehaviour
{
    private const string ModelName = "Parachute";
    private const float DieSpeed = 10f;
    private const float NormalSpeed = 1f;
    ResourcePaire ParachuteModel;////降落伞模型
    protected float PassedTime;
    protected Vector3 MoveDir;
    protected ParatrooperPoint DropPoint;
    protected bool IsDeadAir;


    void Update()
    {
        if (DropPoint)
        {
            PassedTime += GameTimer.Instance.DeltaTime;

            // Created only once per drop; a soldier killed before the first frame never gets one.
            if (ParachuteModel == null && false == IsDeadAir)
            {
                Transform parent = null;

                GroundEnemyAIBase gEA = GetComponent<GroundEnemyAIBase>();
                if (gEA)
                {
                    parent = gEA.GetParaRoot();
                }
                if (parent == null)
                {
                    parent = this.transform;
                }

                ParachuteModel = ResourceRecycler.Instance.CreateModel(
                    ModelName,
                    Vector3.zero,
                    Quaternion.identity,
                    Vector3.one,
                    true,
                    parent);

                // Fades from 0.1 to full opacity over 0.5 seconds.
                TweenObjectAlpha ta = UITweener.Begin<TweenObjectAlpha>(ParachuteModel.GameObj,0.5f);
                ta.value = 0.1f;
                ta.from = 0.1f;
                ta.to = 1f;
            }
            Move();
            //降到着陆点
            if (Vector3.SqrMagnitude(DropPoint.EndPosition - this.transform.position) < 0.1f)
            {
                // Landing counts within 0.1 squared distance (about 0.32 units), then snaps
                // exactly onto the point.
                this.transform.position = DropPoint.EndPosition;
                FadeOut();
            }
        }
    }

    public void DestroyModel()
    {
        ResourceRecycler.Instance.SafeDestroyModel(ref ParachuteModel);
    }

    public void RecycleWayPoint()
    {
        if (DropPoint)
        {
            ParatrooperWayPointMgr.Instance.RecyclePoint(DropPoint);
            DropPoint = null;
        }
    }

    public void FadeOut()
    {
        if (ParachuteModel == null)
            return;
        TweenObjectAlpha ta = UITweener.Begin<TweenObjectAlpha>(ParachuteModel.GameObj, 0.5f);
        ta.from = 1f;
        ta.to = 0.1f;

        // Cleared so DestroyModel is the only handler when this fade finishes.
        ta.onFinished.Clear();
        EventDelegate.Add(ta.onFinished,DestroyModel);
        GroundEnemyAIBase gEA = GetComponent<GroundEnemyAIBase>();
        gEA.SetEndDroppingStartAttack();

        // With no point, Update stops moving the soldier.
        DropPoint = null;
    }

    void Move()
    {
        if (IsDeadAir)
        {
            // Dead soldiers fall ten times faster.
            this.transform.Translate(GameTimer.Instance.DeltaTime * DieSpeed * MoveDir, Space.World);
        }
        else
        {
            this.transform.Translate(GameTimer.Instance.DeltaTime * NormalSpeed * MoveDir, Space.World);
        }
        // Keeps the soldier facing the main camera.
        this.transform.LookAt(Camera.main.transform.position, Vector3.up);
    }

    public void BeginDropSoldier(ParatrooperPoint bp)
    {
        DropPoint = bp;
        // For begin (0,10,0) and end (0,0,0) this gives (0,-1,0), a ten-second fall at normal
        // speed.
        MoveDir = (DropPoint.EndPosition - DropPoint.BeginPosition).normalized;
        this.transform.position = bp.BeginPosition;
    }

    public void Die()
    {
        IsDeadAir = true;
    }
}
