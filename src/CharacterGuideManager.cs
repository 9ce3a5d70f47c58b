using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 角色指引: one marker sprite per guided character. While the character's target (the buff plane,
/// then the dropping buff itself) is off screen, the marker sits on the screen edge, turned toward
/// it; while the target is on screen or gone, the marker hides.
/// </summary>
public class CharacterGuideManager : MonoBehaviour
{
    // Markers stay this many pixels inside the screen edge.
    protected const float EdgeMargin = 40f;

    protected class GuideInfo
    {
        public Transform Character;
        public Transform Target;
        public UISprite Marker;
    }

    protected static CharacterGuideManager _inst = null;
    public static CharacterGuideManager Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = GameObject.FindObjectOfType<CharacterGuideManager>();
                if (_inst == null)
                {
                    GameObject go = new GameObject("__CharacterGuideManager");
                    _inst = go.AddComponent<CharacterGuideManager>();
                }
            }
            return _inst;
        }
    }

    void OnEnable()
    {
        _inst = this;
    }

    void OnDisable()
    {
        _inst = null;
    }

    protected List<GuideInfo> GuideList = new List<GuideInfo>();

    protected GuideInfo FindGuide(Transform character)
    {
        return GuideList.Find(g => g.Character == character);
    }

    /// <summary>
    /// Adding a character that is already guided gives it the new target and type.
    /// </summary>
    public void addGuideCharacter(Transform character, Transform target, GuideType type)
    {
        GuideInfo info = FindGuide(character);
        if (info == null)
        {
            info = new GuideInfo();
            info.Character = character;
            GameObject marker = new GameObject("Guide_" + character.name);
            marker.transform.parent = transform;
            info.Marker = marker.AddComponent<UISprite>();
            marker.SetActive(false);
            GuideList.Add(info);
        }
        info.Target = target;
        info.Marker.spriteName = type == GuideType.GiftGuide ? "Guide_Gift" : "Guide_Enemy";
    }

    public void changeGuideTarget(Transform character, Transform target)
    {
        GuideInfo info = FindGuide(character);
        if (info != null)
        {
            info.Target = target;
        }
    }

    public void removeGuideCharacter(Transform character)
    {
        GuideInfo info = FindGuide(character);
        if (info != null)
        {
            RemoveGuide(info);
        }
    }

    protected void RemoveGuide(GuideInfo info)
    {
        Destroy(info.Marker.gameObject);
        GuideList.Remove(info);
    }

    void LateUpdate()
    {
        Camera cam = Camera.main;
        for (int i = GuideList.Count - 1; i >= 0; i--)
        {
            GuideInfo info = GuideList[i];
            // A character destroyed without removing its guide takes its marker with it.
            if (info.Character == null)
            {
                RemoveGuide(info);
                continue;
            }

            bool show = false;
            if (cam != null && info.Target != null && info.Character.gameObject.activeInHierarchy)
            {
                Vector3 sp = cam.WorldToScreenPoint(info.Target.position);
                if (sp.z < 0)
                {
                    // Behind the camera the projection comes out mirrored.
                    sp.x = Screen.width - sp.x;
                    sp.y = Screen.height - sp.y;
                }
                show = sp.z < 0 || sp.x < 0 || sp.x > Screen.width || sp.y < 0 || sp.y > Screen.height;
                if (show)
                {
                    // From the screen centre toward the target, cut at the edge less the margin.
                    float halfW = Screen.width * 0.5f;
                    float halfH = Screen.height * 0.5f;
                    Vector2 dir = new Vector2(sp.x - halfW, sp.y - halfH);
                    float k = Mathf.Min((halfW - EdgeMargin) / Mathf.Max(Mathf.Abs(dir.x), 0.001f),
                                        (halfH - EdgeMargin) / Mathf.Max(Mathf.Abs(dir.y), 0.001f));
                    info.Marker.transform.localPosition = new Vector3(dir.x * k, dir.y * k, 0f);
                    info.Marker.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
                }
            }
            info.Marker.gameObject.SetActive(show);
        }
    }
}
