/*
 * Customises player one's fighter in the quick fight menus and checks that the result reaches
 * GameMaster and that confirming starts the battle. Scrolling heads to the right crosses into the
 * next race and checks the name, counter and race stats shown. It then wraps the helmet list from
 * the first helmet to the last and returns to the start menu. There it checks the race, stats,
 * helmet and name stored in GameMaster.qfP1Stats before moving to Confirm and entering the
 * QuickFightBattle scene.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class QuickFightSetupTests
    {
        private const string Items = "QuickFightMenus/CustomizeMenu/CMItemSelect/";

        [Fact]
        public void CustomisedFighterGoesIntoGameMasterAndConfirmStartsTheFight()
        {
            Play.Start(3);
            Play.Do("press KBOK", "wait 2", "press KBOK", "wait 2");
            Assert.Equal("QuickFightMenus", Engine.CurrentScene);
            ItemManager im = ItemManager.instance;
            Play.Do("press KBOK", "wait 2"); // the cursor starts on P1's fighter: customise it
            CharacterStats edited = Play.Get<CharacterStats>("QuickFightMenus/CustomizeMenu/CMPlayer/Character");
            Assert.Equal("CHARACTERS", Play.Text(Items + "ItemCategory"));

            // Heads scroll across races (three each); scroll right until the race changes.
            int firstRace = edited.race;
            // With three heads per race, at most three steps reach the next race, and the loop
            // stops as soon as the race differs.
            for (int i = 0; i < 3 && edited.race == firstRace; i++) Play.Nudge("KBH", 1);
            int race = edited.race;
            Assert.NotEqual(firstRace, race);
            Assert.Equal(0, edited.head);
            Assert.Equal(im.GetCharacterName(race, 0), Play.Text(Items + "ItemName"));
            // The counter counts across all races, so head 0 of race 1 reads "4 / 9".
            Assert.Equal($"{3 * race + 1} / 9", Play.Text(Items + "ItemCounter"));
            Assert.Equal($"STR: {im.GetStrength(race)} | END: {im.GetEndurance(race)}", Play.Text(Items + "ItemStat"));

            // Down to the helmets: left from the first wraps to the last.
            Play.Nudge("KBV", -1);
            Assert.Equal("HEAD ARMOR", Play.Text(Items + "ItemCategory"));
            // Steps left to helmet 0, at most four times, so the next step is the one that wraps.
            for (int i = 0; i < 4 && edited.helmet != 0; i++) Play.Nudge("KBH", -1);
            Play.Nudge("KBH", -1);
            // Wrapping left from helmet 0 lands on the last of the four helmets, index 3.
            Assert.Equal(3, edited.helmet);
            Assert.Equal("Crested Helm", Play.Text(Items + "ItemName"));
            Assert.Equal("4 / 4", Play.Text(Items + "ItemCounter"));
            Assert.Equal("ARM: 5", Play.Text(Items + "ItemStat"));

            Play.Do("press KBOK", "wait 2", "press KBOK", "wait 2"); // to Confirm, then back to the start menu
            CharacterStats p1 = GameMaster.instance.qfP1Stats;
            // After Confirm, GameMaster holds the edited fighter's race and the strength and
            // endurance that ItemManager gives for that race.
            Assert.Equal(race, p1.race);
            Assert.Equal(im.GetStrength(race), p1.strength);
            Assert.Equal(im.GetEndurance(race), p1.endurance);
            Assert.Equal(3, p1.helmet);
            // The start menu's P1 button shows the stored fighter's name.
            Assert.Equal(p1.name, Play.Text("QuickFightMenus/StartMenu/SMP1Btn/CharName"));

            Play.Nudge("KBV", 1); // P1 -> Confirm
            Play.Do("press KBOK", "wait 2");
            Assert.Equal("QuickFightBattle", Engine.CurrentScene);
        }
    }
}
