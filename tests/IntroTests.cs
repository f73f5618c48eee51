/*
 * Checks that the Intro scene waits for input, staying after 5 frames, and that the keyboard
 * confirm opens MainMenus with the ui_accept sound.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class IntroTests
    {
        [Fact]
        public void ConfirmOpensTheMainMenu()
        {
            Play.Start();
            Assert.Equal("Intro", Engine.CurrentScene);
            Play.Do("wait 5");
            Assert.Equal("Intro", Engine.CurrentScene);
            Play.Do("press KBOK", "wait 2");
            Assert.Equal("MainMenus", Engine.CurrentScene);
            Assert.Contains("ui_accept", Play.Sounds);
        }
    }
}
