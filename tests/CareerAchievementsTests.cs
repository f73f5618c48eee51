/*
 * Checks how CareerAchievements fills the three achievement rows of a career battle's results. It
 * covers which row each achievement index goes to, the title, colour and icon written into that
 * row, which row is scaled up, and that hiding clears every row. Each test calls Open first, which
 * starts a fresh game through Play, steps into the CareerBattle scene and fetches the component.
 * Rows are then read by path, built from the Rows prefix plus a row digit.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The achievement rows of the career battle's results.</summary>
    public class CareerAchievementsTests
    {
        /// <summary>
        /// A row's path is this prefix plus its digit, e.g. Achievement2, and its children are
        /// reached by appending /Title or /AchievementIcon to that.
        /// </summary>
        private const string Rows = "CareerBattleMenus/CareerBattleEnded/Achievement";

        /// <summary>A career battle just begun, nobody has won yet.</summary>
        private static CareerAchievements Open()
        {
            Play.Start();
            Play.Do("menu 0", "wait 2", "battle", "wait 3");
            // Guards that the commands really reached the battle, since Play.Get returns null for
            // a path it cannot find.
            Assert.Equal("CareerBattle", Engine.CurrentScene);
            return Play.Get<CareerAchievements>("CareerBattleMenus/CareerBattleEnded");
        }

        private static GameObject Row(int row) => Host.Commands.Find(Rows + row).gameObject;

        private static string Title(int row) => Play.Text(Rows + row + "/Title");

        [Fact]
        public void ListItemRowPutsAchievementsInRowsZeroOneTwoInTurn()
        {
            CareerAchievements a = Open();
            int[] rows = new int[9];
            // The expected row is the index mod 3: achievement 4 gives row 1, achievement 8 gives
            // row 2.
            for (int i = 0; i < 9; i++) rows[i] = a.ListItemRow(i);
            Assert.Equal(new[] { 0, 1, 2, 0, 1, 2, 0, 1, 2 }, rows);
        }

        [Fact]
        public void AchievementZeroIsALitDefeatWhenThePlayerHasNotWon()
        {
            CareerAchievements a = Open();
            a.ShowAchievement(0);
            Assert.True(Row(0).activeSelf);
            Assert.False(Row(1).activeSelf);
            Assert.False(Row(2).activeSelf);
            Assert.Equal("DEFEAT", Title(0));
            Assert.Equal(Color.white, Play.Get<TextMesh>(Rows + "0/Title").color);
            Assert.Equal("achievement0", Play.Get<SpriteRenderer>(Rows + "0/AchievementIcon").sprite.name);
        }

        [Fact]
        public void AchievementZeroIsVictoryOnceThePlayerHasWon()
        {
            CareerAchievements a = Open();
            // The battle is ended before ShowAchievement is called, so the title read back
            // reflects the outcome set at that point.
            Play.Get<BattleMaster>("BattleMaster").EndBattle(1);
            a.ShowAchievement(0);
            Assert.Equal("VICTORY", Title(0));
        }

        [Theory]
        [InlineData(1, 1, "FIRST BLOOD")]
        [InlineData(2, 2, "BRUTAL FINISH")]
        [InlineData(3, 0, "CRITICAL HITS x")]
        [InlineData(4, 1, "ACTIVE BLOCKS x")]
        [InlineData(5, 2, "ACHIEVEMENT 5")]
        [InlineData(6, 0, "ACHIEVEMENT 6")]
        [InlineData(7, 1, "ACHIEVEMENT 7")]
        [InlineData(8, 2, "ACHIEVEMENT 8")]
        public void AnAchievementShowsItsTitleAndIconInItsRow(int achievement, int row, string title)
        {
            CareerAchievements a = Open();
            a.ShowAchievement(achievement);
            Assert.True(Row(row).activeSelf);
            Assert.Equal(title, Title(row));
            // The icon's sprite is named after the achievement, not the row: achievement 7 shows
            // achievement7 in row 1.
            Assert.Equal("achievement" + achievement, Play.Get<SpriteRenderer>(Rows + row + "/AchievementIcon").sprite.name);
        }

        [Fact]
        public void TheNewestRowIsTheOneEnlarged()
        {
            CareerAchievements a = Open();
            a.ShowAchievement(0);
            Assert.Equal(Vector3.one * 1.02f, Row(0).transform.localScale);
            a.ShowAchievement(1);
            a.ShowAchievement(2);
            Assert.Equal(Vector3.one, Row(0).transform.localScale);
            Assert.Equal(Vector3.one, Row(1).transform.localScale);
            Assert.Equal(Vector3.one * 1.02f, Row(2).transform.localScale);
        }

        [Fact]
        public void HideAchievementsHidesEveryRow()
        {
            CareerAchievements a = Open();
            // All three rows are shown first, so the later assertions cannot pass on rows that
            // were never active.
            for (int i = 0; i < 3; i++) a.ShowAchievement(i);
            a.HideAchievements();
            for (int row = 0; row < 3; row++) Assert.False(Row(row).activeSelf);
        }
    }
}
