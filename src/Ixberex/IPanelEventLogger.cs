/*
 * Logging hooks taking a panel name and event type for opens and closes.
 */
using UnityEngine;

namespace Ixberex
{
    public interface IPanelEventLogger
    {
        void LogPanelOpen(string name, PanelEventLogType eventType);

        void LogPanelClose(string name, PanelEventLogType eventType);
    }
}
