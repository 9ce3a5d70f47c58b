using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trailer dialog, created lazily from a prefab under the current manager's message box root (main
/// menu or battle). Its lines show one by one; a tap finishes the line being typed, else goes on,
/// and the finish callback runs after the last line.
/// </summary>
public class ViewTrailerManager : MonoBehaviour
{
    protected static ViewTrailerManager _Instance = null;

    public static ViewTrailerManager Instance
    {
        get
        {
            // The dialog of an earlier scene went with it and compares equal to null.
            if (_Instance == null)
            {
                GameObject obj = Resources.Load<GameObject>("UI/Gwp/ViewTrailer");
                GameObject go = GameObject.Instantiate(obj) as GameObject;
                go.transform.parent = UIManagerBase.CurrentInstance.MessageBoxRoot;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.SetActive(false);
                _Instance = go.GetComponent<ViewTrailerManager>();
            }
            return _Instance;
        }
    }

    public UILabel LabelText;
    //说话人头像
    public GameObject RoleSprite;
    //半透明遮罩
    public GameObject Mask;

    //打字速度，每秒字数
    public float CharsPerSecond = 20f;

    private List<string> lines = new List<string>();
    private int lineIndex;
    private float typedChars;
    private bool typewriter;
    private bool pauseGame;
    private Action finishCallback;

    /// <summary>
    /// The dialog of the chapter itself (LevelID 0, before its battles); with none in the data the
    /// callback runs at once.
    /// </summary>
    public void showTrailerForChapter(int chapterID, Action trailerFinishBackcall)
    {
        TrailerManager.Instance.checkTrailer(chapterID, 0, true, trailerFinishBackcall);
    }

    /// <summary>
    /// A single line outside the data. pauseGame holds the battle's game timer while it is open.
    /// </summary>
    public void showTrailerForChapter(string content, bool pauseGame, bool showMask, bool showRole, Action trailerFinishBackcall, bool typewriter)
    {
        Open(new List<string> { content }, pauseGame, showMask, showRole, trailerFinishBackcall, typewriter);
    }

    public void showTrailer(TrailerFormatData data, Action trailerFinishBackcall, bool showMask)
    {
        Open(data.contents, false, showMask, true, trailerFinishBackcall, true);
    }

    private void Open(List<string> contents, bool pause, bool showMask, bool showRole, Action callback, bool useTypewriter)
    {
        lines = new List<string>(contents);
        finishCallback = callback;
        typewriter = useTypewriter;
        pauseGame = pause;
        Mask.SetActive(showMask);
        RoleSprite.SetActive(showRole);
        gameObject.SetActive(true);
        if (pauseGame)
        {
            GameTimer.Instance.OnPause();
        }
        ShowLine(0);
    }

    private void ShowLine(int index)
    {
        lineIndex = index;
        typedChars = 0;
        LabelText.text = typewriter ? string.Empty : lines[index];
    }

    void Update()
    {
        if (!typewriter)
        {
            return;
        }
        string line = lines[lineIndex];
        if (LabelText.text.Length < line.Length)
        {
            // Real time, so the text still types while the game timer is paused.
            typedChars += CharsPerSecond * RealTime.deltaTime;
            LabelText.text = line.Substring(0, Mathf.Min(line.Length, Mathf.FloorToInt(typedChars)));
        }
    }

    /// <summary>
    /// 点击对话框：未打完的字先显示完整，否则下一句，最后一句后关闭并回调
    /// </summary>
    public void OnDialogClick()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (LabelText.text.Length < lines[lineIndex].Length)
        {
            LabelText.text = lines[lineIndex];
            return;
        }
        if (lineIndex + 1 < lines.Count)
        {
            ShowLine(lineIndex + 1);
            return;
        }
        gameObject.SetActive(false);
        if (pauseGame)
        {
            GameTimer.Instance.OnResume();
        }
        Action callback = finishCallback;
        finishCallback = null;
        if (callback != null)
        {
            callback();
        }
    }
}
