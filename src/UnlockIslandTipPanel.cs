/*
 * Tells the player all islands of the current world are unlocked and shows world progress. On each
 * open it reads the current world index, clamps it to 3, and places the progress fill and marker
 * from it. The OK button closes the panel and opens the world unlock panel unless the last world
 * was reached; the background button only closes.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SydaTia.Game;

public class UnlockIslandTipPanel : AbstractPanel
{
    [SerializeField] Text m_IslandCountText;
    [SerializeField] Image m_ProgressImage;
    [SerializeField] Button m_OkBtn;

    [SerializeField] Text m_DesribeText;
    [SerializeField] Image m_MarkIcon;
    [SerializeField] Text m_OkText;
    [SerializeField] Button m_BgCloseButton;

    int worldIndex;
    int m_MaxWorldIndex;
    bool m_IsLastWorld = false;
    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
        worldIndex = GameDataMgr.S.GetAreaUnlockedData().m_NewGameIndex;
        m_MaxWorldIndex = GameDataMgr.S.GetAreaUnlockedData().MaxWorldIndex;
        SetWidget();
    }

    void SetWidget()
    {
        (m_DesribeText.GetComponent<AutoTranslation>()).SetKey("EvolveNewLandTip");
        // Indexes above 3 are clamped to 3 and treated as the last world, which swaps the text key
        // and stops OK from opening the world unlock panel.
        if (worldIndex > 3)
        {
            Log.w("=======world index out of range!!!=======");
            worldIndex = 3;
            m_IsLastWorld = true;
            (m_DesribeText.GetComponent<AutoTranslation>()).SetKey("Evolve_VikingMoreTip");
        }
        int allHarborCount = HarborMgr.S.GetAllHarborCount();

        // Both sides are the same total, so the count always reads full, for example 12/12.
        m_IslandCountText.text = allHarborCount.ToString() + "/" + allHarborCount.ToString();

        // Example: world index 2 fills 2 / 3, about 0.67, of the bar, and the marker sits at two
        // thirds of the bar width.
        m_ProgressImage.fillAmount = worldIndex / 3f;

        Log.w("=======width=======" + m_ProgressImage.rectTransform.rect.width);
        m_MarkIcon.rectTransform.anchoredPosition = new Vector3(m_ProgressImage.rectTransform.rect.width / 3 * (worldIndex), 0, 0);

        m_OkText.text = "ok";
        // Listeners are added on every open, in place of the last open's.
        m_OkBtn.onClick.RemoveAllListeners();
        m_OkBtn.onClick.AddListener(() =>
        {
            AudioMgr.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
            CloseSelfPanel();
            if (!m_IsLastWorld)
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.WorldUnlockPanel, null, null);
            }
        });

        m_BgCloseButton.onClick.RemoveAllListeners();
        m_BgCloseButton.onClick.AddListener(() =>
        {
            CloseSelfPanel();
        });
    }
}
