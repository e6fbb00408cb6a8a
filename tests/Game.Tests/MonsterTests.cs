/*
 * Plays the sea-monster feature through the running game under the xUnit harness. Each test calls
 * StartGame first, which sets the guide flags and waits for the start log. Next, SpawnSoon forces
 * a spawn, and Tap or FightDownTo strike the monster through EasyTouch. The tests then read UI
 * text, the HP bar fill, the singleton managers and the shared m_Logs list. The monster is always
 * read fresh from MonstersMgr, so after it leaves or dies the Monster property is null.
 */
using System.Collections.Generic;
using System.Linq;
using HedgehogTeam.EasyTouch;
using Ixberex;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MonsterTests : GameTest
    {
        /// <summary>
        /// The monster currently held by MonstersMgr, or null when none is out. It is re-read on
        /// every access, so an assert after it leaves sees null.
        /// </summary>
        private Transform Monster
        {
            get { return MonstersMgr.S.GetCurrentMonster(); }
        }

        /// <summary>Starts the game, with the monster guide done and a ship at sea if asked.</summary>
        private void StartGame(bool guideDone = true, bool ship = true)
        {
            // Guide steps 1 to 6 finished allow monsters; stopping at 5 leaves the last step open,
            // which the guide test uses to block spawning.
            for (int i = 1; i <= (guideDone ? 6 : 5); i++)
            {
                PlayerPrefs.SetInt("GuideFinish_" + i, 1);
            }
            new GameObject("GameMgr").AddComponent<GameMgr>();
            // Steps at most 20 frames and stops as soon as the start log appears. Events sent
            // before that point could reach managers that are not yet listening.
            for (int i = 0; i < 20 && !m_Logs.Contains("Game start complete"); i++)
            {
                EngineLoop.Frame();
            }
            if (ship)
            {
                // Puts a ship of kind 1001 with a fresh uid at the origin, so there is a ship at
                // sea for the monster to attack.
                EventSystem.S.Send(EventID.OnSpawnShipInWorld, 1001, ShipsMgr.GetShipUid(), Vector3.zero);
            }
        }

        /// <summary>Puts the spawn counter past the interval, so the next tick spawns.</summary>
        private void SpawnSoon()
        {
            // 1000 is far past any spawn interval. The 1.1-second run then gives the manager at
            // least one tick to spawn.
            MonstersMgr.S.SpawnMonsterTime = 1000f;
            EngineLoop.Run(1.1f);
        }

        /// <summary>A finger's tap on the monster.</summary>
        private void Tap()
        {
            // The tap lands on the monster's screen position under the main camera. A frame
            // between touch start and end lets EasyTouch see a whole tap.
            Vector2 point = Camera.main.WorldToScreenPoint(Monster.position);
            EasyTouch.TouchStart(point);
            EngineLoop.Frame();
            EasyTouch.TouchEnd(point);
        }

        private static T Find<T>(string name) where T : Component
        {
            // Finds by scene name and returns the component. A missing object fails on the null
            // GameObject, not with a clean assert.
            return GameObject.Find(name).GetComponent<T>();
        }

        /// <summary>The reward panel's part of that name.</summary>
        private static T InPanel<T>(string name) where T : Component
        {
            // Searches only inside the live OctopusPanel, so it must be called while the reward or
            // escape panel is open.
            return Object.FindObjectOfType<OctopusPanel>().transform.Find(name).GetComponent<T>();
        }

        private float HPLeft
        {
            // The HP bar's fill runs from 1 at full health to 0 at death, and the share checks
            // depend on this.
            get { return Find<Image>("m_HPBar").fillAmount; }
        }

        /// <summary>Engages the monster with a tap and taps it until its HP share is at most that.</summary>
        private void FightDownTo(float share)
        {
            // The first tap engages the monster. The loop then stops on the kill log or once the
            // fill is at or below the share; for example, 0.5 stops at the first tap that brings
            // HP to half.
            Tap();
            while (!m_Logs.Contains("Monster killed ") && HPLeft > share)
            {
                Tap();
            }
        }

        [Fact]
        public void AMonsterSpawnsOverAShipAfterTheFirstIntervalAndLeavesWhenIgnored()
        {
            StartGame();
            // 119 seconds is still short of the first spawn, so neither monster nor button may
            // exist yet. The extra 3.5 seconds crosses the interval.
            EngineLoop.Run(119f);
            Assert.Null(Monster);
            Assert.Null(GameObject.Find("m_GuaiWuBtn"));
            EngineLoop.Run(3.5f);

            Transform ship = ShipsMgr.S.ShipList[0].transform;
            // The monster sits on the ship and the ship's GravityBody is frozen while it is held.
            Assert.True(Vector3.Distance(ship.position, Monster.position) < 0.01f);
            Assert.True(ship.GetComponent<GravityBody>().IsFreezed);
            Assert.Equal("00:59", Find<Text>("m_TxtGuaiWu").text);

            // Left untouched for 60 more seconds, the monster leaves. The ship is released and
            // LastMonsterFlee is set, which raises the next monster's HP.
            EngineLoop.Run(60f);
            Assert.Null(Monster);
            Assert.Null(GameObject.Find("m_GuaiWuBtn"));
            Assert.False(ship.GetComponent<GravityBody>().IsFreezed);
            Assert.True(MonstersMgr.S.LastMonsterFlee);
        }

        [Fact]
        public void TheMonsterCountdownGoesOnAfterTheButtonsAreHiddenAndANewMonsterRestartsIt()
        {
            StartGame();
            SpawnSoon();
            GameObject buttons = Object.FindObjectOfType<GamePanelLeftBtnMgr>().gameObject;
            // The countdown must keep running while the left buttons are inactive. After 11.5
            // seconds in all, the shown time has dropped to 00:49.
            buttons.SetActive(false);
            EngineLoop.Run(10f);
            buttons.SetActive(true);
            EngineLoop.Run(1.5f);
            Assert.Equal("00:49", Find<Text>("m_TxtGuaiWu").text);

            // A new spawn event with 30 seconds restarts the countdown. 5.7 seconds later it shows
            // 00:25 instead of carrying on from the old value.
            EventSystem.S.Send(EventID.OnMonsterSpawned, Monster, 30);
            EngineLoop.Run(5.7f);
            Assert.Equal("00:25", Find<Text>("m_TxtGuaiWu").text);
        }

        [Fact]
        public void TheLeftButtonOpensTheFightAndEachTapHitsForTheShipsDamage()
        {
            StartGame();
            SpawnSoon();
            Find<Button>("m_GuaiWuBtn").Press();
            EngineLoop.Frame();

            // Opening the fight shows a 20-second timer and a full HP bar.
            Assert.Equal("00:00:20", Find<Text>("m_CountDownText").text);
            Assert.Equal(1f, HPLeft);
            Tap();
            Tap();
            int hp = MonstersMgr.S.CurMousterHP;
            Assert.Equal(10, ShipsMgr.S.GetShipDamage());
            // Two taps at the ship's damage of 10 take 20 HP. For example, with hp 300 the fill is
            // 280/300, about 0.9333, compared to 4 places.
            Assert.Equal((hp - 20f) / hp, HPLeft, 4);
        }

        [Fact]
        public void AMonsterTappedLateInItsStayStaysForTheWholeFight()
        {
            StartGame();
            SpawnSoon();
            // The tap comes 45 seconds into the stay, with about 15 seconds left. The fight's own
            // 20-second timer still governs, so after 16 seconds the monster remains and 4 seconds
            // are shown.
            EngineLoop.Run(45f);
            Tap();
            EngineLoop.Run(16f);

            Assert.NotNull(Monster);
            Assert.Equal("00:00:04", Find<Text>("m_CountDownText").text);
        }

        /// <summary>
        /// Kills the monster and presses the given reward button. It returns the diamond
        /// multiplier, meaning the diamonds gained divided by the amount the panel showed: 1 for a
        /// plain claim, 3 for the ad.
        /// </summary>
        private long KillAndCollect(string button)
        {
            StartGame();
            SpawnSoon();
            FightDownTo(0f);
            // The kill closes the fight panel and opens the reward panel, whose gold is 320
            // seconds of total income.
            Assert.Null(Object.FindObjectOfType<FightSeaMonsterPanel>());
            Assert.Equal((ShipsMgr.S.GetTotalIncomePerSec() * 320).ToString(), InPanel<Text>("m_GoldText").text);
            // The first character of the diamond text is a prefix, so Substring(1) leaves just the
            // number.
            int diamonds = int.Parse(InPanel<Text>("m_DiamondText").text.Substring(1));
            long before = GameDataMgr.S.GetPlayerInfoData().m_DiamondCount;
            InPanel<Button>(button).Press();
            EngineLoop.Run(3f);
            Assert.Null(Object.FindObjectOfType<OctopusPanel>());
            return (GameDataMgr.S.GetPlayerInfoData().m_DiamondCount - before) / diamonds;
        }

        [Fact]
        public void KillingTheMonsterRecordsTheKillAndPaysTheRewardOnce()
        {
            // Only one diamond share is paid. The kill count for ship 1001 on world 1 becomes 1,
            // and the collection icon shows the count and is unlocked.
            Assert.Equal(1, KillAndCollect("m_GetRewardButton"));

            Assert.Equal(1, GameDataMgr.S.GetPlayerInfoData().GetMonsterKilledCount(1001, 1));
            KillMonsterInfoIcon icon = new KillMonsterInfoIcon();
            icon.monsterType = MonsterController.MonsterType.Octopus;
            icon.lockedIcon = new GameObject().AddComponent<Image>();
            icon.unLockedIcon = new GameObject().AddComponent<Image>();
            icon.countText = new GameObject().AddComponent<Text>();
            icon.SetUIInfo();
            Assert.Equal("1", icon.countText.text);
            Assert.True(icon.unLockedIcon.enabled);
        }

        [Fact]
        public void TheRewardedAdPaysTheRewardThreeTimes()
        {
            Assert.Equal(3, KillAndCollect("m_AdDoubleButton"));
            // The rewarded ad is shown through the test ad unit before the triple payment.
            Assert.Contains("Test ad shown: test-unit-android (rewarded)", m_Logs);
        }

        [Fact]
        public void WithLittleHPLeftWhenTimeRunsOutAnAdBuysMoreTimeOnceThenTheMonsterFlees()
        {
            StartGame();
            SpawnSoon();
            // Half the HP is left when the 20-second timer ends, so the escape panel offers an ad
            // for 20 more seconds instead of a flight.
            FightDownTo(0.5f);
            EngineLoop.Run(20f);

            Assert.True(InPanel<Transform>("m_EscapePanel").gameObject.activeSelf);
            Assert.Equal("+20s", InPanel<Text>("m_AddTimerText").text);
            InPanel<Button>("m_AddTimerButton").Press();
            // After the ad, the panel closes and a fresh 20 seconds run. At 1.1 seconds in, it
            // shows 19.
            EngineLoop.Run(1.1f);
            Assert.Null(Object.FindObjectOfType<OctopusPanel>());
            Assert.Equal("00:00:19", Find<Text>("m_CountDownText").text);

            // The offer comes only once: when the second timer ends, the monster leaves with no
            // panel.
            EngineLoop.Run(21f);
            Assert.Null(Object.FindObjectOfType<OctopusPanel>());
            Assert.Null(Monster);
            Assert.Contains("Monster leave", m_Logs);
        }

        [Theory]
        [InlineData(0.6f, false)]
        [InlineData(0.5f, true)]
        public void MoreHPLeftThanTheTableAllowsOrARefusalMakesTheMonsterFlee(float share, bool refuse)
        {
            StartGame();
            SpawnSoon();
            // With 0.6 of HP left, no offer is made and the monster flees at once. With 0.5 the
            // offer appears, and refusing it through closeButton gives the same flight.
            FightDownTo(share);
            EngineLoop.Run(20f);
            Assert.Equal(refuse, Object.FindObjectOfType<OctopusPanel>() != null);
            if (refuse)
            {
                InPanel<Button>("closeButton").Press();
            }
            EngineLoop.Run(2f);

            Assert.Null(Monster);
            Assert.Null(Object.FindObjectOfType<FightSeaMonsterPanel>());
            Assert.True(MonstersMgr.S.LastMonsterFlee);
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void NoMonsterComesBeforeTheGuideIsDoneOrWithoutAShipAtSea(bool guideDone, bool ship)
        {
            // One case has the guide unfinished and the other has no ship; either one alone must
            // stop the spawn.
            StartGame(guideDone, ship);
            SpawnSoon();
            EngineLoop.Run(2f);
            Assert.Null(Monster);
        }

        [Fact]
        public void AnyShipAtSeaMayBeAttacked()
        {
            StartGame();
            // A second ship is added so that there are two targets.
            EventSystem.S.Send(EventID.OnSpawnShipInWorld, 1001, ShipsMgr.GetShipUid(), Vector3.zero);
            HashSet<int> attacked = new HashSet<int>();
            // Up to 40 spawns, stopping once both ships have been frozen. If no ship is frozen,
            // FindIndex adds -1 and the final check fails.
            for (int i = 0; i < 40 && attacked.Count < 2; i++)
            {
                SpawnSoon();
                attacked.Add(ShipsMgr.S.ShipList.FindIndex(s => s.GetComponent<GravityBody>().IsFreezed));
                // Sending the monster away and stepping a frame clears it before the next forced
                // spawn.
                Monster.GetComponent<MonsterController>().Leave();
                EngineLoop.Frame();
            }
            Assert.Equal(new[] { 0, 1 }, attacked.OrderBy(i => i));
        }

        [Fact]
        public void HPIsTheShipsAttackTimesTheTableClicksAndAFleeShiftsTheClicksUp()
        {
            StartGame();
            MonsterController monster = Object.Instantiate(Resources.Load<GameObject>("Monster1")).GetComponent<MonsterController>();
            MonsterData data = new MonsterData(monster);
            HashSet<int> plain = new HashSet<int>();
            HashSet<int> afterFlee = new HashSet<int>();
            // 300 rolls sample the random click count. Each flee roll must reset LastMonsterFlee
            // so that it applies to one monster only.
            for (int i = 0; i < 300; i++)
            {
                data.InitData();
                plain.Add(data.InitHP);
                MonstersMgr.S.LastMonsterFlee = true;
                data.InitData();
                afterFlee.Add(data.InitHP);
                Assert.False(MonstersMgr.S.LastMonsterFlee);
            }
            // Switching the type to Hydra makes a HP whose two-thirds equals some plain Octopus
            // HP.
            monster.m_MonsterType = MonsterController.MonsterType.Hydra;
            data.InitData();

            // Plain HP is 10 times a click count from 25 to 35, so 250 to 350 in steps of 10.
            // After a flee, the listed set from 300 to 400 is expected instead.
            Assert.Equal(Enumerable.Range(25, 11).Select(c => 10 * c), plain.OrderBy(h => h));
            Assert.Equal(new[] { 300, 310, 320, 330, 340, 360, 380, 400 }, afterFlee.OrderBy(h => h));
            Assert.Contains(data.InitHP * 2 / 3, plain);
        }
    }
}
