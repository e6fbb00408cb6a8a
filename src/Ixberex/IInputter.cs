/*
 * Registers begin, end and press callbacks per KeyCode, with an enable flag, Release and
 * LateUpdate.
 */
using UnityEngine;

namespace Ixberex
{
    public interface IInputter
    {
        bool isEnabled { get; set; }

        void RegisterKeyCodeMonitor(KeyCode code, Run begin, Run end, Run press);

        void Release();

        void LateUpdate();
    }
}
