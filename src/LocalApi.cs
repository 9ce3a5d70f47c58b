using UnityEngine;

/// <summary>
/// What the game asks of the phone's platform: quitting and the store's "more games" page.
/// </summary>
public class LocalApi
{
    /// <summary>
    /// The store page listing the publisher's other games; empty where the platform has none.
    /// </summary>
    private const string MoreGameUrl = "market://search?q=more_games";

    private static LocalApi _inst = null;

    public static LocalApi Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = new LocalApi();
            }
            return _inst;
        }
    }

    private bool inited;
    private bool hasMoreGame;

    public void init()
    {
        if (inited) return;
        inited = true;
        hasMoreGame = !string.IsNullOrEmpty(MoreGameUrl);
    }

    /// <summary>
    /// 平台是否提供“更多游戏”页面
    /// </summary>
    public bool needShowMoreGameButton()
    {
        init();
        return hasMoreGame;
    }

    public void showMoreGame()
    {
        if (!needShowMoreGameButton()) return;
        Application.OpenURL(MoreGameUrl);
    }

    public void exitGame()
    {
        Application.Quit();
    }
}
