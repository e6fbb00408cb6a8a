using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 签到系统：记录连续登录的天数
    /// </summary>
    public class SignSystem : TSingleton<SignSystem>
    {
        private const string KEY_LAST_SIGN_DAY = "SignLastDay";
        private const string KEY_SIGN_DAYS = "SignDays";

        public int signDays
        {
            get { return PlayerPrefs.GetInt(KEY_SIGN_DAYS, 0); }
        }

        /// <summary>
        /// The first start of a day signs in: the day after the last sign-in adds one to the
        /// run, a later day starts it again at 1, the same day changes nothing.
        /// </summary>
        public void InitSignSystem()
        {
            DateTime today = DateTime.UtcNow.Date;
            string last = PlayerPrefs.GetString(KEY_LAST_SIGN_DAY, string.Empty);
            DateTime lastDay;
            if (DateTime.TryParse(last, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out lastDay) && lastDay == today)
            {
                return;
            }
            bool continued = last.Length > 0 && lastDay == today.AddDays(-1);
            PlayerPrefs.SetInt(KEY_SIGN_DAYS, continued ? signDays + 1 : 1);
            PlayerPrefs.SetString(KEY_LAST_SIGN_DAY, today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
