/*
 * Shows only the head icon for a one-based new-game index: index 2 shows element 1, out-of-range
 * hides all.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class PlayerHeadIcon : MonoBehaviour
	{
		public List<Image> m_HeadIconList = new List<Image>();

		public void ShowHeadIcon(int newGameIndex)
		{
			for (int i = 0; i < m_HeadIconList.Count; ++i)
			{
				if (i+1 == newGameIndex)
				{
					m_HeadIconList[i].gameObject.SetActive(true);
				}
				else
				{
					m_HeadIconList[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
