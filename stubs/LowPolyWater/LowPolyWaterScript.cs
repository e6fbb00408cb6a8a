// Stand-in for the LowPolyWater plug-in (LPWAsset): the water's script and its shader lookup.
// Nothing is drawn.
using UnityEngine;

namespace LPWAsset
{
    public class LowPolyWaterScript : MonoBehaviour
    {
        public void Init()
        {
        }
    }
}

public static class ShaderFinder
{
    public static Shader FindShader(string name)
    {
        return Shader.Find(name);
    }
}
