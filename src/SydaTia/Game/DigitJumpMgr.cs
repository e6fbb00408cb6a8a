/*
 * Spawns damage numbers under the world controller and tracks them in a list. Each one is removed
 * through Recycle, either by its Timer callback or by RecycleAllObj.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// 伤害跳字：在命中处显示伤害数字，一秒后消失
    /// </summary>
    public class DigitJumpMgr : TSingleton<DigitJumpMgr>
    {
        private const string DIGIT_PREFAB = "DigitJump";
        private const float SHOW_TIME = 1f;

        private readonly List<GameObject> m_Digits = new List<GameObject>();

        public void ShowJumpDigit(Vector3 position, int damage)
        {
            GameObject digit = Object.Instantiate(Resources.Load<GameObject>(DIGIT_PREFAB), WorldController.S.transform);
            digit.transform.position = position;
            // A damage of 25 shows as "-25".
            digit.GetComponent<Text>().text = "-" + damage;
            m_Digits.Add(digit);
            Timer.S.Post2Really(t => Recycle(digit), SHOW_TIME);
        }

        public void RecycleAllObj()
        {
            // Iterates over a copy, because Recycle removes from the list.
            foreach (GameObject digit in m_Digits.ToArray())
            {
                Recycle(digit);
            }
        }

        private void Recycle(GameObject digit)
        {
            // Only listed digits are destroyed, so a timer that fires after RecycleAllObj does
            // nothing.
            if (m_Digits.Remove(digit))
            {
                Object.Destroy(digit);
            }
        }
    }
}
