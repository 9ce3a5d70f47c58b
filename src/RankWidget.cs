/*
 * Fills one leaderboard row from a RankArchive. The player's own row gets a fixed name, the Role6
 * icon and the second bar sprite.
 */
using UnityEngine;
using UnityEngine.Serialization;


public class RankWidget : MonoBehaviour
{
    public UILabel Name;
    public UILabel Rank;
    public UILabel Score;
    public UISprite Bg;
    public UISprite Icon;

    public void FillData(RankArchive rankData, bool isSelf)
    {
        Name.text = isSelf ? "我自己" : rankData.Name;
        Rank.text = rankData.Rank.ToString();
        Score.text = rankData.Score.ToString();
        Icon.spriteName = "Role" + (isSelf ? 6 : rankData.Icon);
        Bg.spriteName = isSelf ? "SpriteRankBar2" : "SpriteRankBar1";
    }
}
