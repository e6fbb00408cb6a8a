using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The merge board's side of the mystery ship packs: each ship sent goes to the first free
    /// slot as an unopened gift token, which a tap opens; a ship that cannot be placed goes back
    /// to its pack through OnShipSendFaild.
    /// </summary>
    public class MysteryShipReceiver : MonoBehaviour
    {
        private void Awake()
        {
            TSingleton<EventSystem>.S.Register(EventID.SendMysteryShip, OnSendMysteryShip);
        }

        private void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.SendMysteryShip, OnSendMysteryShip);
        }

        private void OnSendMysteryShip(int key, params object[] param)
        {
            ShipMergeBtnContainerMgr board = TMonoSingleton<ShipMergeBtnContainerMgr>.S;
            ShipMergeBtnContainer container = board.GetFirstContainerNotFilled();
            ShipMergeBtn ship = container == null ? null : board.SpawnMergedBtn((int)param[0]);
            if (ship == null)
            {
                TSingleton<EventSystem>.S.Send(EventID.OnShipSendFaild, true);
                return;
            }
            container.Fill(ship);
            ship.HasOpen = false;
            ship.SetRender(false);
            ship.SetGiveSpine();
            GameDataMgr.S.GetShipInUseData().OnShipInUseChanged();
        }
    }
}
