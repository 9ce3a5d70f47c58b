/*
 * Runs a treasure-box reward screen: the closed box shakes, then one reward widget per roll flies
 * from above the box into a slot. DoLottery rolls each reward through TreasureBoxAlgorithm,
 * credits it to Player.Instance at once and spawns its widget; only the widget created last
 * carries the callback that sets AnimationFinished. That flag gates the open and okay buttons, so
 * clicks are ignored until the last widget has scaled in. Spawned widgets are kept in ModelList
 * and returned to ResourceRecycler before each new lottery or Show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ViewTreasureBoxBattle : ViewBase
{
    public UISprite TreasureBg;
    public UISprite BoxClosed;
    public UISprite BoxOpened;
    public Transform BoxRoot;
    public Transform BtnOpen;

    /// <summary>
    /// Widget slots under BoxRoot. A single reward uses the centre slot at index 2; in a
    /// multi-reward lottery, reward idx goes to slot idx.
    /// </summary>
    private static readonly Vector3[] NormalPositions = new Vector3[]
	{
		new Vector3(-240.0f, -40.0f),
		new Vector3(-120.0f, -40.0f),
		new Vector3(0.0f, -150.0f),
		new Vector3(120.0f, -40.0f),
		new Vector3(240.0f, -40.0f),
	};

    /// <summary>
    /// Reward count of the running lottery. FillWidget reads it to pick slots and to find the last
    /// widget.
    /// </summary>
    protected int BoxCount;
    protected List<ResourcePaire> ModelList = new List<ResourcePaire>();

    public override ViewType TypeDefine
    {
        get { return ViewType.TreasureBoxBattle; }
    }

    public override void CloseView()
    {
        base.CloseView();
    }

    protected override void OnInit()
    {
        base.OnInit();
    }

    /// <summary>
    /// Resets to the closed box with the open button visible and clears widgets left from an
    /// earlier lottery; AnimationFinished is left unchanged.
    /// </summary>
    public void Show()
    {
        ShowView();
        BoxClosed.gameObject.SetActive(true);
        TreasureBg.gameObject.SetActive(false);
        BoxOpened.gameObject.SetActive(false);
        BtnOpen.gameObject.SetActive(true);

        RecycleModels();
    }

    public void OpenBoxClicked()
    {
        if (!AnimationFinished)
        {
            return;
        }

        // DoLottery has already credited the rewards, so the archive is saved at once, before the
        // animation plays.
        DoLottery(1);
        Player.Instance.SaveArchive();
    }

    public void DoLottery(int count)
    {
        RecycleModels();

        // Must be set before the loop below, because FillWidget reads BoxCount.
        BoxCount = count;
        // Set back to true only when the last widget's scale tween ends, which blocks further
        // clicks in the meantime.
        AnimationFinished = false;

        BoxClosed.gameObject.SetActive(true);
        TreasureBg.gameObject.SetActive(false);
        BoxOpened.gameObject.SetActive(false);
        BtnOpen.gameObject.SetActive(false);

        AudioManager.Instance.PlayClip("openbox_01");

        // A 0.8 s bounce rotation of the closed box. When it ends, OnShackFinish swaps in the
        // opened box and the background.
        var tweenR = UITweener.Begin<TweenRotation>(BoxClosed.gameObject, 0.8f);
        tweenR.delay = 0f;
        tweenR.from = new Vector3(0f, 0f, 0f);
        tweenR.to = new Vector3(0f, 0f, 10f);
        tweenR.method = UITweener.Method.BounceOut;
        // Clearing first stops repeated lotteries from stacking OnShackFinish callbacks on the
        // reused tween.
        tweenR.onFinished.Clear();
        EventDelegate.Add(tweenR.onFinished, OnShackFinish);

        for (var i = 0; i < count; i++)
        {
            TreasureBoxAlgorithm.TreasureType treasureType;
            int treasureCount;

            // Each roll is applied to the player before its widget exists, so the reward counts
            // even if the screen closes early.
            TreasureBoxAlgorithm.OpenTreasureBox(out treasureType, out treasureCount);

            ProcessTreasure(treasureType, treasureCount);

            FillWidget(i, treasureType, treasureCount, count);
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
                // Any other type throws, which also ends the rest of the DoLottery loop.
                throw new ArgumentOutOfRangeException("type");
        }
    }

    private void FillWidget(int idx, TreasureBoxAlgorithm.TreasureType treasureType, int treasureCount, int totalCount)
    {
        ResourcePaire pair = null;
        TreasureWidget widget = null;
        pair = ResourceRecycler.Instance.CreateUIModel("TreasureWidgetBattle", Vector3.zero, Quaternion.identity, Vector3.one, true, BoxRoot);
        widget = pair.GameObj.GetComponent<TreasureWidget>();

        widget.FillData(treasureType, treasureCount);

        ModelList.Add(pair);

        // Widgets appear in turn, after 1.5 s plus 0.3 s per index. With five rewards the last one
        // starts at 2.7 s, well after the 0.8 s shake.
        widget.AnimDelay.SetDelay(1.5f + idx * 0.3f, false);

        var tweenP = UITweener.Begin<TweenPosition>(widget.gameObject, 0.5f);
        // Setting value and from to (0,178,0) starts the widget above the slots, and it moves down
        // to its slot.
        tweenP.value = new Vector3(0, 178, 0);
        tweenP.from = tweenP.value;
        tweenP.to = GetBoxPosition(BoxCount, idx);
        tweenP.method = UITweener.Method.EaseInOut;
        tweenP.delay =1.5f + idx * 0.3f;

        var tweenS = UITweener.Begin<TweenScale>(widget.gameObject, 0.5f);
        tweenS.value = Vector3.zero;
        tweenS.from = tweenS.value;
        tweenS.to = Vector3.one;
        tweenS.method = UITweener.Method.EaseInOut;
        tweenS.delay = 1.5f + idx * 0.3f;
        tweenS.onFinished.Clear();

        // The last widget starts last and has the same 0.5 s duration as the others, so its scale
        // finish marks the end of the whole animation.
        if (idx == BoxCount - 1)
        {
            EventDelegate.Add(tweenS.onFinished, OnLotteryAnimationFinished);
        }
    }

    private void OnLotteryAnimationFinished()
    {
        AnimationFinished = true;
    }

    private void RecycleModels()
    {
        foreach (ResourcePaire pair in ModelList)
        {
            // A foreach variable can't be passed by ref, so a local copy is handed to
            // SafeDestroyUIModel.
            ResourcePaire tmp = pair;
            ResourceRecycler.Instance.SafeDestroyUIModel(ref tmp);
        }
        ModelList.Clear();
    }

    private static Vector3 GetBoxPosition(int total, int idx)
    {
        // For example, total 1 gives (0,-150), and total 5 with idx 0 gives (-240,-40).
        if (total == 1)
        {
            return NormalPositions[2];
        }
        else
        {
            return NormalPositions[idx];
        }
    }

    public void OnOkayClicked()
    {
        if (!AnimationFinished)
        {
            return;
        }

        // Hands over to the challenge-success view, then closes this one.
        var view = UIBattleManager.Instance.GetView(ViewType.ChallengSuccess) as ViewChallengSuccess;
        view.Show();
        CloseView();
    }
}
