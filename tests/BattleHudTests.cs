/*
 * Starts an arcade battle, freezes both fighters, then drives BattleHUD's start-health and health
 * setters directly, reading the health bar, damage segment and damage text by path under
 * BattleHUD. Set and Start pick the P1 or P2 method, so each theory can run for either side. Bar
 * scale is the fraction of a 100 maximum, the damage segment marks the health just lost, and one
 * theory runs frames through Play.Until to time how long the damage text stays.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>BattleHUD's health bars and damage text.</summary>
    public class BattleHudTests
    {
        /// <summary>
        /// Both fighters are frozen, so only the test's own calls change the bars.
        /// </summary>
        private static BattleHUD Hud()
        {
            Play.ArcadeBattle();
            Play.Get<CharacterMaster>("P1").Freeze(true);
            Play.Get<CharacterMaster>("P2").Freeze(true);
            return Object.FindObjectOfType<BattleHUD>();
        }

        private static void Set(BattleHUD hud, int player, int health, int hitType, int damage)
        {
            if (player == 1) hud.SetP1Health(health, hitType, damage);
            else hud.SetP2Health(health, hitType, damage);
        }

        /// <summary>
        /// Maximum health is fixed at 100, so a health of 80 gives a bar scale of 0.8.
        /// </summary>
        private static void Start(BattleHUD hud, int player, int health)
        {
            if (player == 1) hud.SetP1StartHealth(100, health);
            else hud.SetP2StartHealth(100, health);
        }

        private static Transform Bar(int player, string part) => Play.Get<Transform>("BattleHUD/P" + player + "Health/HealthBarParent/" + part);

        private static TextMesh DmgText(int player) => Play.Get<TextMesh>("BattleHUD/P" + player + "DmgText");

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        public void HitScalesTheBarAndMarksTheHealthLost(int player)
        {
            BattleHUD hud = Hud();
            Start(hud, player, 80);
            Assert.Equal(0.8f, Bar(player, "HealthBar").localScale.x, 4);
            // Before any hit the damage segment has zero width and the text is hidden.
            Assert.Equal(0f, Bar(player, "HealthDamage").localScale.x, 4);
            Assert.False(DmgText(player).gameObject.activeSelf);

            Set(hud, player, 60, Attack.HIT, 20);

            // After a 20-point hit from 80 the bar shrinks to 0.6, the segment starts where the
            // bar ends, at 2.16 * 0.6 = 1.296 in local x, and spans 20 / 100 = 0.2.
            Assert.Equal(0.6f, Bar(player, "HealthBar").localScale.x, 4);
            Assert.Equal(2.16f * 0.6f, Bar(player, "HealthDamage").localPosition.x, 4);
            Assert.Equal(0.2f, Bar(player, "HealthDamage").localScale.x, 4);
            Assert.True(DmgText(player).gameObject.activeSelf);
            Assert.Equal("-20", DmgText(player).text);
        }

        // The text lingers 1/speed seconds: 3 for a hit, 2 for a light hit and others, 1 for a critical.
        [Theory]
        [InlineData(Attack.HIT, "-20", 21)]
        [InlineData(Attack.LIGHT_HIT, "-20", 31)]
        [InlineData(Attack.CRITICAL, "Critical!\n-20", 61)]
        [InlineData(0, "", 31)]
        public void DamageTextByHitType(int hitType, string text, int frames)
        {
            BattleHUD hud = Hud();
            Start(hud, 1, 100);
            hud.SetP1Health(80, hitType, 20);
            Assert.Equal(text, DmgText(1).text);
            // The blood splatter camera is switched on only for a critical hit.
            Assert.Equal(hitType == Attack.CRITICAL, Play.Get<Transform>("BattleHUD/BloodSplatterCam").gameObject.activeSelf);
            GameObject go = DmgText(1).gameObject;
            // The expected counts are 60 / speed + 1, e.g. 60 / 3 + 1 = 21 for a hit; InRange
            // allows one frame either way.
            Assert.InRange(Play.Until(() => !go.activeSelf, 100), frames - 1, frames + 1);
        }

        [Theory]
        [InlineData(1, Attack.KILLED, "-30")]
        [InlineData(1, 5, "Critical\n-30")]
        [InlineData(2, Attack.KILLED, "-30")]
        public void AtZeroHealthTheDamageSegmentSpansWhatWasLeft(int player, int hitType, string text)
        {
            BattleHUD hud = Hud();
            Start(hud, player, 80);
            // Health 0 after 30 damage from 80; hitType 5 gives "Critical\n-30", without the "!"
            // shown for Attack.CRITICAL.
            Set(hud, player, 0, hitType, 30);
            Assert.Equal(0f, Bar(player, "HealthBar").localScale.x);
            // At zero the segment starts at 0 and spans the whole 0.8 that was left, not the 0.3
            // of damage dealt.
            Assert.Equal(0f, Bar(player, "HealthDamage").localPosition.x);
            Assert.Equal(0.8f, Bar(player, "HealthDamage").localScale.x, 4);
            Assert.Equal(text, DmgText(player).text);
        }
    }
}
