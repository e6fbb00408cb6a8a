/*
 * Water rendering modes declared as a Flags enum: Simple, Reflective, Refractive.
 */
using UnityEngine;

namespace LPWAsset
{
    [System.Flags]
    public enum WaterMode
    {
        Simple,
        Reflective,
        Refractive
    }
}
