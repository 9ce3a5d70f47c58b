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

    /// <summary>
    /// The platform needs no setup here.
    /// </summary>
    public void init()
    {
    }

    /// <summary>
    /// 平台是否提供“更多游戏”页面
    /// </summary>
    public bool needShowMoreGameButton()
    {
        return !string.IsNullOrEmpty(MoreGameUrl);
    }

    public void showMoreGame()
    {
        Application.OpenURL(MoreGameUrl);
    }

    public void exitGame()
    {
        Application.Quit();
    }
}
