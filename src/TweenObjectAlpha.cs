using UnityEngine;

/// <summary>
/// 物体透明度渐变: tweens the alpha of the colour of every material on the renderers of the object
/// and its children.
/// </summary>
public class TweenObjectAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    /// <summary>
    /// Sets every material's alpha.
    /// </summary>
    public float value
    {
        set
        {
            foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
            {
                foreach (Material m in r.materials)
                {
                    Color c = m.color;
                    c.a = value;
                    m.color = c;
                }
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from + (to - from) * factor;
    }
}
