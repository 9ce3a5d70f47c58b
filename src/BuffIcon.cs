/*
 * Shows a buff's icon by using its BuffType's integer value as an index into BuffTex, so the array
 * must follow the enum's order.
 */
using AutoGenerator;
using UnityEngine;

public class BuffIcon : MonoBehaviour
{
    public MeshRenderer Icon;

    public Texture[] BuffTex;

    public void SetTextureByType(BuffGenerator.BuffType type)
    {
        Icon.material.mainTexture = BuffTex[(int) type];
    }
}
