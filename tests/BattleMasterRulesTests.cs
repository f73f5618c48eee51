/*
 * Starts an arcade battle, then calls BattleMaster's handlers and EndBattle directly and checks
 * the p1Stat and p2Stat counters, which end event fires for each GameMaster.gameMode, the
 * quick-fight win counters, the winner's stopped body and CheckAchievement. Hit and death handlers
 * read the fighter's lastHitType, lastDmgTaken and lastDmgAbsorbed, which the tests set just
 * before each call. End events are caught by lambdas that store the winner number.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>BattleMaster's per-player stats, its end events by game mode and its achievement check.</summary>
    public class BattleMasterRulesTests
    {
        /// <summary>
        /// Finds BattleMaster by name and hands back both fighters through out parameters.
        /// </summary>
        private static BattleMaster Battle(out CharacterMaster p1, out CharacterMaster p2)
        {
            Play.ArcadeBattle();
            p1 = Play.Get<CharacterMaster>("P1");
            p2 = Play.Get<CharacterMaster>("P2");
            return Play.Get<BattleMaster>("BattleMaster");
        }

        [Theory]
        [InlineData(1, -1, 6, 5)]
        [InlineData(1, 7, 12, 5)]
        [InlineData(2, -1, 5, 6)]
        [InlineData(2, 7, 5, 12)]
        public void AddPlayerStatAddsOneForMinusOneElseTheValue(int player, int value, int p1After, int p2After)
        {
            BattleMaster bm = Battle(out _, out _);
            bm.p1Stat[3] = 5;
            bm.p2Stat[3] = 5;
            // -1 adds one, 5 to 6; any other value is added, 5 + 7 = 12; the other player's
            // counter stays at 5.
            bm.AddPlayerStat(player, 3, value);
            Assert.Equal(p1After, bm.p1Stat[3]);
            Assert.Equal(p2After, bm.p2Stat[3]);
        }

        // Stats: 0 hits landed, 1 parries, 2 misses, 3 damage taken, 4 damage absorbed. The hit
        // fighter took 12 and absorbed 3.
        [Theory]
        [InlineData(1, 0, new[] { 0, 0, 1, 0, 0 }, new[] { 0, 0, 0, 0, 0 })]
        [InlineData(1, 2, new[] { 0, 0, 0, 12, 3 }, new[] { 1, 0, 0, 0, 0 })]
        [InlineData(1, 3, new[] { 0, 0, 0, 12, 3 }, new[] { 1, 1, 0, 0, 0 })]
        [InlineData(2, 0, new[] { 0, 0, 0, 0, 0 }, new[] { 0, 0, 1, 0, 0 })]
        [InlineData(2, 2, new[] { 1, 0, 0, 0, 0 }, new[] { 0, 0, 0, 12, 3 })]
        [InlineData(2, 3, new[] { 1, 1, 0, 0, 0 }, new[] { 0, 0, 0, 12, 3 })]
        public void HitHandlersCreditTheRightPlayer(int team, int lastHitType, int[] p1Stat, int[] p2Stat)
        {
            BattleMaster bm = Battle(out CharacterMaster p1, out CharacterMaster p2);
            CharacterMaster hit = team == 1 ? p1 : p2;
            // team names the fighter that was hit; type 0 counts a miss on that fighter itself,
            // type 2 books 12 taken and 3 absorbed on it and a landed hit for the other, and type
            // 3 also gives the other a parry.
            hit.lastHitType = lastHitType;
            hit.lastDmgTaken = 12;
            hit.lastDmgAbsorbed = 3;
            if (team == 1) bm.OnTeamOneGladiatorHit();
            else bm.OnTeamTwoGladiatorHit();
            Assert.Equal(p1Stat, bm.p1Stat);
            Assert.Equal(p2Stat, bm.p2Stat);
        }

        // A death credits the killing blow like a hit, counts a parry only for lastHitType 5, and
        // ends the battle with the other team winning.
        [Theory]
        [InlineData(1, 4, new[] { 0, 0, 0, 12, 3 }, new[] { 1, 0, 0, 0, 0 }, 2)]
        [InlineData(1, 5, new[] { 0, 0, 0, 12, 3 }, new[] { 1, 1, 0, 0, 0 }, 2)]
        [InlineData(2, 4, new[] { 1, 0, 0, 0, 0 }, new[] { 0, 0, 0, 12, 3 }, 1)]
        [InlineData(2, 5, new[] { 1, 1, 0, 0, 0 }, new[] { 0, 0, 0, 12, 3 }, 1)]
        public void DeathHandlersCreditTheKillAndEndWithTheOtherTeamWinning(int team, int lastHitType, int[] p1Stat, int[] p2Stat, int winner)
        {
            BattleMaster bm = Battle(out CharacterMaster p1, out CharacterMaster p2);
            int won = 0;
            // Only arcadeBattleEnd is watched, so won stays 0 unless that event fires with the
            // winner.
            bm.arcadeBattleEnd += w => won = w;
            CharacterMaster dead = team == 1 ? p1 : p2;
            // Type 4 books the kill like a landed hit; type 5 gives the killer a parry as well.
            dead.lastHitType = lastHitType;
            dead.lastDmgTaken = 12;
            dead.lastDmgAbsorbed = 3;
            if (team == 1) bm.OnTeamOneGladiatorDeath();
            else bm.OnTeamTwoGladiatorDeath();
            Assert.Equal(p1Stat, bm.p1Stat);
            Assert.Equal(p2Stat, bm.p2Stat);
            // Team 1 dying makes team 2 the winner, and the reverse.
            Assert.Equal(winner, won);
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(0, 2)]
        [InlineData(1, 1)]
        [InlineData(1, 2)]
        [InlineData(2, 1)]
        [InlineData(2, 2)]
        public void EndBattleRaisesTheModesEventAndStopsTheWinner(int mode, int winner)
        {
            BattleMaster bm = Battle(out CharacterMaster p1, out CharacterMaster p2);
            // got[i] collects the winner from the event of mode i: 0 career, 1 arcade, 2 quick.
            int[] got = { 0, 0, 0 };
            bm.careerBattleEnd += w => got[0] = w;
            bm.arcadeBattleEnd += w => got[1] = w;
            bm.quickBattleEnd += w => got[2] = w;
            GameMaster gm = GameMaster.instance;
            gm.gameMode = mode;
            // GameMaster.instance may already hold counts, so both counters start at 0 for the
            // 0-or-1 checks below.
            gm.qfP1Wins = 0;
            gm.qfP2Wins = 0;
            // Both bodies move at x = 1, so the checks can see which one EndBattle stops.
            p1.cMotor.rb.velocity = new Vector2(1f, 0f);
            p2.cMotor.rb.velocity = new Vector2(1f, 0f);

            bm.EndBattle(winner);

            int[] expected = { 0, 0, 0 };
            expected[mode] = winner;
            Assert.Equal(expected, got);
            // Only quick mode adds a win, and only to the winner's counter.
            Assert.Equal(mode == 2 && winner == 1 ? 1 : 0, gm.qfP1Wins);
            Assert.Equal(mode == 2 && winner == 2 ? 1 : 0, gm.qfP2Wins);
            // The winner's velocity is zeroed: winner 1 leaves p1 at 0 and p2 still at 1.
            Assert.Equal(winner == 1 ? 0f : 1f, p1.cMotor.rb.velocity.x);
            Assert.Equal(winner == 2 ? 0f : 1f, p2.cMotor.rb.velocity.x);
        }

        [Fact]
        public void AchievementZeroHoldsOnlyAfterTeamOneWins()
        {
            BattleMaster bm = Battle(out _, out _);
            // Achievement 0 fails on a fresh battle, still fails after a team 2 win, and holds
            // after a team 1 win, all within one battle.
            Assert.False(bm.CheckAchievement(0));
            bm.EndBattle(2);
            Assert.False(bm.CheckAchievement(0));
            bm.EndBattle(1);
            Assert.True(bm.CheckAchievement(0));
        }

        [Fact]
        public void OtherAchievementsAlwaysHold()
        {
            BattleMaster bm = Battle(out _, out _);
            // Index 1 holds on a fresh battle, with no EndBattle call.
            Assert.True(bm.CheckAchievement(1));
        }
    }
}
