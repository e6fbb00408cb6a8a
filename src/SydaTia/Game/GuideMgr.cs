using System;
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// 引导管理：每个未完成的引导等它的触发器就绪后运行，逐步在引导文字面板中显示（点击继续），
    /// 完成后记录，不再出现
    /// </summary>
    public class GuideMgr : TMonoSingleton<GuideMgr>
    {
        private const string KEY_GUIDE_FINISH = "GuideFinish_";
        private const string KEY_TP_GUIDE_SHOWED = "TPGuideShowed";

        /// <summary>
        /// A guide not yet finished, with its started triggers: its own, its skip ones and each
        /// step's.
        /// </summary>
        private class Guide
        {
            public TDGuide data;
            public List<ITrigger> triggers;
            public List<ITrigger> skip;
            public List<TDGuideStep> steps;
            public List<List<ITrigger>> stepTriggers;
        }

        private readonly Dictionary<string, Func<ITrigger>> m_TriggerTypes = new Dictionary<string, Func<ITrigger>>();
        private readonly List<Guide> m_Guides = new List<Guide>();
        private Guide m_Current;
        private int m_StepIndex;
        private bool m_IsStepShown;

        /// <summary>
        /// Sent with the guide's id when a guide is finished.
        /// </summary>
        public event Action<int> OnGuideStepFinished;

        /// <summary>
        /// The tables name a trigger by its class name.
        /// </summary>
        public void RegisterTrigger<T>() where T : ITrigger, new()
        {
            m_TriggerTypes[typeof(T).Name] = () => new T();
        }

        public bool IsGuideFinish(int guideId)
        {
            return PlayerPrefs.GetInt(KEY_GUIDE_FINISH + guideId, 0) == 1;
        }

        /// <summary>
        /// Starts the triggers of every guide not yet finished, so that they follow the game from
        /// now on.
        /// </summary>
        public void StartGuide()
        {
            foreach (TDGuide row in TDGuideTable.dataList)
            {
                if (IsGuideFinish(row.id))
                {
                    continue;
                }
                Guide guide = new Guide();
                guide.data = row;
                guide.triggers = CreateTriggers(row.trigger);
                guide.skip = CreateTriggers(row.skip);
                guide.steps = TDGuideStepTable.dataList.FindAll(s => s.guideID == row.id);
                guide.stepTriggers = guide.steps.ConvertAll(s => CreateTriggers(s.trigger));
                m_Guides.Add(guide);
            }
        }

        /// <summary>
        /// "A;B:p1:p2" gives trigger A, and trigger B with the parameters p1 and p2, started.
        /// </summary>
        private List<ITrigger> CreateTriggers(string spec)
        {
            List<ITrigger> result = new List<ITrigger>();
            foreach (string item in (spec ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = item.Trim().Split(':');
                Func<ITrigger> create;
                if (!m_TriggerTypes.TryGetValue(parts[0], out create))
                {
                    Log.e("GuideMgr: no trigger named " + parts[0]);
                    continue;
                }
                ITrigger trigger = create();
                object[] param = new object[parts.Length - 1];
                Array.Copy(parts, 1, param, 0, param.Length);
                trigger.SetParam(param);
                // Readiness is read every frame, as some triggers only answer isReady; being
                // listened to keeps the others' state current.
                trigger.Start((ready, t) => { });
                result.Add(trigger);
            }
            return result;
        }

        private static bool AllReady(List<ITrigger> triggers)
        {
            return triggers.TrueForAll(t => t.isReady);
        }

        /// <summary>
        /// With no guide running, a guide whose skip triggers are ready is recorded finished and
        /// the first whose triggers are all ready starts; a running guide shows its next step
        /// once that step's triggers are ready.
        /// </summary>
        private void Update()
        {
            if (m_Current == null)
            {
                foreach (Guide guide in m_Guides)
                {
                    if (guide.skip.Count > 0 && AllReady(guide.skip))
                    {
                        Finish(guide);
                        return;
                    }
                    if (AllReady(guide.triggers))
                    {
                        m_Current = guide;
                        m_StepIndex = 0;
                        m_IsStepShown = false;
                        break;
                    }
                }
            }
            if (m_Current == null || m_IsStepShown)
            {
                return;
            }
            if (m_StepIndex >= m_Current.steps.Count)
            {
                Finish(m_Current);
            }
            else if (AllReady(m_Current.stepTriggers[m_StepIndex]))
            {
                m_IsStepShown = true;
                if (m_Current.data.id == (int)GuideID.TalentTP)
                {
                    PlayerPrefs.SetString(KEY_TP_GUIDE_SHOWED, "true");
                }
                TMonoSingleton<UIMgr>.S.OpenTopPanel(UIID.GuideWordsPanel, null, m_Current.steps[m_StepIndex].words);
            }
        }

        /// <summary>
        /// The tap on the guide words: the step's panel opens (the talent panel as it is, another
        /// for the harbor under the unlock tip), and the guide goes on.
        /// </summary>
        public void NextStep()
        {
            if (m_Current == null || !m_IsStepShown)
            {
                return;
            }
            TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.GuideWordsPanel);
            string panel = m_Current.steps[m_StepIndex].panel;
            HarborUnlockTip tip = FindObjectOfType<HarborUnlockTip>();
            if (panel == UIID.TalentPanel.ToString())
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.TalentPanel);
            }
            else if (!string.IsNullOrEmpty(panel) && tip != null)
            {
                TMonoSingleton<UIMgr>.S.OpenPanel((UIID)Enum.Parse(typeof(UIID), panel), tip.HarborId);
            }
            m_StepIndex++;
            m_IsStepShown = false;
        }

        /// <summary>
        /// Stops the guide's triggers and records it as finished for good.
        /// </summary>
        private void Finish(Guide guide)
        {
            foreach (ITrigger trigger in guide.triggers.Concat(guide.skip).Concat(guide.stepTriggers.SelectMany(t => t)))
            {
                trigger.Stop();
            }
            m_Guides.Remove(guide);
            if (m_Current == guide)
            {
                m_Current = null;
            }
            PlayerPrefs.SetInt(KEY_GUIDE_FINISH + guide.data.id, 1);
            if (OnGuideStepFinished != null)
            {
                OnGuideStepFinished(guide.data.id);
            }
        }
    }
}
