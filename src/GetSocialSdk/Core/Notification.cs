using UnityEngine;

namespace GetSocialSdk.Core
{
    /// <summary>
    /// Prototype of <a href="https://www.getsocial.im/docs/mobile/notifications/handling-push-notifications">notification listener's</a> callback. <br/> Use <a href="https://www.getsocial.im/docs/mobile/notifications/handling-push-notifications/listening-for-push-notifications">NotificationsListener</a> class to register an object which will receive this callback.
    /// </summary>
    /// <returns>Return true if notification should be handled be others, return false to stop notification propagation.</returns>
    public delegate bool NotificationListener(Notification notification, bool wasClicked);
}
