using UnityEngine;
using Xunit;

namespace Tests
{
    public class CareerBattleTests
    {
        private const string End = "CareerBattleMenus/CareerBattleEnded/";

        /// <summary>Runs the fight to its results screen (P1 swinging on the keyboard if asked), then lets the counters finish.</summary>
        private static void FightToResults(bool swing, int fame, int gold)
        {
            GameObject results = Play.Get<Transform>("CareerBattleMenus/CareerBattleEnded").gameObject;
            for (int f = 0; f < 10800 && !results.activeSelf; f++) Play.Do(swing && f % 40 == 0 ? "press KBL" : "wait 1");
            Assert.True(results.activeSelf, "the fight did not end");
            Assert.Equal($"{fame} / 100", Play.Text(End + "FameText"));
            Assert.Equal(gold.ToString(), Play.Text(End + "Gold"));
            Play.Do("wait 360"); // half a second, then five of counting up
            Assert.Equal($"{fame + 25} / 100", Play.Text(End + "FameText"));
            Assert.Equal((gold + 25).ToString(), Play.Text(End + "Gold"));
            Assert.Equal(fame + 25, GameMaster.instance.cCurFame);
            Assert.Equal(gold + 25, GameMaster.instance.gold);
        }

        [Fact]
        public void ResultsAddTheRewardsAndKeepHealthByTheOutcome()
        {
            Play.Start(3);
            GameMaster gm = GameMaster.instance;
            gm.qfP1Controller = 3; // P1 takes the keyboard in battle
            Play.Do("menu 0", "wait 2", "tap CareerMenus/CharSelect/Select", "wait 1"); // the free fighter
            Assert.Equal("CareerBattle", Engine.CurrentScene);
            CharacterStats enemy = Play.Get<CharacterStats>("P2");
            Assert.Equal(ItemManager.instance.shield[enemy.shield].radius, enemy.shieldRadius); // its gear's stats are refreshed

            // First fight: the player stands still and loses; a loss heals fully.
            gm.cPlayerStats.health = 40;
            FightToResults(false, 0, 25);
            Assert.Equal(0, Play.Get<CharacterStats>("P1").health);
            Assert.Equal(100, gm.cPlayerStats.health);

            // Forward to the shop, take the free offer, fight again with 40 health against a weakened
            // enemy that stands still while the player hops towards it.
            Play.Do("tap " + End + "Forward", "wait 1");
            Assert.Equal("CareerMenus", Engine.CurrentScene);
            gm.cPlayerStats.health = 40;
            Play.Do("tap CareerMenus/UpgradeSelect/Select", "wait 1");
            Play.Get<CharacterStats>("P2").health = 1;
            BattleAI ai = Play.Get<BattleAI>("P2");
            Play.Until(() => ai.enabled, 600); // the start of the fight hands the enemy to its AI
            ai.enabled = false;
            Play.Do("axis KBH2 -1");
            CharacterStats player = Play.Get<CharacterStats>("P1");
            FightToResults(true, 25, 50);
            Assert.InRange(player.health, 1, 40);
            Assert.Equal(player.health + 30, gm.cPlayerStats.health); // a win heals 30
        }
    }
}
