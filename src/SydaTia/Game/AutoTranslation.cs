/*
 * Keeps a Text showing the language text for a key. SetKey and SetKeyValue store the key and
 * values and translate at once, and while the object is enabled a language switch event translates
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 挂在 Text 上的自动翻译：按语言表的 key 设置文字，切换语言后刷新
    /// </summary>
    public class AutoTranslation : MonoBehaviour
    {
        private string m_Key;
        private object[] m_Values;

        public void SetKey(string key)
        {
            SetKeyValue(key);
        }

        /// <summary>
        /// The language text of the key with the values put in its {0}, {1}... places.
        /// </summary>
        public void SetKeyValue(string key, params object[] values)
        {
            m_Key = key;
            m_Values = values;
            Translate();
        }

        /// <summary>
        /// Only enabled objects listen. A switch made while disabled is not picked up on enable,
        /// because OnEnable does not translate.
        /// </summary>
        private void OnEnable()
        {
            EventSystem.S.Register(EventID.OnLanguageTableSwitchFinish, OnLanguageSwitch);
        }

        private void OnDisable()
        {
            EventSystem.S.UnRegister(EventID.OnLanguageTableSwitchFinish, OnLanguageSwitch);
        }

        private void OnLanguageSwitch(int key, params object[] param)
        {
            Translate();
        }

        private void Translate()
        {
            if (m_Key == null)
            {
                return;
            }
            string text = TDLanguageTable.Get(m_Key);
            if (m_Values != null && m_Values.Length > 0)
            {
                // E.g. "Level {0}" with 5 gives "Level 5". A missing key is formatted as itself,
                // since Get returns the key.
                text = string.Format(text, m_Values);
            }
            // Needs a Text component on the same object.
            GetComponent<Text>().text = text;
        }
    }
}
