/*
 * Base for enemies: spawning registers the enemy with the enemy controller, and dying unregisters
 * it and refreshes level progress, optionally adding DropCoin to both the player's coins and the
 * controller's tally. Damage feedback either shows the head-hit message box again or spawns a
 * floating damage number at AimCenter; this class leaves Hp unchanged on a hit.
 */
using UnityEngine;
using System;

public class EnemyBase : HitAble
{
    protected EncryptData<float> Hp;
    protected Transform CachedAim;

    public virtual Transform AimCenter
    {
        get { return CachedAim; }
    }

    /// <summary>
    /// Zero here, so a subclass that does not override this drops no coins.
    /// </summary>
    protected virtual int DropCoin
    {
        get { return 0; }
    }

    public override void OnDemage(float damage, bool isHitDirect, bool isHeadHit)
    {
        if (isHeadHit)
        {
            MsgHeadHit msgHeadHit = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.HeadHit) as MsgHeadHit;
            if (msgHeadHit != null)
            {
                // An already visible box is deactivated first, so each head hit shows it again
                // from an inactive state.
                if (msgHeadHit.gameObject.activeSelf)
                {
                    msgHeadHit.gameObject.SetActive(false);
                }

                msgHeadHit.Show(string.Empty);
            }
        }
        else
        {
            DamageValue pEffect = DamageValue.CreateEffect();
            // A hit of exactly EXPLOSION_FIXED_DAMAGE shows a random 15000 to 19999 in place of the raw number.
            if (damage == StaticData.EXPLOSION_FIXED_DAMAGE)
            {
                int demage = UnityEngine.Random.Range(15000, 20000);
                pEffect.FillData(demage, AimCenter.position, OperationController.Instance.MainCamera);
            }
            else
            {
                // Damage is floored for display, so a hit of 12.9 shows as 12.
                pEffect.FillData((int)Mathf.Floor(damage), AimCenter.position, OperationController.Instance.MainCamera);
            }
        }
    }

    public virtual void OnSpawn()
    {
        EnemyController.Instance.AddEnemyInScene(this);
    }

    public virtual void OnDie(bool addCoin)
    {
        EnemyController.Instance.RemoveEnemyInScene(this);
        EnemyController.Instance.RefreshLevelProcess();

        if(addCoin)
        {
            Player.Instance.Coin += DropCoin;
            EnemyController.Instance.DropCoin += DropCoin;
        }
    }
}
