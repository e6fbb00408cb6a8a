/*
 * Plays the collection effect for one gold or diamond reward. The Animator clip starts first;
 * after 0.6 s of timer time, each child is tweened to the target point in turn. Gold is paid in
 * shares as pieces land, plus a final remainder, while diamonds are paid in one event after every
 * piece has launched. Update watches the landing count; once every child has arrived it sends
 * OnRewardShowAnimCompplete, re-enables the Animator and deactivates the object.
 */
using Ixberex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace SydaTia.Game
{
    /// <summary>
    /// 钻石动画
    /// </summary>
    public class RewardAnimation : MonoBehaviour
    {
        Animator m_Ani;
        /// <summary>
        /// Children cached in Start. Each one is a flying piece, and their count is the number of
        /// landings needed.
        /// </summary>
        private List<Transform> TransList;
        Vector3 m_EndValue = new Vector3();
        /// <summary>
        /// Landed pieces, reset to zero once the completion event is sent.
        /// </summary>
        private int m_CompleteTime = 0;
        private RewardItem m_Item;
        /// <summary>
        /// Timer handle for the pending fly start, cancelled on destroy; -1 means none is pending.
        /// </summary>
        private int m_CancledID = -1;

        private void Start()
        {
            m_Ani = GetComponent<Animator>();
            TransList = this.transform.GetChildTrsList();
        }

        public void ShowAnimtion(Vector3 pos, RewardItem item)
        {
            if (m_Ani != null)
            {
                m_Ani.Play("DiamondAnimation");
            }

            m_EndValue = pos;
            m_Item = item;
            m_CancledID = TMonoSingleton<Timer>.S.Post2Scale(ShowTrialAni, 0.6f);
        }
        /// <summary>
        /// 收集钻石以后需要清理位置
        /// </summary>
        public void ClearAnim()
        {
            // Puts every child back at the local origin, so the next show starts from the object's
            // own position.
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).localPosition = Vector3.zero;
            }
        }
        private void ShowTrialAni(int v)
        {
            StartCoroutine(DoFly());
        }

        private IEnumerator DoFly()
        {
            // The Animator is turned off so it no longer drives the children while DOTween moves
            // them.
            m_Ani.enabled = false;
               long count = m_Item.m_Count;
            // Pieces launch 0.04 s apart, and each takes 1 s to reach m_EndValue.
            for (int i = 0; i < TransList.Count; i++)
            {
                TransList[i].transform.DOMove(m_EndValue, 1).OnComplete(() =>
                {
                    if(m_Item.itemType ==PlayerCoinRewardTrail.RewardType.Gold)
                    {
                        // Each gold piece pays m_Count / 8 when it lands. With eight children, 100
                        // gold pays 12 per piece, 96 in all.
                        TSingleton<EventSystem>.S.Send(EventID.OnAddGoldCount, m_Item.m_Count / 8);
                        count -= m_Item.m_Count / 8;
                    }
                    m_CompleteTime++;
                });
                yield return new WaitForSeconds(.04f);
            }
            if (m_Item.itemType == PlayerCoinRewardTrail.RewardType.Gold)
            {
                // Pays the remainder of the integer division, for example 100 - 96 = 4, so eight
                // pieces add up to m_Count.
                TSingleton<EventSystem>.S.Send(EventID.OnAddGoldCount, m_Item.m_Count - m_Item.m_Count / 8 * 8);
            }
            if (m_Item.itemType == PlayerCoinRewardTrail.RewardType.Diamond)
            {
                // Diamonds are paid in one event once all pieces have launched, not as they land.
                TSingleton<EventSystem>.S.Send(EventID.OnAddDiamondCount, (int)m_Item.m_Count);
            }
        }

        private void Update()
        {
            // Fires once per show: the counter is reset, and the object is deactivated, which
            // stops Update.
            if (m_CompleteTime >= TransList.Count)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnRewardShowAnimCompplete);
                m_CompleteTime = 0;
                m_Ani.enabled = true;
                m_Ani.StopPlayback();  //关闭动画
                this.gameObject.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            if (m_CancledID != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_CancledID);
                m_CancledID = -1;
            }
        }
    }
}
