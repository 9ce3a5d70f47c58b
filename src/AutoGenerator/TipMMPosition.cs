/*
 * Six screen positions: left ones take 0 to 2, right ones 3 to 5.
 */
using UnityEngine;
namespace AutoGenerator
{
    //新手引导提示渐变面板
    public enum TipMMPosition
    { 
        LeftTop,
        LeftCenter,
        LeftBottom,
        RightTop,
        RightCenter,
        RightBottom
    }
}
