/*
 * Runs startup steps in order across frames. StartProcess clears the list, lets the subclass
 * Append nodes in InitExechuteContainer, and arms Update. Each frame, Update begins the current
 * node once, executes it, and moves on as soon as the node reports isFinish. Several quick nodes
 * can therefore finish in one frame, while a slow node holds the chain until a later frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// 启动流程模块：按 Append 的顺序逐个执行节点，全部完成后通知结束监听
    /// </summary>
    public abstract class AbstractStartProcess : MonoBehaviour
    {
        private readonly List<ExecuteNode> m_Nodes = new List<ExecuteNode>();
        private int m_CurrentIndex;
        private bool m_CurrentBegun;
        private bool m_IsRunning;
        private Action m_FinishListener;

        protected abstract void InitExechuteContainer();

        protected void Append(ExecuteNode node)
        {
            m_Nodes.Add(node);
        }

        /// <summary>
        /// Fills the nodes and runs them from the next frame on; the listener is called once the
        /// last node has finished.
        /// </summary>
        public void StartProcess(Action finishListener)
        {
            m_FinishListener = finishListener;
            m_Nodes.Clear();
            m_CurrentIndex = 0;
            m_CurrentBegun = false;
            InitExechuteContainer();
            m_IsRunning = true;
        }

        private void Update()
        {
            if (!m_IsRunning)
            {
                return;
            }

            while (m_CurrentIndex < m_Nodes.Count)
            {
                ExecuteNode node = m_Nodes[m_CurrentIndex];
                if (!m_CurrentBegun)
                {
                    m_CurrentBegun = true;
                    node.OnBegin();
                }
                // A node that finishes inside OnBegin skips OnExecute entirely.
                if (!node.isFinish)
                {
                    node.OnExecute();
                }
                if (!node.isFinish)
                {
                    return;
                }
                m_CurrentIndex++;
                m_CurrentBegun = false;
            }

            // The flag is cleared before the listener is called, so the listener runs once. With
            // no nodes appended, it runs on the first Update.
            m_IsRunning = false;
            if (m_FinishListener != null)
            {
                m_FinishListener();
            }
        }
    }
}
