/*
 * Reaches the main menu by confirming on Intro and checks the mode carousel. It covers wrapping in
 * both directions, that confirming Career only plays ui_back and stays put, the vertical cursor
 * between Play and Quit, and that confirming Quick Fight opens its menus. AssertCarousel reads the
 * centre, left and right button texts and the description.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MainMenuTests
    {
        private const string Menu = "MainMenus/MainMenu/";
        /// <summary>
        /// The description the test expects for Career, which cannot be played.
        /// </summary>
        private const string Soon = "Coming in a future version.";
        private const string QfDesc = "Fight against the CPU or against another\nplayer in local multiplayer.";

        private static void ToMainMenu()
        {
            Play.Start();
            Play.Do("press KBOK", "wait 2");
            Assert.Equal("MainMenus", Engine.CurrentScene);
        }

        private static void AssertCarousel(string play, string left, string right, string desc)
        {
            Assert.Equal(play, Play.Text(Menu + "MMGameModePlay/BtnText"));
            Assert.Equal(left, Play.Text(Menu + "MMGameModeLeft/BtnText"));
            Assert.Equal(right, Play.Text(Menu + "MMGameModeRight/BtnText"));
            Assert.Equal(desc, Play.Text(Menu + "MMGameModeDesc"));
        }

        [Fact]
        public void CarouselWrapsCursorQuitsAndPlayStartsOnlyQuickFight()
        {
            ToMainMenu();
            AssertCarousel("QUICK FIGHT", "ARCADE", "CAREER", QfDesc);
            Play.Nudge("KBH", 1); // right from the last mode wraps to the first
            AssertCarousel("CAREER", "QUICK FIGHT", "ARCADE", Soon);
            Play.Sounds.Clear();
            Play.Do("press KBOK", "wait 2");
            Assert.Equal("MainMenus", Engine.CurrentScene);
            // Sounds were cleared just before, so ui_back must be the only sound the confirm
            // makes.
            Assert.Equal(new[] { "ui_back" }, Play.Sounds);
            Play.Nudge("KBH", -1); // left from the first mode wraps to the last
            AssertCarousel("QUICK FIGHT", "ARCADE", "CAREER", QfDesc);

            Play.Nudge("KBV", -1); // Play -> Quit
            Assert.False(Play.Quit);
            Play.Do("press KBOK", "wait 1");
            // Play.Quit is set by the engine's Quit event, which Play.Start subscribes to.
            Assert.True(Play.Quit);

            Play.Nudge("KBV", 1); // Quit -> Play
            Play.Do("press KBOK", "wait 2");
            Assert.Equal("QuickFightMenus", Engine.CurrentScene);
        }
    }
}
