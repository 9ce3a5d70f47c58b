/*
 * Fills one level icon from Player.Instance and scene config: a boss marker, two number sprites, a
 * lock overlay, the icon, earned stars, and a blinking outline for an open level with no stars.
 * When a tutorial is needed and the item blinks, the item registers itself as the LevelIcon
 * tutorial target. Clicks on an unlocked item go to the level-select view.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour
{

    public UISprite StateNumTen;

    public UISprite StateNumOne;

    public UISprite BossIcon;

    public UISprite Icon;

    public UISprite[] Stars;

    public Transform LockRoot;

    public GameObject BlickOutline;

    protected int currentChapter;
    protected int currentLevel;

    public void FillData(int chapter, int level, bool needTutorial, GameObject[] TutorialBlackSprite)
    {

        if(EnemyController.GetBossId(chapter, level) > 0)
        {
            BossIcon.gameObject.SetActive(true);
        }
        else
        {
            BossIcon.gameObject.SetActive(false);
        }

        currentChapter = chapter;
        currentLevel = level;

        // Zero-padding gives one digit per sprite: level 7 gives "07", so the sprites are
        // SpriteNo10 and SpriteNo17.
        var tree = level.ToString("00");

        StateNumTen.spriteName = "SpriteNo1" + tree[0];
        StateNumOne.spriteName = "SpriteNo1" + tree[1];

        LockRoot.gameObject.SetActive(Player.Instance.IsLevelLocked(chapter, level));

        Icon.spriteName = GetLevelIcon(chapter, level);

        var stars = Player.Instance.GetLevelStars(chapter, level);

        for (int i = 0; i < Stars.Length; i++)
        {
            // Shows the first stars entries; with 2 stars and 3 slots, slots 0 and 1 are shown.
            Stars[i].gameObject.SetActive(i < stars);
        }

        BlickOutline.gameObject.SetActive(IsBlinkOutline());

        if (needTutorial && IsBlinkOutline())
        {

            var blackSprites = TutorialBlackSprite;
            var widgets = gameObject.transform.GetComponentsInChildren<UIWidget>();

            var target = new TutorialTarget(blackSprites, gameObject, gameObject, widgets, new GameObject[0]);
            // Overwriting keeps a single LevelIcon target, which is the most recently filled
            // blinking item.
            if (ViewTutorialRoot.Instance.TargetDictionary.ContainsKey(AutoGenerator.NodeCheckTarget.LevelIcon))
            {
                ViewTutorialRoot.Instance.TargetDictionary[AutoGenerator.NodeCheckTarget.LevelIcon] = target;
            }
            else
            {
                ViewTutorialRoot.Instance.TargetDictionary.Add(AutoGenerator.NodeCheckTarget.LevelIcon, target);
            }
        }
    }

    private bool IsBlinkOutline()
    {
        // True only for a level that is open and has no stars recorded.
        if (!Player.Instance.IsLevelLocked(currentChapter, currentLevel) &&
            Player.Instance.GetLevelStars(currentChapter, currentLevel) <= 0)
        {
            return true;
        }
        return false;
    }

    public void OnItemClicked()
    {
        if (Player.Instance.IsLevelLocked(currentChapter, currentLevel))
        {
            return;
        }
        var levelSelect = UIMainMenuManager.Instance.GetView(ViewType.LevelSelect) as ViewLevelSelect;
        levelSelect.OnGotoLevel(currentChapter, currentLevel);
    }

    public static string GetLevelIcon(int chapter, int level)
    {
        var sceneData =
            DatabaseExporter.DataBaseManager.Instance.SceneCfgDataRecords.Find(
                tmp => tmp.Chapter == chapter && tmp.Level == level);
        // A missing config row logs a warning and leaves the icon's sprite name empty.
        if (sceneData != null)
        {
            return sceneData.Icon;
        }
        Debug.LogWarning("the chapter and level cannot be found" + chapter + "    " + level);
        return string.Empty;
    }


}
