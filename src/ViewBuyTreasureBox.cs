/*
 * Treasure box shop view. RefreshView runs every frame and shows either the free open, with its
 * remaining count, or the price with a countdown to the next free open, using
 * Player.TreasureBoxArchive. One box uses a free open when at least 600 seconds have passed since
 * the last one and free opens remain; otherwise it costs 2980 coins, and five boxes cost 11980.
 * DoLottery rolls each box, credits the prize to Player at once, and spawns a TreasureWidget that
 * flies out after a shake. AnimationFinished stays false until the last widget's scale tween ends,
 * which blocks the buttons and closing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewBuyTreasureBox : ViewBase
{
    public override ViewType TypeDefine
    {
        get
        {
            return ViewType.BuyTreasureBox;
        }
    }

    public Transform PriceRoot;
    public Transform FreeRoot;

    public UILabel TimeLeft;

    public UISprite TreasureBg;
    public UISprite BoxClosed;
    public UISprite BoxOpened;
    public Transform OpenBtnsRoot;
    public Transform BtnOk;
    public Transform BoxRoot;

    /// <summary>
    /// Number of boxes in the current lottery; FillWidget uses it to place widgets and to find the
    /// last one.
    /// </summary>
    protected int BoxCount;

    public UILabel Coin;

    /// <summary>
    /// Five slots along y = -80; a single box uses the middle slot.
    /// </summary>
    private static readonly Vector3[] NormalPositions = new Vector3[]
    { 
        new Vector3(-240, -80, 0),
        new Vector3(-120, -80, 0),
        new Vector3(0, -80, 0),
        new Vector3(120, -80, 0),
        new Vector3(240, -80, 0),
    };

    /// <summary>
    /// Widgets spawned by the current lottery, handed back to ResourceRecycler by RecycleModels.
    /// </summary>
    protected List<ResourcePaire> ModelList = new List<ResourcePaire>();

    public override void CloseView()
    {
        // This check also matters here because the main UI would otherwise reappear even when
        // base.CloseView refuses to close.
        if (!AnimationFinished) return;
        base.CloseView();
        var view = UIMainMenuManager.Instance.GetView(ViewType.MainUI) as ViewMainUI;
        view.Show(false,false);
    }

    protected override void OnInit()
    {
        base.OnInit();
    }

    public void Show()
    {
        ShowView();
        RefreshView();

        TreasureBg.gameObject.SetActive(false);
        BoxOpened.gameObject.SetActive(false);
        BoxClosed.gameObject.SetActive(true);
        BoxClosed.transform.localRotation = Quaternion.identity;
        RecycleModels();
        RefreshCoin();
        // Resets the buttons, so the view always opens with the open buttons showing and Ok
        // hidden.
        OnOkClicked();
    }

    public void Update()
    {
        RefreshView();
    }

    protected void RefreshView()
    {
        var archive = Player.Instance.TreasureBoxArchive;
        // Called before the free-open fields are read, both here and in OnBuyOnePrimeBox.
        archive.CheckFreeLeftInfo();
        var curNow = GameTimer.SystemNowTimeStamp;

        if (archive.PrimeFreeTimesleft > 0)
        {
            // The timestamp difference is read as TimeSpan ticks, and 600 seconds is ten minutes.
            var timeSpan = new System.TimeSpan(curNow - archive.LastPrimeFreeTimestamp);
            if (timeSpan.TotalSeconds > 600)
            {
                PriceRoot.gameObject.SetActive(false);
                FreeRoot.gameObject.SetActive(true);
                TimeLeft.text = string.Format("今日剩余免费次数：{0}次（每日5次)", archive.PrimeFreeTimesleft);

            }
            else
            {
                PriceRoot.gameObject.SetActive(true);
                FreeRoot.gameObject.SetActive(false);
                TimeLeft.gameObject.SetActive(true);
                // The countdown is ten minutes minus the elapsed time. For example, 4m30s elapsed
                // shows 00:05:30.
                timeSpan = new System.TimeSpan(0, 0, 10, 0) - timeSpan;
                TimeLeft.text = string.Format("{0}:{1}:{2}后免费", timeSpan.Hours.ToString("00"), timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"));
            }
        }
        else
        {
            PriceRoot.gameObject.SetActive(true);
            FreeRoot.gameObject.SetActive(false);
            TimeLeft.text = "今日免费次数已用完";
        }
    }

    public void OnBuyOnePrimeBox()
    {
        if (!AnimationFinished) return;

        var archive = Player.Instance.TreasureBoxArchive;
        archive.CheckFreeLeftInfo();
        var curNow = GameTimer.SystemNowTimeStamp;
        // A free open needs both the 600-second gap and a free open remaining; failing either
        // falls through to paying coins.
        if (GameTimer.TimeSpanSeconds(curNow, archive.LastPrimeFreeTimestamp) >= 600 && archive.PrimeFreeTimesleft > 0)
        {
            archive.PrimeFreeTimesleft--;
            archive.LastPrimeFreeTimestamp = GameTimer.SystemNowTimeStamp;

            DoLottery(1);
            Player.Instance.SaveArchive();
        }
        else if (Player.Instance.Coin > 2980)
        {
            Player.Instance.Coin -= 2980;
            DoLottery(1);
            Player.Instance.SaveArchive();
        }
        else
        {
            MessageBoxManager.ShortOfCoin();
        }
    }

    public void OnOkClicked()
    {
        if (!AnimationFinished) return;
        BtnOk.gameObject.SetActive(false);
        OpenBtnsRoot.gameObject.SetActive(true);
        RecycleModels();

        BoxClosed.gameObject.SetActive(true);
        TreasureBg.gameObject.SetActive(false);
        BoxOpened.gameObject.SetActive(false);
        BoxClosed.transform.localRotation = Quaternion.identity;
    }

    public void OnBuyFivePrimeBox()
    {
        if (!AnimationFinished) return;
        if (Player.Instance.Coin > 11980)
        {
            Player.Instance.Coin -= 11980;
            DoLottery(5);
            Player.Instance.SaveArchive();
        }
        else
        {
            MessageBoxManager.ShortOfCoin();
        }
    }

    public void DoLottery(int count)
    {
        RecycleModels();
        BoxCount = count;
        // Blocks the buy, Ok and close actions until OnLotteryAnimationFinished runs.
        AnimationFinished = false;
        BoxClosed.gameObject.SetActive(true);
        TreasureBg.gameObject.SetActive(false);
        BoxOpened.gameObject.SetActive(false);
        OpenBtnsRoot.gameObject.SetActive(false);

        AudioManager.Instance.PlayClip("openbox_01", AudioManager.AudioType.sfx, false, 1, false);
        // Rocks the closed box from 0 to 10 degrees on z over 0.8 s. OnShackFinish then swaps in
        // the opened box.
        var anim = UITweener.Begin<TweenRotation>(BoxClosed.gameObject, 0.8f);
        anim.delay = 0f;
        anim.from = new Vector3(0, 0, 0);
        anim.to = new Vector3(0, 0, 10);
        anim.method = UITweener.Method.BounceOut;
        anim.onFinished.Clear();

        EventDelegate.Add(anim.onFinished, OnShackFinish);

        // Prizes are rolled and added to Player before any animation plays; the callers save the
        // archive after DoLottery returns.
        for (int i = 0; i < count; i++)
        {
            TreasureBoxAlgorithm.TreasureType type;
            int treasureCount;
            TreasureBoxAlgorithm.OpenTreasureBox(out type, out treasureCount);
            ProcessTreasure(type, treasureCount);
            FillWidget(i, type, treasureCount, count);
        }
    }

    private void OnShackFinish()
    {
        BoxOpened.gameObject.SetActive(true);
        BoxClosed.gameObject.SetActive(false);
        TreasureBg.gameObject.SetActive(true);
    }

    protected void ProcessTreasure(TreasureBoxAlgorithm.TreasureType type, int count)
    {
        switch (type)
        {
            case TreasureBoxAlgorithm.TreasureType.Aoe:
                Player.Instance.Aoe += count;
                break;
            case TreasureBoxAlgorithm.TreasureType.AutoAim:
                Player.Instance.AutoAim += count;
                break;
            case TreasureBoxAlgorithm.TreasureType.Coin:
                Player.Instance.Coin += count;
                break;
            case TreasureBoxAlgorithm.TreasureType.Life:
                Player.Instance.Lifes += count;
                break;
            default:
                throw new System.ArgumentOutOfRangeException("type");
        }
    }

    private void FillWidget(int idx, TreasureBoxAlgorithm.TreasureType treasureType, int treasureCount, int totalCount)
    {
        ResourcePaire paire = null;
        TreasureWidget widget = null;
        paire = ResourceRecycler.Instance.CreateUIModel("TreasureWidgetBattle", Vector3.zero, Quaternion.identity, Vector3.one, true, BoxRoot);
        widget = paire.GameObj.GetComponent<TreasureWidget>();
        widget.FillData(treasureType, treasureCount);
        ModelList.Add(paire);

        // Each widget starts 0.3 s after the previous one, from 1.5 s. For example, index 2 starts
        // at 2.1 s.
        widget.AnimDelay.SetDelay(1.5f + idx * 0.3f, true);

        var position = UITweener.Begin<TweenPosition>(widget.gameObject, 0.5f);
        // Each widget flies from (0, 178) to its slot while growing from zero to full size.
        position.value = new Vector3(0, 178, 0);
        position.from = position.value;
        position.to = GetBoxPosition(BoxCount, idx);
        position.method = UITweener.Method.EaseInOut;
        position.delay = 1.5f + idx * 0.3f;

        var scale = UITweener.Begin<TweenScale>(widget.gameObject, 0.5f);
        scale.value = Vector3.zero;
        scale.from = scale.value;
        scale.to = Vector3.one;
        scale.method = UITweener.Method.EaseInOut;
        scale.delay = 1.5f + idx * 0.3f;
        scale.onFinished.Clear();
        // Only the last widget's scale tween ends the lottery, because its delay is the longest.
        if (idx == BoxCount - 1)
        {
            EventDelegate.Add(scale.onFinished, OnLotteryAnimationFinished);
        }
    }

    private void OnLotteryAnimationFinished()
    {
        AnimationFinished = true;
        BtnOk.gameObject.SetActive(true);
    }

    private void RecycleModels()
    {
        foreach (ResourcePaire paire in ModelList)
        {
            // The foreach variable is copied because it cannot be passed by ref.
            var tempPaire = paire;
            ResourceRecycler.Instance.SafeDestroyUIModel(ref tempPaire);
        }
        ModelList.Clear();
    }

    private static Vector3 GetBoxPosition(int total, int idx)
    {
        // One box goes to the centre (0, -80); otherwise the index picks the slot, so five boxes
        // fill slots 0 to 4.
        if (total == 1)
        {
            return NormalPositions[2];
        }
        return NormalPositions[idx];
    }

    public void RefreshCoin()
    {
        Coin.text = Player.Instance.Coin.ToString();
    }
}
