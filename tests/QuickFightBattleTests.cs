/*
 * Drives one quick fight from the menus through to the game over screen and checks one rule of how
 * a fighter chains its actions. The first test clears every controller on the start menu and
 * confirms into the QuickFightBattle scene. There it waits until the game mode can be paused, then
 * checks that pausing stops time and both fighters and that resuming starts them again. It then
 * waits for the game over menu and checks the win counters and texts. The second test queues an
 * action on P1 while a swing is being prepared and checks that it runs once the swing is over.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class QuickFightBattleTests
    {
        private const string Start = "QuickFightMenus/StartMenu/";
        private const string Over = "QuickFightGameMode/GameOverMenu/";

        [Fact]
        public void TwoAiFightersFightToAWinnerWithPauseAndResults()
        {
            Play.Start(5);
            Play.Do("press KBOK", "wait 2", "press KBOK", "wait 2");
            Play.Nudge("KBV", -1); // P1 -> P1's control button
            Play.Do("press KBOK", "wait 1"); // the keyboard leaves P1
            // Neither player may hold a controller when the fight starts, so, as the test name
            // says, both fighters are left to the AI.
            Assert.Equal("[Press to Join]", Play.Text(Start + "SMP1ControlBtn/BtnText"));
            Assert.Equal("[Press to Join]", Play.Text(Start + "SMP2ControlBtn/BtnText"));
            Play.Nudge("KBV", -1); // -> Confirm
            Play.Do("press KBOK", "wait 2");
            Assert.Equal("QuickFightBattle", Engine.CurrentScene);

            QuickFightGameMode mode = Play.Get<QuickFightGameMode>("QuickFightGameMode");
            Transform p1 = Play.Get<Transform>("P1"), p2 = Play.Get<Transform>("P2");
            // A result below 600 means the mode's private pausable flag came true within the
            // limit, so the pause below is tried only once the mode allows it.
            Assert.True(Play.Until(() => Play.Field<bool>(mode, "pausable"), 600) < 600);
            Play.Do("wait 90", "press KBNO", "wait 1");
            Assert.Equal(0f, Time.timeScale);
            // These positions are taken while paused, so if they are unchanged 60 frames later,
            // the fighters were frozen.
            Vector3 at1 = p1.position, at2 = p2.position;
            Play.Do("wait 60");
            Assert.Equal(at1, p1.position);
            Assert.Equal(at2, p2.position);
            Play.Do("press KBOK", "wait 1");
            Assert.Equal(1f, Time.timeScale);
            Play.Do("wait 10");
            // One moving fighter is enough, since either of them may happen to be standing still.
            Assert.True(p1.position != at1 || p2.position != at2, "the fighters stay still after resume");

            GameObject over = Play.Get<Transform>("QuickFightGameMode/GameOverMenu").gameObject;
            // The result is not asserted here; the next line checks the menu itself, so a timeout
            // fails with a readable message.
            Play.Until(() => over.activeSelf, 10800);
            Assert.True(over.activeSelf, "no winner in 10800 frames");
            GameMaster gm = GameMaster.instance;
            // One fight must add exactly one win, to one side only.
            Assert.Equal(1, gm.qfP1Wins + gm.qfP2Wins);
            string winner = gm.qfP1Wins == 1 ? "P1" : "P2";
            Assert.Equal(Play.Get<CharacterStats>(winner).name + " wins!", Play.Text(Over + "WinnerText"));
            Assert.Equal("1", Play.Text(Over + winner + "Name/Wins"));
        }

        [Fact]
        public void AnActionQueuedBeforeASwingThatMissesStartsWhenTheSwingEnds()
        {
            Play.ArcadeBattle(); // the fighters stand apart, so the swing meets nothing
            Play.Get<BattleAI>("P2").enabled = false;
            CharacterMotor motor = Play.Get<CharacterMotor>("P1");
            motor.PrepareAction(Vector2.left);
            motor.PrepareAction(Vector2.up); // queued while prepping
            Play.Until(() => motor.IsAttacking(), 60);
            Play.Until(() => !motor.IsAttacking(), 60);
            // Prepping again straight after the missed swing shows that the queued up action
            // started on its own.
            Assert.True(motor.IsPrepping(), "the queued overhead attack did not start");
        }
    }
}
