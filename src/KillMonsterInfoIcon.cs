/*
 * Shows one monster type's kill count for the current new-game index, switching between the locked
 * and unlocked icon and recoloring the count text depending on whether any kill was recorded.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;

[System.Serializable]
public class KillMonsterInfoIcon
{
	public MonsterController.MonsterType monsterType;

	public Image lockedIcon;
	public Image unLockedIcon;

	public Text countText;

	public void SetUIInfo()
	{
		int count = GameDataMgr.S.GetPlayerInfoData().GetMonsterKilledCount((int)monsterType,GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex);
		Log.w(monsterType + "==========" + count + "======");
		// Zero kills keeps the locked look.
		if (count > 0)
		{
			unLockedIcon.enabled = true;
			lockedIcon.enabled = false;
			countText.color = (Helper.String2ColorHex("78FFB1FF"));
		}
		else
		{
			unLockedIcon.enabled = false;
			lockedIcon.enabled = true;
			countText.color = (Helper.String2ColorHex("3D8EFDFF"));
		}
		countText.text = count.ToString();
	}
}
