using UnityEngine;

/// <summary>
/// 用数字图片（或文字）显示一个数字。
/// </summary>
public class IconNumber : MonoBehaviour
{
    /// <summary>
    /// Digit slots from left to right; slot i shows SpritePrefix + digit.
    /// </summary>
    public UISprite[] Digits;
    public string SpritePrefix = "num_";
    public float DigitWidth = 20f;
    public NumberAnchor Anchor = NumberAnchor.Center;

    /// <summary>
    /// Text form of the number, for prefabs without digit sprites.
    /// </summary>
    public UILabel Label;

    public void refreshNumber(int number)
    {
        string text = number.ToString();
        Label.text = text;

        // The shown digits are placed by the anchor: Left starts at 0, Right ends at 0, Center is
        // centred on 0.
        int shown = Mathf.Min(text.Length, Digits.Length);
        float start = 0f;
        if (Anchor == NumberAnchor.Center) start = -(shown - 1) * DigitWidth * 0.5f;
        else if (Anchor == NumberAnchor.Right) start = -(shown - 1) * DigitWidth;

        for (int i = 0; i < Digits.Length; i++)
        {
            bool active = i < shown;
            Digits[i].gameObject.SetActive(active);
            if (!active) continue;
            Digits[i].spriteName = SpritePrefix + text[i];
            Digits[i].transform.localPosition = new Vector3(start + i * DigitWidth, 0f, 0f);
        }
    }
}
