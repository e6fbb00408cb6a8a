/*
 * Five alignment positions: horizontal Left, Mid, Right and vertical Top, Bottom.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public enum Alignment
    {
        Left,
        Mid,
        Right,
        Top,
        Bottom
    }
}
