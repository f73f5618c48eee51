/*
 * Checks the quick fight menus' rules by driving them with simulated input and reading back
 * GameMaster and the on-screen labels. The controller codes seen in the asserts are 0 for none, 1
 * and 2 for the two joysticks, 3 for the whole keyboard, and 4 and 5 for its arrows and WASD
 * halves. Most tests move the cursor to a control button and press a device there; two of them set
 * the codes directly and call SetQFControls by reflection. The ScrollItem tests open the customize
 * menu, step through a tab until it wraps, and compare the counter, the name and the three item
 * slots with the expected neighbours.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The quick fight menus' rules: who holds which controller (SetQFControls, through the start
    /// menu's control buttons) and the customize menu's wrap-around scrolling (ScrollItem).
    /// </summary>
    public class QuickFightMenusRulesTests
    {
        private const string Start = "QuickFightMenus/StartMenu/";
        /// <summary>
        /// Path prefix for the customize menu's item panel, which holds the category, the counter,
        /// the name and the three item slots.
        /// </summary>
        private const string Items = "QuickFightMenus/CustomizeMenu/CMItemSelect/";

        /// <summary>A fresh game on the quick fight start menu; nobody has a controller yet.</summary>
        private static QuickFightMenus Open()
        {
            Play.Start();
            Play.Do("menu 2", "wait 3");
            return Play.Get<QuickFightMenus>("QuickFightMenus");
        }

        /// <summary>One cursor step: the axis is pushed for a frame, then the repeat delay runs out.</summary>
        private static void Move(string axis, int value)
        {
            // The axis goes back to 0 before the wait, so each call is exactly one step and the
            // loops below can count steps one for one.
            Play.Do("axis " + axis + " " + value, "wait 1", "axis " + axis + " 0", "wait 13");
        }

        // The cursor starts on the P1 fighter: down is P1's control button, and left or right
        // swaps between the two control buttons.
        private static void ToP1Control() => Move("KBV", -1);

        /// <summary>
        /// Starting from P2's button, the same move goes back to P1's button, which is how the
        /// take-back tests return to P1.
        /// </summary>
        private static void ToOtherControl() => Move("KBH", 1);

        /// <summary>
        /// The two-frame wait lets the menu handle the press before anything is asserted.
        /// </summary>
        private static void Press(string button) => Play.Do("press " + button, "wait 2");

        /// <summary>
        /// Checks both the stored code and the button label, so the label going out of step with
        /// GameMaster also fails.
        /// </summary>
        private static void AssertControls(int p1, string p1Text, int p2, string p2Text)
        {
            Assert.Equal(p1, GameMaster.instance.qfP1Controller);
            Assert.Equal(p1Text, Play.Text(Start + "SMP1ControlBtn/BtnText"));
            Assert.Equal(p2, GameMaster.instance.qfP2Controller);
            Assert.Equal(p2Text, Play.Text(Start + "SMP2ControlBtn/BtnText"));
        }

        [Fact]
        public void PressingOnAControlButtonJoinsWithThatController()
        {
            Open();
            AssertControls(0, "[Press to Join]", 0, "[Press to Join]");
            ToP1Control();
            Press("Joystick2Button0");
            // The device pressed on a control button becomes that player's controller;
            // Joystick2Button0 gives code 2.
            AssertControls(2, "Joystick 2", 0, "[Press to Join]");
        }

        [Fact]
        public void PressingTheSameControllerAgainLeaves()
        {
            Open();
            ToP1Control();
            ToOtherControl();
            Press("Joystick1Button0");
            AssertControls(0, "[Press to Join]", 1, "Joystick 1");
            // A second press of the same joystick on the same button clears the player back to 0.
            Press("Joystick1Button0");
            AssertControls(0, "[Press to Join]", 0, "[Press to Join]");
        }

        [Fact]
        public void PlayerTwoTakesTheJoystickOfPlayerOne()
        {
            Open();
            ToP1Control();
            Press("Joystick1Button0");
            ToOtherControl();
            Press("Joystick1Button0");
            // Pressing P1's joystick on P2's button moves it to P2, and P1 is left with no
            // controller.
            AssertControls(0, "[Press to Join]", 1, "Joystick 1");
        }

        [Fact]
        public void PlayerOneTakesTheJoystickOfPlayerTwo()
        {
            Open();
            ToP1Control();
            ToOtherControl();
            Press("Joystick2Button0");
            // The cursor is now back on P1's button, so this press is P1 claiming joystick 2 from
            // P2.
            ToOtherControl();
            Press("Joystick2Button0");
            AssertControls(2, "Joystick 2", 0, "[Press to Join]");
        }

        [Fact]
        public void PlayerTwoOnTheKeyboardOfPlayerOneSplitsIt()
        {
            Open();
            ToP1Control();
            Press("KBOK");
            AssertControls(3, "Keyboard", 0, "[Press to Join]");
            ToOtherControl();
            Press("KBOK");
            // The player who already held the keyboard keeps the arrows (4), and the newcomer gets
            // WASD (5).
            AssertControls(4, "Keyboard Arrows", 5, "Keyboard WASD");
        }

        [Fact]
        public void PlayerOneOnTheKeyboardOfPlayerTwoSplitsIt()
        {
            Open();
            ToP1Control();
            ToOtherControl();
            Press("KBOK");
            ToOtherControl();
            Press("KBOK");
            // The same split seen from the other side: P2 held the keyboard first, so P2 gets
            // arrows and P1 gets WASD.
            AssertControls(5, "Keyboard WASD", 4, "Keyboard Arrows");
        }

        [Fact]
        public void PlayerTwoPressingTheKeyboardAgainGivesItBackWholeToPlayerOne()
        {
            Open();
            ToP1Control();
            Press("KBOK");
            ToOtherControl();
            Press("KBOK");
            // P2 presses the keyboard again while holding WASD, so P2 leaves and P1's arrows half
            // becomes the whole keyboard (3).
            Press("KBOK");
            AssertControls(3, "Keyboard", 0, "[Press to Join]");
        }

        [Fact]
        public void PlayerOnePressingTheKeyboardAgainGivesItBackWholeToPlayerTwo()
        {
            Open();
            ToP1Control();
            Press("KBOK");
            ToOtherControl();
            Press("KBOK");
            ToOtherControl();
            // The cursor is back on P1's button, so P1 leaves and P2 is given the whole keyboard.
            Press("KBOK");
            AssertControls(0, "[Press to Join]", 3, "Keyboard");
        }

        // A half (4 or 5) is never what GetActiveController answers, so switching a half off by
        // passing it again is reached only through a call.
        [Fact]
        public void SwitchingOffPlayerTwosHalfJoinsTheKeyboardBackForPlayerOne()
        {
            QuickFightMenus menus = Open();
            // The split is set straight into GameMaster, because the menu cannot produce a half as
            // the pressing controller.
            GameMaster.instance.qfP1Controller = 4;
            GameMaster.instance.qfP2Controller = 5;
            // From the two tests, the arguments are the player number and then the controller
            // code. P2 passes the 5 it holds, so P2 is cleared and P1's 4 becomes 3.
            Play.Call(menus, "SetQFControls", 2, 5);
            AssertControls(3, "Keyboard", 0, "[Press to Join]");
        }

        [Fact]
        public void SwitchingOffPlayerOnesHalfJoinsTheKeyboardBackForPlayerTwo()
        {
            QuickFightMenus menus = Open();
            GameMaster.instance.qfP1Controller = 5;
            GameMaster.instance.qfP2Controller = 4;
            // Here P1 holds 5 and passes it, so P1 is cleared and P2's 4 is widened to 3.
            Play.Call(menus, "SetQFControls", 1, 5);
            AssertControls(0, "[Press to Join]", 3, "Keyboard");
        }

        // ---- ScrollItem ----

        /// <summary>The customize menu for player one, on the Characters tab.</summary>
        private static QuickFightMenus OpenCustomize()
        {
            QuickFightMenus menus = Open();
            // The cursor starts on P1's fighter, so this press opens that fighter's customize
            // menu.
            Press("KBOK");
            Assert.Equal("CHARACTERS", Play.Text(Items + "ItemCategory"));
            return menus;
        }

        /// <summary>
        /// The counter reads position over total, 1-based, for example "2 / 4".
        /// </summary>
        private static string Counter => Play.Text(Items + "ItemCounter");

        private static string ItemName => Play.Text(Items + "ItemName");

        /// <summary>Slot 0 is the chosen item, 1 the previous one, 2 the next one.</summary>
        private static Sprite Slot(int i) => Play.Get<SpriteRenderer>(Items + "Item" + i + "/Item").sprite;

        [Theory]
        [InlineData(1, 4, "Cloth Cap", "Crested Helm")]
        [InlineData(2, 4, "Tunic", "Iron Cuirass")]
        [InlineData(3, 4, "Gladius", "Falx")]
        [InlineData(4, 3, "None", "Oval Shield")]
        [InlineData(5, 3, "Hand Wraps", "Iron Gauntlets")]
        [InlineData(6, 4, "Loincloth", "Bronze Greaves")]
        [InlineData(7, 3, "Sandals", "Hobnail Boots")]
        public void EquipmentWrapsAroundAtBothEndsOfItsCategory(int tab, int count, string first, string last)
        {
            OpenCustomize();
            // Each down step moves one tab on from Characters, so tab 4 is the fourth equipment
            // category.
            for (int i = 0; i < tab; i++) Move("KBV", -1);
            // Steps right until the counter reads "count / count", capped at count steps so a
            // wrong count cannot loop forever.
            for (int i = 0; i < count && Counter != count + " / " + count; i++) Move("KBH", 1);
            Assert.Equal(last, ItemName);
            Sprite lastSprite = Slot(0);
            // While on the last item, slot 2 already holds the first item's sprite, so the wrap is
            // expected to bring that same sprite into slot 0.
            Sprite firstSprite = Slot(2);

            // One more step right wraps to 1 of count, and the old last item moves into slot 1 as
            // the previous one.
            Move("KBH", 1);
            Assert.Equal("1 / " + count, Counter);
            Assert.Equal(first, ItemName);
            Assert.Same(firstSprite, Slot(0));
            Assert.Same(lastSprite, Slot(1));

            // Stepping back left wraps to the last item again and restores both slots.
            Move("KBH", -1);
            Assert.Equal(count + " / " + count, Counter);
            Assert.Equal(last, ItemName);
            Assert.Same(lastSprite, Slot(0));
            Assert.Same(firstSprite, Slot(2));
            // No errors may be logged during the wrap, for example from an index running out of
            // range.
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Every head of every race, Roman, Gaul then Nubian: the order of the list.</summary>
        private static List<(int race, int head)> AllHeads()
        {
            ItemManager im = ItemManager.instance;
            int[] heads = { im.roman.head.Length, im.gaul.head.Length, im.nubian.head.Length };
            List<(int, int)> all = new List<(int, int)>();
            for (int race = 0; race < 3; race++)
                for (int head = 0; head < heads[race]; head++) all.Add((race, head));
            return all;
        }

        /// <summary>Steps the Characters list once round in a direction, checking each stop.</summary>
        private static void WalkCharacters(int dir)
        {
            // Reads the menu's private cmCharacterStats, the fighter being edited, whose race and
            // head change as the list scrolls.
            CharacterStats stats = Play.Field<CharacterStats>(OpenCustomize(), "cmCharacterStats");
            List<(int race, int head)> all = AllHeads();
            int n = all.Count;
            ItemManager im = ItemManager.instance;
            // Taking n steps goes once round and back to the start, crossing every race boundary,
            // including the wrap between the last race and the first.
            for (int step = 0; step < n; step++)
            {
                // The target is worked out from the current pair before moving; adding n keeps it
                // non-negative when going back, so with 9 heads index 0 goes to (0 - 1 + 9) % 9 =
                // 8.
                int at = (all.IndexOf((stats.race, stats.head)) + dir + n) % n;
                Move("KBH", dir);
                Assert.Equal(all[at], (stats.race, stats.head));
                Assert.Equal((at + 1) + " / " + n, Counter);
                Assert.Equal(im.GetCharacterName(stats.race, stats.head), ItemName);
                (int race, int head) prev = all[(at - 1 + n) % n], next = all[(at + 1) % n];
                // The neighbour slots are compared with GetBodyPartSprite, part 1, for the
                // previous and next pairs, wrapping the same way as the index.
                Assert.Same(im.GetBodyPartSprite(prev.race, 1, prev.head), Slot(1));
                Assert.Same(im.GetBodyPartSprite(next.race, 1, next.head), Slot(2));
            }
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CharactersRunPastTheLastHeadOfARaceToTheFirstHeadOfTheNext()
        {
            WalkCharacters(1);
        }

        [Fact]
        public void CharactersRunBackBeforeTheFirstHeadOfARaceToTheLastHeadOfThePrevious()
        {
            WalkCharacters(-1);
        }
    }
}
