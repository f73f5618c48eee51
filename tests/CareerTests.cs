/*
 * Plays the career from a game seeded with 7. Tapping the 50-gold fighter is refused, the 25-gold
 * one is bought and starts a battle, and then, with 100 gold, the shop's middle upgrade is bought
 * and worn. Worn maps an upgrade type to the cPlayerStats field it fills, so the check holds for
 * whatever upgrade the seed rolls.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CareerTests
    {
        private const string Select = "CareerMenus/CharSelect/";
        private const string Shop = "CareerMenus/UpgradeSelect/";

        /// <summary>The cPlayerStats slot that an upgrade of this type fills (CareerUpgrade's types 0..6).</summary>
        private static int Worn(CharacterStats s, int type) =>
            new[] { s.armor, s.helmet, s.gloves, s.shield, s.weapon, s.pants, s.shoes }[type];

        [Fact]
        public void BuyingAFighterAndAnUpgradeStartsTheFights()
        {
            Play.Start(7);
            GameMaster gm = GameMaster.instance;
            Play.Do("menu 0", "wait 2");
            Assert.Equal("CareerMenus", Engine.CurrentScene);
            CareerMenus menus = Play.Get<CareerMenus>("CareerMenus");

            // 50 gold is more than the 25 the career starts with: refused, price in red.
            Assert.Equal(Color.red, Play.Get<TextMesh>(Select + "CharacterBtn2/Price").color);
            Play.Do("tap " + Select + "CharacterBtn2");
            // csSelected staying 0 shows the refused tap left the selection unchanged.
            Assert.Equal(0, Play.Field<int>(menus, "csSelected"));

            Play.Do("tap " + Select + "CharacterBtn1");
            Assert.Equal("0", Play.Text("CareerMenus/Gold"));
            Assert.Equal("-25", Play.Text("CareerMenus/Gold/Cost"));
            string name = Play.Text(Select + "CharacterBtn1/Name");
            Play.Do("tap " + Select + "Select", "wait 1");
            Assert.Equal(0, gm.gold);
            Assert.Equal("CareerBattle", Engine.CurrentScene);
            Assert.Equal(name, gm.cPlayerStats.name);

            // The shop: buy the middle offer and wear it in the next fight.
            gm.gold = 100;
            // "menu 0 1" opens the career menus straight on the shop stage.
            Play.Do("menu 0 1", "wait 2");
            CareerUpgrade offer = Play.Get<CareerUpgrade>(Shop + "UpgradeBtn1");
            // The offer must differ from what is already worn, or the check after buying would
            // pass without the upgrade being equipped.
            Assert.NotEqual(offer.item, Worn(gm.cPlayerStats, offer.type));
            Play.Do("tap " + Shop + "UpgradeBtn1", "tap " + Shop + "Select", "wait 1");
            Assert.Equal(100 - offer.price, gm.gold);
            Assert.Equal(offer.item, Worn(gm.cPlayerStats, offer.type));
            Assert.Equal("CareerBattle", Engine.CurrentScene);
        }
    }
}
