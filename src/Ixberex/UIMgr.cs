/*
 * Opens panels by UI ID. RegisterPanel maps an ID to a prefab and flags, and Open instantiates
 * that prefab under a lazily built root canvas or reuses the panel if it is already open. Every
 * open panel is tracked in m_Opened, whose order is also the draw order: SortPanels keeps normal
 * panels below top panels and sets each canvas order. Each open or close sends the panel update
 * events, and Update passes the back key down the stack. A panel must be registered before it
 * opens, and each prefab root needs an AbstractPanel, a RectTransform and a Canvas.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 面板管理：按 UI ID 从预制体创建并打开面板，关闭时销毁；普通面板按打开顺序叠放，顶层面板总在其上
    /// </summary>
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        /// <summary>
        /// Design size of the screen; the UI root covers it, centred.
        /// </summary>
        public static readonly Vector2 SCREEN_SIZE = new Vector2(750f, 1334f);

        private class PanelData
        {
            public string prefabName;
            public bool isFullScreen;
            public bool isMainUI;
        }

        private class OpenedPanel
        {
            public int uiId;
            public AbstractPanel panel;
            public bool isTop;
        }

        /// <summary>
        /// Registering an ID again overwrites it. Every ID in m_Opened is in here, since Open
        /// refuses unknown IDs.
        /// </summary>
        private readonly Dictionary<int, PanelData> m_PanelData = new Dictionary<int, PanelData>();
        /// <summary>
        /// Open panels, bottom first once SortPanels has run.
        /// </summary>
        private readonly List<OpenedPanel> m_Opened = new List<OpenedPanel>();
        private Transform m_UIRoot;

        /// <summary>
        /// Registers the prefab that a UI ID opens. A main UI (the main game screen and its top
        /// bar) does not count as a panel above it.
        /// </summary>
        public void RegisterPanel(int uiId, string prefabName, bool isFullScreen, bool isMainUI)
        {
            PanelData data = new PanelData();
            data.prefabName = prefabName;
            data.isFullScreen = isFullScreen;
            data.isMainUI = isMainUI;
            m_PanelData[uiId] = data;
        }

        public Transform uiRoot
        {
            get
            {
                // Built once on first use with its own Canvas. It is placed at half the design
                // size, (375, 667), so it covers 0 to 750 by 0 to 1334.
                if (m_UIRoot == null)
                {
                    GameObject root = new GameObject("UIRoot", typeof(RectTransform));
                    root.AddComponent<Canvas>();
                    RectTransform rect = root.GetComponent<RectTransform>();
                    rect.sizeDelta = SCREEN_SIZE;
                    rect.position = SCREEN_SIZE / 2f;
                    m_UIRoot = root.transform;
                }
                return m_UIRoot;
            }
        }

        public AbstractPanel OpenPanel<T>(T uiId, params object[] args) where T : IConvertible
        {
            // ToInt32 lets an enum value be passed as the UI ID; the value is converted to its
            // number.
            return Open(uiId.ToInt32(null), null, false, args);
        }

        public AbstractPanel OpenPanel<T>(T uiId, Action<AbstractPanel> onOpened, params object[] args) where T : IConvertible
        {
            return Open(uiId.ToInt32(null), onOpened, false, args);
        }

        public AbstractPanel OpenTopPanel<T>(T uiId, Action<AbstractPanel> onOpened = null, params object[] args) where T : IConvertible
        {
            return Open(uiId.ToInt32(null), onOpened, true, args);
        }

        /// <summary>
        /// An open panel is brought to the top and opened again with the new arguments.
        /// </summary>
        private AbstractPanel Open(int uiId, Action<AbstractPanel> onOpened, bool isTop, object[] args)
        {
            PanelData data;
            if (!m_PanelData.TryGetValue(uiId, out data))
            {
                Log.e("UIMgr: no panel registered for UI ID " + uiId);
                return null;
            }

            // An open panel is not built again. Removing it and adding it back at the end makes it
            // the newest of its group. Its top flag follows this call, so a top panel reopened
            // with OpenPanel drops to normal.
            OpenedPanel opened = Find(uiId);
            if (opened == null)
            {
                GameObject prefab = Resources.Load<GameObject>(data.prefabName);
                GameObject go = prefab == null ? null : Instantiate(prefab, uiRoot);
                AbstractPanel panel = go == null ? null : go.GetComponent<AbstractPanel>();
                // A missing prefab, a failed instance or a root without an AbstractPanel all end
                // here; a half-made instance is destroyed so nothing is left under the root.
                if (panel == null)
                {
                    Log.e("UIMgr: no panel in prefab " + data.prefabName);
                    if (go != null)
                    {
                        Destroy(go);
                    }
                    return null;
                }
                go.name = data.prefabName;
                RectTransform rect = go.GetComponent<RectTransform>();
                // Every panel is sized to the design screen and centred on the root.
                rect.sizeDelta = SCREEN_SIZE;
                rect.localPosition = Vector3.zero;
                opened = new OpenedPanel();
                opened.uiId = uiId;
                opened.panel = panel;
            }
            else
            {
                m_Opened.Remove(opened);
            }
            opened.isTop = isTop;
            m_Opened.Add(opened);
            // Sorting happens before OpenByMgr, so the panel already has its sibling place and
            // canvas order when it opens.
            SortPanels();

            opened.panel.OpenByMgr(args);
            if (onOpened != null)
            {
                onOpened(opened.panel);
            }
            // The events go out after the callback, so listeners see the panel as the caller set
            // it up.
            OnPanelChanged();
            return opened.panel;
        }

        public void ClosePanel(AbstractPanel panel)
        {
            OpenedPanel opened = m_Opened.Find(p => p.panel == panel);
            if (opened != null)
            {
                Close(opened);
            }
        }

        public void ClosePanelAsUIID<T>(T uiId) where T : IConvertible
        {
            OpenedPanel opened = Find(uiId.ToInt32(null));
            if (opened != null)
            {
                Close(opened);
            }
        }

        private void Close(OpenedPanel opened)
        {
            // The panel is removed before CloseByMgr, so the list no longer holds it while it
            // closes.
            m_Opened.Remove(opened);
            opened.panel.CloseByMgr();
            Destroy(opened.panel.gameObject);
            // Destroy only takes effect at the end of the frame; hiding the object makes it vanish
            // at once.
            opened.panel.gameObject.SetActive(false);
            OnPanelChanged();
        }

        private OpenedPanel Find(int uiId)
        {
            return m_Opened.Find(p => p.uiId == uiId);
        }

        public bool IsExistFullScreenUI()
        {
            // Any open full-screen panel makes this true; with nothing open it is false.
            return m_Opened.Exists(p => m_PanelData[p.uiId].isFullScreen);
        }

        /// <summary>
        /// True when every open panel is a main UI.
        /// </summary>
        public bool IsOnlyExistMainUI()
        {
            // TrueForAll on an empty list is true, so with nothing open this reports only main UI.
            return m_Opened.TrueForAll(p => m_PanelData[p.uiId].isMainUI);
        }

        /// <summary>
        /// Normal panels lie in the order they opened; top panels lie above all of them.
        /// </summary>
        private void SortPanels()
        {
            // This is a stable split: normal panels keep their order, then top panels keep theirs.
            List<OpenedPanel> ordered = m_Opened.FindAll(p => !p.isTop);
            ordered.AddRange(m_Opened.FindAll(p => p.isTop));
            m_Opened.Clear();
            m_Opened.AddRange(ordered);
            for (int i = 0; i < m_Opened.Count; i++)
            {
                AbstractPanel panel = m_Opened[i].panel;
                panel.transform.SetAsLastSibling();
                // Each place adds 10 to the order, and top panels add 1000 more; e.g. two normal
                // panels and one top panel give 0, 10 and 1020. A panel without a Canvas makes
                // GetComponent return null, and this line throws.
                panel.GetComponent<Canvas>().sortingOrder = (m_Opened[i].isTop ? 1000 : 0) + i * 10;
            }
        }

        private void OnPanelChanged()
        {
            EventSystem.S.Send(EngineEventID.OnPanelUpdate);
            // The second event carries whether only main UI is open, e.g. true once the last
            // normal panel closes.
            EventSystem.S.Send(SydaTia.Game.EventID.OnNoPanelAboveMainPanel, IsOnlyExistMainUI());
        }

        /// <summary>
        /// The back key goes to the panels from the top down until one blocks it.
        /// </summary>
        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }
            for (int i = m_Opened.Count - 1; i >= 0; i--)
            {
                // A panel's back handler may close panels and shrink the list, so indexes past its
                // end are skipped.
                if (i >= m_Opened.Count)
                {
                    continue;
                }
                BackKeyCodeResult result = m_Opened[i].panel.OnBackKeyDown();
                // Any other result passes the key on to the panel below.
                if (result == BackKeyCodeResult.BLOCK || result == BackKeyCodeResult.PROCESS_AND_BLOCK)
                {
                    break;
                }
            }
        }
    }
}
