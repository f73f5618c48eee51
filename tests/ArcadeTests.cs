using UnityEngine;
using Xunit;

namespace Tests
{
    public class ArcadeTests
    {
        [Fact]
        public void FightEndsLoggedAndTheLossHealsThePlayer()
        {
            Play.Start(2);
            GameMaster gm = GameMaster.instance;
            gm.aPlayerStats.health = 40; // kept from an earlier fight
            Play.Do("menu 1", "wait 2", "battle", "wait 2");
            Assert.Equal("ArcadeBattle", Engine.CurrentScene);
            CharacterStats player = Play.Get<CharacterStats>("P1");
            Assert.Equal(40, player.health);
            CharacterStats enemy = Play.Get<CharacterStats>("P2");
            Assert.Equal(ItemManager.instance.shield[enemy.shield].radius, enemy.shieldRadius); // its gear's stats are refreshed

            // The player has no controller and stands still: the enemy wins.
            Play.Until(() => Play.Logs.Contains("Arcade Battle Ended!"), 10800);
            Assert.Equal(new[] { "Arcade Battle Ended!" }, Play.Logs);
            Assert.Equal(0, player.health);
            Assert.Equal(100, gm.aPlayerStats.health);
        }
    }
}
