/*
 * Pressing T sends OnAddTPCount with an amount of 10 through the event system singleton.
 */
using Ixberex;
using SydaTia.Game;
using UnityEngine;

public class TpCountTest : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            TSingleton<EventSystem>.S.Send(EventID.OnAddTPCount, 10);
        }
    }
}
