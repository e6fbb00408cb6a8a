using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gem tab: one button a diamond pack of the purchase table; a tap asks the store for the pack,
/// and the diamonds come only when the store reports the purchase through.
/// </summary>
[System.Serializable]
public class ShopGemTab : TabBase
{
    [SerializeField]
    private Transform m_PackRoot;

    public override void Init()
    {
        base.Init();
        foreach (TDPurchase pack in TDPurchaseTable.dataList)
        {
            if (pack.productType != "inapp")
            {
                continue;
            }
            GameObject item = new GameObject("GemPack_" + pack.productID, typeof(RectTransform));
            item.transform.SetParent(m_PackRoot, false);
            item.AddComponent<Text>().text = pack.diamond + " gems  $" + pack.price;
            string productId = pack.productID;
            item.AddComponent<Button>().onClick.AddListener(() =>
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot(TDConstTable.QueryString(ConstType.SOUND_BUTTONCLICK));
                TMonoSingleton<PurchaseMgr>.S.subscriber.MakePurchase(productId, pack.productType, null);
            });
        }
        m_PackRoot.gameObject.SetActive(false);
    }

    public override void OnTabOpen()
    {
        base.OnTabOpen();
        m_PackRoot.gameObject.SetActive(true);
    }

    public override void OnTabClose()
    {
        base.OnTabClose();
        m_PackRoot.gameObject.SetActive(false);
    }
}
