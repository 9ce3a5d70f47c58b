/*
 * Shows one reward entry by setting a sprite name and the label text.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class RewardWidget : MonoBehaviour
{
    public UILabel Text;
    public UISprite Icon;

    public void FillData(string icon, string text)
    {
        Icon.spriteName = icon;
        Text.text = text;
    }
}
