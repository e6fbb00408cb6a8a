/*
 * Four-valued ButtonType enum plus a parameterless void delegate type.
 */
using UnityEngine;

public enum ButtonType
{
    Gold,
    Diamond,
    Ad,
    Locked,
}

public delegate void function();
