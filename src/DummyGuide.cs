using UnityEngine;

/// <summary>
/// 场景物件指引: while enabled, a guide marker points at this breakable scene object;
/// DynamicSceneObj finishes it when the object is destroyed.
/// </summary>
public class DummyGuide : MonoBehaviour
{
    void OnEnable()
    {
        CharacterGuideManager.Instance.addGuideCharacter(transform, transform, GuideType.EnemyGuide);
    }

    public void finishGuide()
    {
        CharacterGuideManager.Instance.removeGuideCharacter(transform);
        enabled = false;
    }
}
