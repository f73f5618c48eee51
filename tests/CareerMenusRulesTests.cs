/*
 * Opens the career menus of a fresh game with 25 gold, on either the fighter stage or the shop
 * stage, and checks the rules behind them. It covers which fighters the gold covers, what tapping
 * a fighter or an upgrade shows in the gold and cost texts, what Select spends and equips, and how
 * FitText breaks a long name. Offer overwrites a rolled upgrade's type, item and price, so the
 * outcome does not depend on the random roll. Play.Call and Play.Field reach private members by
 * reflection.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The career menus' rules: the fighters' prices against the gold, the shop's upgrade purchase
    /// and the name fitting of its scrolls.
    /// </summary>
    public class CareerMenusRulesTests
    {
        private const string Fighters = "CareerMenus/CharSelect/";
        private const string Shop = "CareerMenus/UpgradeSelect/";

        /// <summary>The career menus on a stage (0 fighters, 1 shop) of a fresh game with 25 gold.</summary>
        private static CareerMenus Open(int stage)
        {
            Play.Start();
            // The stage is passed as a second argument, so Open(1) runs "menu 0 1".
            Play.Do("menu 0 " + stage, "wait 3");
            return Play.Get<CareerMenus>("CareerMenus");
        }

        /// <summary>
        /// Read through GameMaster.instance on every access, so it gives the stats as they stand
        /// after Select.
        /// </summary>
        private static CharacterStats Player => GameMaster.instance.cPlayerStats;

        // ---- fighters ----

        [Fact]
        public void FightersCostZeroTwentyFiveAndFiftyAndAreDarkAndRedWhenTheGoldIsShort()
        {
            CareerMenus menus = Open(0);
            Assert.Equal(new[] { 0, 25, 50 }, Play.Field<int[]>(menus, "csPrice"));
            // A price of 0 is shown as an empty text, not as "0".
            Assert.Equal("", Play.Text(Fighters + "CharacterBtn0/Price"));
            Assert.Equal("25", Play.Text(Fighters + "CharacterBtn1/Price"));
            Assert.Equal("50", Play.Text(Fighters + "CharacterBtn2/Price"));
            Assert.False(Commands.Find(Fighters + "CharacterBtn0/ScrollDark").gameObject.activeSelf);
            // Fighter 1 costs exactly the 25 gold and is not darkened, so a price equal to the
            // gold counts as affordable; only the 50-gold fighter is darkened.
            Assert.False(Commands.Find(Fighters + "CharacterBtn1/ScrollDark").gameObject.activeSelf);
            Assert.True(Commands.Find(Fighters + "CharacterBtn2/ScrollDark").gameObject.activeSelf);
            Assert.Equal(Color.white, Play.Get<TextMesh>(Fighters + "CharacterBtn1/Price").color);
            Assert.Equal(Color.red, Play.Get<TextMesh>(Fighters + "CharacterBtn2/Price").color);
        }

        [Fact]
        public void AnUnaffordableFighterCannotBeSelectedSoSelectBuysTheFreeOne()
        {
            Open(0);
            string free = Play.Get<CharacterStats>(Fighters + "CharacterBtn0/Character0").name;
            // The two names must differ, or the final check could not tell which fighter was
            // bought.
            Assert.NotEqual(free, Play.Get<CharacterStats>(Fighters + "CharacterBtn2/Character2").name);
            Play.Do("tap " + Fighters + "CharacterBtn2");
            // The refused tap changes nothing: the gold still shows 25 and no cost is shown.
            Assert.Equal("25", Play.Text("CareerMenus/Gold"));
            Assert.Equal("", Play.Text("CareerMenus/Gold/Cost"));
            Play.Do("tap " + Fighters + "Select", "wait 1");
            Assert.Equal("CareerBattle", Engine.CurrentScene);
            Assert.Equal(25, GameMaster.instance.gold);
            Assert.Equal(free, Player.name);
        }

        [Fact]
        public void AnAffordableFighterIsSelectedAndBoughtForItsPrice()
        {
            Open(0);
            string bought = Play.Get<CharacterStats>(Fighters + "CharacterBtn1/Character1").name;
            Assert.NotEqual(bought, Play.Get<CharacterStats>(Fighters + "CharacterBtn0/Character0").name);
            Play.Do("tap " + Fighters + "CharacterBtn1");
            // The cost comes off the shown gold as soon as the fighter is tapped: 25 - 25 = 0,
            // with -25 beside it.
            Assert.Equal("0", Play.Text("CareerMenus/Gold"));
            Assert.Equal("-25", Play.Text("CareerMenus/Gold/Cost"));
            Play.Do("tap " + Fighters + "Select", "wait 1");
            Assert.Equal("CareerBattle", Engine.CurrentScene);
            Assert.Equal(0, GameMaster.instance.gold);
            Assert.Equal(bought, Player.name);
        }

        // ---- upgrades ----

        /// <summary>Makes the shop's upgrade i a known one, as RandomUpgrade would have rolled it.</summary>
        private static CareerUpgrade Offer(int i, int type, int item, int price)
        {
            CareerUpgrade up = Play.Get<CareerUpgrade>(Shop + "UpgradeBtn" + i);
            up.type = type;
            up.item = item;
            up.price = price;
            return up;
        }

        [Fact]
        public void UpgradeZeroIsFree()
        {
            Open(1);
            // Price 35 is above the 25 gold, yet upgrade 0 is taken without charge; type 1 writes
            // the item 3 into the helmet.
            Offer(0, 1, 3, 35);
            Play.Do("tap " + Shop + "Select", "wait 1");
            Assert.Equal("CareerBattle", Engine.CurrentScene);
            Assert.Equal(25, GameMaster.instance.gold);
            Assert.Equal(3, Player.helmet);
        }

        [Fact]
        public void APricedUpgradeTakesItsPriceAndIsWorn()
        {
            Open(1);
            Offer(1, 5, 2, 15);
            Play.Do("tap " + Shop + "UpgradeBtn1");
            // Tapping previews the price: 25 - 15 = 10.
            Assert.Equal("10", Play.Text("CareerMenus/Gold"));
            Play.Do("tap " + Shop + "Select", "wait 1");
            Assert.Equal("CareerBattle", Engine.CurrentScene);
            Assert.Equal(10, GameMaster.instance.gold);
            Assert.Equal(2, Player.pants);
        }

        [Fact]
        public void AnUpgradeThePurchaseRefusesIsNotWorn()
        {
            Open(1);
            Offer(1, 5, 2, 15);
            Play.Do("tap " + Shop + "UpgradeBtn1");
            // The gold is lowered after the tap, below the price of 15, so the purchase made at
            // Select is refused: the scene stays, the gold stays 10 and the pants stay 0.
            GameMaster.instance.gold = 10;
            Play.Do("tap " + Shop + "Select", "wait 1");
            Assert.Equal("CareerMenus", Engine.CurrentScene);
            Assert.Equal(10, GameMaster.instance.gold);
            Assert.Equal(0, Player.pants);
        }

        /// <summary>
        /// Type 4 is left out here because a weapon also sets weaponType; it has its own test
        /// below.
        /// </summary>
        [Theory]
        [InlineData(0, "armor")]
        [InlineData(1, "helmet")]
        [InlineData(2, "gloves")]
        [InlineData(3, "shield")]
        [InlineData(5, "pants")]
        [InlineData(6, "shoes")]
        public void EquipUpgradeWritesTheItemIntoItsSlot(int type, string slot)
        {
            CareerMenus menus = Open(1);
            Offer(0, type, 2, 0);
            Play.Call(menus, "EquipUpgrade");
            Assert.Equal(2, Play.Field<int>(Player, slot));
        }

        [Fact]
        public void EquipUpgradeWritesAWeaponWithItsType()
        {
            CareerMenus menus = Open(1);
            Offer(0, 4, 2, 0);
            Play.Call(menus, "EquipUpgrade");
            Assert.Equal(2, Player.weapon);
            Assert.Equal(ItemManager.instance.weapon[2].type, Player.weaponType);
            // Ensures weapon 2's type is not 0, so the check above cannot be met by a zero value
            // alone.
            Assert.NotEqual(0, Player.weaponType);
        }

        // ---- FitText ----

        [Theory]
        [InlineData("Iron Cuirass", 11, "Iron Cuiras-\ns")]
        [InlineData("Iron Cuirass", 4, "Iron\n Cuirass")]
        [InlineData("Leather Cap", 11, "Leather Cap")]
        public void FitTextBreaksANameLongerThanTheWidthOnce(string name, int width, string fitted)
        {
            CareerMenus menus = Open(1);
            // With width 11, the 12-character "Iron Cuirass" keeps 11 characters, adds a hyphen
            // and a line break, and puts the last s on the next line. With width 4, the break
            // falls just before the space, so no hyphen is added and the space starts the second
            // line, which is not broken again. An 11-character name at width 11 is left unchanged.
            Assert.Equal(fitted, Play.Call(menus, "FitText", name, width));
        }
    }
}
