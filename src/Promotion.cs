/*
 * Shows a rotating discounted-item offer. InitPanel opens the panel, schedules its sounds and
 * picks an item slot from the days since the player's last attendance. The purchase button opens
 * the money box for that slot, and its success callback hides the promotion entry and closes the
 * panel. InitPanel must run before a purchase so that CurrentItemIdx is set.
 */
using UnityEngine;
using System;

public class Promotion : MonoBehaviour
{
	public UIButton closeBtn;
	public UIButton purchase;
	public UISprite itemSprite;
	public GameObject[] icons;
    public GameObject promotionBtn;
	public ItemInfo curPurchaseItem;
	
	private Action variableChangeAction;
	protected int CurrentItemIdx;

	public void InitPanel()
	{
		gameObject.SetActive(true);

        Invoke("Play1stSound", 0.45f);
        Invoke("Play1stSound", 0.66f);
        Invoke("Play2ndSound", 0.86f);
        // The slot cycles through 1 to 4 for a non-negative sum: 5 days with itemPromotionIndex 1
        // gives (5+1-1)%4+1 = 2. icons needs at least four entries.
        CurrentItemIdx = GameTimer.TimeSpanDays(GameTimer.SystemNowTimeStamp, Player.Instance.lastTokeAttendanceTime) + Player.Instance.itemPromotionIndex - 1;
        CurrentItemIdx %= 4;
        CurrentItemIdx++;
		if(GetSpriteNameByIndex(CurrentItemIdx, out curPurchaseItem))
		{
			itemSprite.spriteName = curPurchaseItem.spriteName;
			
			for(int i = 0; i < icons.Length; i++)
			{
				icons[i].SetActive(false);
			}
			
			icons[CurrentItemIdx-1].SetActive(true);
		}
	}
	
	public bool GetSpriteNameByIndex(int index, out ItemInfo item)
	{
		item = new ItemInfo();
		item.spriteName = MsgMoney.GetIcon(MsgMoney.ChargeType.BuyOffPrice, (MsgMoney.OffPriceSubType)index);
		// Returns false when no icon name exists for the subtype, in which case InitPanel leaves
		// the sprite and icons unchanged.
		return !string.IsNullOrEmpty(item.spriteName);
	}
	
	private void OnPurchaseSucess()
	{
		promotionBtn.SetActive(false);
		
		if(variableChangeAction != null)
		{
			variableChangeAction();
		}
		
		OnCloseBtnClicked();
	}

	private void Play1stSound()
    {
        AudioManager.Instance.PlayClip("popup", AudioManager.AudioType.sfx, false);
    }
    private void Play2ndSound()
    {
		AudioManager.Instance.PlayClip("openbox_02", AudioManager.AudioType.sfx, false);
    }

	public void OnCloseBtnClicked()
	{
		gameObject.SetActive(false);
	}

    public void OnPurchaseBtnClicked()
    {
		MsgMoney msgMoney = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Money) as MsgMoney;
        msgMoney.Show(MsgMoney.ChargeType.BuyOffPrice, new MsgMoney.OnBtnClicked(OnPurchaseSucess), null, (MsgMoney.OffPriceSubType)CurrentItemIdx);
    }

	#region
	public struct ItemInfo
	{
		public string spriteName;
	}
	#endregion
}
