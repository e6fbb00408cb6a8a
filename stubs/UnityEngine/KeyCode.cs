// Stand-in for UnityEngine.KeyCode: the keys the game reads (A, T, and the back key Escape).
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        T = 116,
    }
}
