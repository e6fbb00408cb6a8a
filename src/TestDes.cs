using UnityEngine;
using Ixberex;

public class TestDes : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Logs a warning whenever this object is destroyed, including on scene unload.
    /// </summary>
    private void OnDestroy()
    {
        Log.w("========is des=======");
    }
}
