/*
 * Singleton event listener that turns game events into changes of the saved game data. Awake
 * publishes the instance in S, and SetInterestEvent lists the event ids it wants. HandleEvent
 * checks each payload's length, unboxes its values in private HandleMsg methods and passes them to
 * the GameDataHandler built by Init. The same handler backs the Get methods that PlayerInfoData
 * and ShipBoughtData call through GameDataMgr.S to read the current world index. Init has to run
 * before any event, Save or getter reaches this object, because m_GameDataHandler is null until
 * then.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 游戏数据管理器
    /// 
    /// 在其他类中，使用 GameDataMgr m_DataMgr = GameDataMgr.S; 获取实例
    /// </summary>
    public class GameDataMgr : EventObj
    {
        /// <summary>
        /// Set in Awake and null before then. Code reading GameDataMgr.S, including the data
        /// classes, relies on Awake having run.
        /// </summary>
        public static GameDataMgr S = null;

        /// <summary>
        /// Owns the loaded data. It is created only by Init, so it is null between Awake and Init.
        /// </summary>
        private GameDataHandler m_GameDataHandler;

        public GameDataMgr()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            S = this;
        }

        protected override void SetInterestEvent()
        {
            // A new event needs both an entry here and a case in HandleEvent. An id that arrives
            // without a case falls to the default branch and is only logged.
            m_InteresetEvents = new int[] {
                (int)EventID.OnNewShipBought,
                (int)EventID.OnAddGoldCount,
                (int)EventID.OnAddDiamondCount,
                (int)EventID.OnTreasureBoxCollected,
                (int)EventID. OnMergeShip,
                (int)EventID.OnAddExp,
                (int)EventID.OnMonsterKilled,
                (int)EventID.OnDragShipFromMergeContainerToAnother,
                (int)EventID.OnDragShipFromWorldToMergeContainer,
                (int)EventID.OnRemoveShipFromMergeContainer,
                (int)EventID.OnAddTalentLevel,
                (int)EventID.OnAddTPCount,
                (int)EventID.OnHarborUnlocked,
                (int)EventID.OnNewWorldUnlocked
            };
        }

        /// <summary>
        /// The length checks guard only the number of entries. The casts in the HandleMsg methods
        /// unbox exactly, so a payload with the right count but a wrong boxed type, such as an int
        /// where a long is read, throws InvalidCastException instead of logging. A failed length
        /// check logs a warning and returns without touching the data.
        /// </summary>
        public override void HandleEvent(int eventId, params object[] param)
        {
            EventID eventID = (EventID)eventId;
            switch (eventID)
            {
                // Payload order is world index, ship index, bought count and container index as
                // ints, then a bool that is true for a gold purchase.
                case EventID.OnNewShipBought:
                    if (param == null || param.Length != 5)
                    {
                        Log.w("Handle msg OnNewShipBought, but param pattern wrong!");
                        return;
                    }
                    HandleMsgOnShipBought(param);
                    break;
                // Needs a boxed long. PlayerInfoData sends 0L for this event; a plain 0 would box
                // as an int and fail the cast in HandleMsgOnAddGoldCount.
                case EventID.OnAddGoldCount:
                    if (param == null || param.Length != 1)
                    {
                        Log.w("Handle msg OnAddGoldCount, but param pattern wrong!");
                        return;
                    }
                    HandleMsgOnAddGoldCount(param);
                    break;
                case EventID.OnAddDiamondCount:
                    if (param == null || param.Length != 1)
                    {
                        Log.w("Handle msg OnAddDiamondCount, but param pattern wrong!");
                        return;
                    }
                    HandleMsgOnAddDiamondCount(param);
                    break;
                case EventID.OnTreasureBoxCollected:
                    if (param == null || param.Length != 1)
                    {
                        Log.w("Handle msg OnTreasureBoxCollected, but param pattern wrong!");
                        return;
                    }
                    HandleMsgAddTreasureBoxCount(param);
                    break;
                case EventID.OnAddExp:
                    if (param == null || param.Length != 1)
                    {
                        Log.w("Handle msg OnAddExp, but param pattern wrong!");
                        return;
                    }
                    HandleMsgOnAddExp(param);
                    break;

                case EventID.OnMonsterKilled:
                    if (param == null || param.Length != 1)
                    {
                        Log.w("Handle msg OnMonsterKilled, but param pattern wrong!");
                        return;
                    }
                    HandleMsgOnMonsterKilled(param);
                    break;

                // The drag, remove and new-world cases skip the length check because their
                // handlers never read param, so any payload, null included, is accepted.
                case EventID.OnDragShipFromMergeContainerToAnother:
                    HandleMsgDragShipFromMergeContainerToAnother(param);
                    break;

                case EventID.OnDragShipFromWorldToMergeContainer:
                    HandleMsgDragShipFromWorldToMergeContainer(param);
                    break;

                case EventID.OnMergeShip:
                    if (param == null || param.Length != 1)
                    {
                        Log.w("Handle msg OnMergeShip, but param pattern wrong!");
                        return;
                    }
                    HandleMsgMergeShip(param);
                    break;

                // Demands exactly two entries; HandleMsgAddTalentLevel takes the talent id from
                // the first.
                case EventID.OnAddTalentLevel:
                    if (param == null || param.Length != 2)
                    {
                        Log.w("Handle msg OnAddTalentLevel, but param pattern wrong!");
                        return;
                    }
                    HandleMsgAddTalentLevel(param);
                    break;

                case EventID.OnAddTPCount:
                    if (param == null || param.Length != 1)
                    {
                        Log.w("Handle msg OnAddTPCount, but param pattern wrong!");
                        return;
                    }
                    HandleMsgAddTPCount(param);
                    break;

                case EventID.OnHarborUnlocked:
                    if (param == null || param.Length != 1)
                    {
                        Log.w("Handle msg OnHarborUnlocked, but param pattern wrong!");
                        return;
                    }
                    HandleMsgHarborUnlocked(param);
                    break;

                case EventID.OnRemoveShipFromMergeContainer:
                    HandleMsgRemoveShipFromMergeContainer(param);
                    break;

                case EventID.OnNewWorldUnlocked:
                    HandleMsgNewWorldUnlocked(param);
                    break;


                // Logs the raw id and its enum name and leaves the data unchanged.
                default:
                    Log.w("未知事件  eventId=" + eventId + " (EventID)eventId = " + (EventID)eventId);
                    break;
            }
        }

        public void Save()
        {
            m_GameDataHandler.Save();
        }

        /// <summary>
        /// Builds the handler, whose constructor loads the saved data, turns on auto-save and
        /// starts the boost countdown.
        /// </summary>
        public void Init()
        {
            m_GameDataHandler = new GameDataHandler();
        }

        #region Get Data
        public GameData GetGameData()
        {
            return m_GameDataHandler.GetGameData();
        }

        public PlayerInfoData GetPlayerInfoData()
        {
            return m_GameDataHandler.GetPlayerInfodata();
        }

        public ShipBoughtData GetShipBoughtData()
        {
            return m_GameDataHandler.GetShipBoughtData();
        }

        public int GetUnlockedShipIndex()
        {
            return m_GameDataHandler.GetUnlockedShipIndex();
        }

        public TalentData GetTalentData()
        {
            return m_GameDataHandler.GetTalentData();
        }

        public ShipInUseData GetShipInUseData()
        {
            return m_GameDataHandler.GetShipInUseData();
        }

        public AreaUnlockData GetAreaUnlockedData()
        {
            return m_GameDataHandler.GetAreaUnlockData();
        }

        #endregion

        #region Event Handler
        /// <summary>
        /// A purchase is always added to the total count. It is added to the gold-purchase list
        /// only when the fifth entry is true.
        /// </summary>
        private void HandleMsgOnShipBought(params object[] param)
        {
            int newGameIndex = (int)param[0];
            int shipIndex = (int)param[1];
            int boughtCount = (int)param[2];
            int containerIndex = (int)param[3];
            bool isBoughtByGold = (bool)param[4];

            m_GameDataHandler.OnNewShipBought(newGameIndex, shipIndex, boughtCount, containerIndex, isBoughtByGold);
        }

        private void HandleMsgOnAddGoldCount(params object[] param)
        {
            long goldCount = (long)param[0];
            m_GameDataHandler.OnAddGoldCount(goldCount);
        }

        private void HandleMsgOnAddDiamondCount(params object[] param)
        {
            int diamondCount = (int)param[0];
            m_GameDataHandler.OnAddDiamondCount(diamondCount);
        }


        /// <summary>
        /// A negative count lowers the collected box total, which PlayerInfoData clamps at zero.
        /// </summary>
        private void HandleMsgAddTreasureBoxCount(params object[] param)
        {
            int count = (int)param[0];
            m_GameDataHandler.AddTreasureBoxCount(count);

        }

        private void HandleMsgOnAddExp(params object[] param)
        {
            int exp = (int)param[0];
            m_GameDataHandler.OnAddExp(exp);
        }


        private void HandleMsgOnMonsterKilled(params object[] param)
        {
            int monsterId = (int)param[0];
            m_GameDataHandler.OnMonsterKilled(monsterId);
        }


        /// <summary>
        /// The merge is recorded first, which may raise the world's unlocked ship id and send
        /// OnShipUnlockIndexChanged. Only then is the ship-in-use data refreshed.
        /// </summary>
        private void HandleMsgMergeShip(params object[] param)
        {
            int mergedShipIndex = (int)param[0];
            Ixberex.Log.w("======handle ship merge======");
            m_GameDataHandler.OnShipMerged(mergedShipIndex);
            m_GameDataHandler.OnShipInUseChanged();
        }

        /// <summary>
        /// The three drag and remove events all end in the same ship-in-use refresh, and the
        /// payload is not read.
        /// </summary>
        private void HandleMsgDragShipFromWorldToMergeContainer(params object[] param)
        {
            m_GameDataHandler.OnShipInUseChanged();
        }


        private void HandleMsgRemoveShipFromMergeContainer(params object[] param)
        {
            m_GameDataHandler.OnShipInUseChanged();
        }

        private void HandleMsgDragShipFromMergeContainerToAnother(params object[] param)
        {
            m_GameDataHandler.OnShipInUseChanged();
        }

        private void HandleMsgAddTalentLevel(object[] param)
        {
            int talentId = (int)param[0];
            m_GameDataHandler.OnAddTalentLevel(talentId);
        }

        private void HandleMsgAddTPCount(object[] param)
        {
            int count = (int)param[0];
            m_GameDataHandler.OnAddTPCount(count);
        }

        private void HandleMsgHarborUnlocked(object[] param)
        {
            int harborId = (int)param[0];
            m_GameDataHandler.OnHarborUnlocked(harborId);
        }

        /// <summary>
        /// Resets the ship-in-use and area-unlock data at once. The player's gold and treasure box
        /// reset follows after a Timer.S delay.
        /// </summary>
        private void HandleMsgNewWorldUnlocked(object[] param)
        {
            m_GameDataHandler.OnNewWorldUnlocked();
        }

        #endregion
    }
}
