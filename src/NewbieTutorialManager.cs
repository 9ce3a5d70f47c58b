using System.Collections.Generic;
using AutoGenerator;
using DatabaseExporter;
using UnityEngine;

/// <summary>
/// 新手引导: runs the tutorial events of the TutorialData table. Events go strictly in EventID order:
/// the next pending event starts when its first node's trigger condition is checked; its later
/// nodes follow one another as each finishes. Progress is the last finished event and node, kept
/// in the player's TutorialArchiveData and saved at every finished node, so a restart resumes at
/// the first unfinished node of the event that was running.
/// </summary>
public class NewbieTutorialManager
{
    private static NewbieTutorialManager _inst = null;
    public static NewbieTutorialManager Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = new NewbieTutorialManager();
            }
            return _inst;
        }
    }

    private List<TutorialData> nodes;
    // The node on screen, and the overlay showing it (destroyed with its scene).
    private TutorialData currentNode;
    private ViewTutorialManager currentView;
    // Battle time is stopped while a battle button is being shown.
    private bool pausedGame;

    private NewbieTutorialManager()
    {
        nodes = new List<TutorialData>(DataBaseManager.Instance.TutorialDataRecords);
        nodes.Sort((a, b) => a.NodeID.CompareTo(b.NodeID));
    }

    private TutorialArchiveData Archive
    {
        get { return Player.Instance.TutorialArchive; }
    }

    /// <summary>
    /// The tutorial level (chapter 1, level 1) is pending while any event it triggers is unfinished.
    /// </summary>
    public bool NeedLoadTutorialLevel
    {
        get
        {
            return !IsEventFinished(NodeTriggerCondition.UnlockAim) ||
                !IsEventFinished(NodeTriggerCondition.TwoLevelTwoWave) ||
                !IsEventFinished(NodeTriggerCondition.TwoLevelFourWave);
        }
    }

    //换枪按钮在换枪引导前隐藏
    public bool NeedShowChangeGunTutorial
    {
        get { return !IsEventFinished(NodeTriggerCondition.TwoLevelTwoWave); }
    }

    //空袭按钮在空袭引导前隐藏
    public bool NeedShowAoeTutorial
    {
        get { return !IsEventFinished(NodeTriggerCondition.TwoLevelFourWave); }
    }

    /// <summary>
    /// True when the next event waits for the main menu, so the menu must not reopen the level select.
    /// </summary>
    public bool needShowMainUI()
    {
        TutorialData node = PendingNode();
        return node != null && EventTrigger(node) == NodeTriggerCondition.ToMainMenu;
    }

    /// <summary>
    /// Shows the pending node when its event starts on this condition. True while a node of that
    /// event is on screen, so the caller skips its own popups.
    /// </summary>
    public bool checkTutorial(NodeTriggerCondition condition)
    {
        if (currentNode != null && currentView == null)
        {
            // The overlay went with its scene; the node is shown again when its event next triggers.
            currentNode = null;
            pausedGame = false;
        }
        if (currentNode != null)
        {
            return EventTrigger(currentNode) == condition;
        }
        TutorialData node = PendingNode();
        if (node == null || EventTrigger(node) != condition)
        {
            return false;
        }
        return showNode(node);
    }

    /// <summary>
    /// The node on screen is done: progress is saved, the screen restored (a clicked target gets
    /// the click passed on) and the event's next node, if any, shown.
    /// </summary>
    public void finishCurrentNode()
    {
        if (currentNode == null)
        {
            return;
        }
        TutorialData node = currentNode;
        currentNode = null;
        currentView = null;

        Archive.TutorialFinishNodeID = node.NodeID;
        TutorialData next = PendingNode();
        if (next == null || next.EventID != node.EventID)
        {
            Archive.TutorialFinishEventID = node.EventID;
        }
        Player.Instance.SaveArchive();

        if (pausedGame)
        {
            pausedGame = false;
            GameTimer.Instance.OnResume();
        }
        TutorialTarget target = GetTarget(node.CheckTarget);
        if (node.AnimationType == NodeAnimationType.ClickAnim && target != null)
        {
            target.stopTutorial();
        }

        if (next != null && next.EventID == node.EventID && currentNode == null)
        {
            showNode(next);
        }
    }

    private bool showNode(TutorialData node)
    {
        if (ViewTutorialRoot.Instance == null)
        {
            return false;
        }
        TutorialTarget target = GetTarget(node.CheckTarget);
        if (target == null && node.AnimationType == NodeAnimationType.ClickAnim && node.CheckTarget != NodeCheckTarget.PingMu)
        {
            // The target is not on this screen.
            return false;
        }

        if (node.CheckTarget == NodeCheckTarget.ChangeGunButton || node.CheckTarget == NodeCheckTarget.AoeButton)
        {
            if (node.CheckTarget == NodeCheckTarget.ChangeGunButton)
            {
                UIBattleManager.Instance.showChangeButton();
            }
            else
            {
                UIBattleManager.Instance.showAoeButton();
            }
            GameTimer.Instance.OnPause();
            pausedGame = true;
        }

        Vector3 position = target != null ? target.getColliderPosition() : ParsePosition(node.Position);
        currentNode = node;
        currentView = ViewTutorialManager.Instance;
        currentView.showNodeTutorial(node.AnimationType, position, node.LabelText, node.TipText, node.DefinePosition, node.MMPosition, target);
        return true;
    }

    // The first node after the last finished one, null when the tutorial is over.
    private TutorialData PendingNode()
    {
        int finished = Archive.TutorialFinishNodeID;
        foreach (TutorialData node in nodes)
        {
            if (node.NodeID > finished)
            {
                return node;
            }
        }
        return null;
    }

    // An event starts on its first node's condition.
    private NodeTriggerCondition EventTrigger(TutorialData node)
    {
        return nodes.Find(tmp => tmp.EventID == node.EventID).TriggerCondition;
    }

    // An event that the table does not hold counts as finished.
    private bool IsEventFinished(NodeTriggerCondition condition)
    {
        TutorialData first = nodes.Find(tmp => tmp.TriggerCondition == condition);
        return first == null || first.EventID <= Archive.TutorialFinishEventID;
    }

    private TutorialTarget GetTarget(NodeCheckTarget checkTarget)
    {
        TutorialTarget target = null;
        if (ViewTutorialRoot.Instance != null)
        {
            ViewTutorialRoot.Instance.TargetDictionary.TryGetValue(checkTarget, out target);
        }
        return target;
    }

    // "x,y" in world units; empty is the screen centre.
    private static Vector3 ParsePosition(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Vector3.zero;
        }
        string[] parts = text.Split(',');
        return new Vector3(float.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture),
            float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), 0);
    }
}
