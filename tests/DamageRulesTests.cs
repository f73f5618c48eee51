/*
 * Checks, on P1 of a seeded arcade battle, how CharacterStats.TryDamage turns a hit into health or
 * shield loss and how CharacterMaster.GetHit reports it. Fighter fixes health, endurance, armour
 * and velocity, removes the shield and reseeds Random so the destructive roll is known. Shielded
 * then adds a 16-health shield and clears the recorded sounds. TryDamage is expected to return -1
 * for a whiff or a shield hit, 2 for a destructive blow, 3 or 4 for a knockout, and otherwise 1,
 * or 0 on the feet. GetHit returns 0 for a weapon block and otherwise the stats result plus one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>CharacterStats.TryDamage and DamageShield, and CharacterMaster.GetHit, on P1 of an arcade battle.</summary>
    public class DamageRulesTests
    {
        // With a damage of 10, strength = endurance and no speed, each group's multiplier and armour
        // give: torso 1.1 + 1.0 = 21, head 1.2 + 0.6 = 18, hands 0.9 + 0.8 = 17, legs 1.0 + 0.4 = 14,
        // feet 0.8 + 0.1 = 9.
        private static CharacterMaster Fighter()
        {
            Play.ArcadeBattle();
            CharacterMaster p1 = Play.Get<CharacterMaster>("P1");
            CharacterStats s = p1.cStats;
            p1.cMotor.rb.velocity = Vector2.zero;
            s.health = 100;
            // Endurance 5 matches the strength of 5 passed in most calls, so strength adds
            // nothing. Each point of strength above endurance adds 0.2 to the multiplier, e.g. 14
            // - 5 = 9 gives 1.8.
            s.endurance = 5;
            s.torsoArmor = 0;
            s.headArmor = 4;
            s.handArmor = 2;
            s.legArmor = 6;
            s.feetArmor = 9;
            p1.SetHasShield(false);
            // Seed 1: the destructive roll is 3 of 0..29, so only a chance above 3/30 kills.
            Random.InitState(1);
            return p1;
        }

        private static CharacterMaster Shielded()
        {
            CharacterMaster p1 = Fighter();
            p1.EquipShield(2); // Oval Shield, 16 health
            // Cleared after equipping, so only the sounds made by the hit are counted.
            Play.Sounds.Clear();
            return p1;
        }

        private static int Count(string prefix) => Play.Sounds.Count(s => s.StartsWith(prefix));

        /// <summary>
        /// Parts map to groups: 0 torso, 1 head, 3 and 5 hands, 6 legs, 7 feet. Attack type 1 on
        /// the torso deals 26 instead of 21, so it adds 0.5 to the multiplier at damage 10.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 21, 1)]
        [InlineData(0, 1, 18, 1)]
        [InlineData(0, 3, 17, 1)]
        [InlineData(0, 5, 17, 1)]
        [InlineData(0, 6, 14, 1)]
        [InlineData(0, 7, 9, 0)]
        [InlineData(1, 0, 26, 1)]
        public void BodyPartGroupsDealTheirMultiplierAgainstTheirArmour(int attType, int part, int damage, int result)
        {
            CharacterMaster p1 = Fighter();
            Assert.Equal(result, p1.cStats.TryDamage(attType, 0f, part, 10, 5));
            Assert.Equal(100 - damage, p1.cStats.health);
            Assert.Equal(damage, p1.lastDmgTaken);
        }

        [Theory]
        [InlineData(2)]
        [InlineData(4)]
        public void UpperArmHitsLandOnTheTorsoOrAHand(int part)
        {
            CharacterMaster p1 = Fighter();
            p1.cStats.TryDamage(0, 0f, part, 10, 5);
            // The group is chosen at random, so either the torso's 21 or a hand's 17 is accepted.
            Assert.Contains(100 - p1.cStats.health, new[] { 21, 17 });
        }

        [Theory]
        [InlineData(0f, 1, 20, 5, 19)]  // multiplier -0.8 gives -8, raised to 5; armour 20 absorbs 19
        [InlineData(3f, 10, 0, 50, 0)]  // multiplier 5.1 gives 51, cut to 50; nothing absorbed
        public void DamageIsClampedBetween5And50(float attVel, int weaponDamage, int armour, int damage, int absorbed)
        {
            CharacterMaster p1 = Fighter();
            p1.cStats.torsoArmor = armour;
            p1.cStats.TryDamage(0, attVel, 0, weaponDamage, 5);
            Assert.Equal(100 - damage, p1.cStats.health);
            Assert.Equal(absorbed, p1.lastDmgAbsorbed);
        }

        // strength 14 against endurance 5 adds 1.8 to the multiplier and gives a 10/30 chance, which
        // the seeded roll of 3 meets.
        [Theory]
        [InlineData(0f, 1, 10, 28, 31)] // 1.1 + 1.8 - 0.9 = 2.0: 20 plus 8 to 11
        [InlineData(1f, 10, 0, 50, 50)] // 4.9: 49 plus 8 to 11, cut to 50
        public void DestructiveBlowAddsEightToElevenAndReportsMajor(float attVel, int weaponDamage, int armour, int min, int max)
        {
            CharacterMaster p1 = Fighter();
            p1.cStats.torsoArmor = armour;
            Assert.Equal(2, p1.cStats.TryDamage(0, attVel, 0, weaponDamage, 14));
            // A range is used because the added 8 to 11 is random; the second case is cut to
            // exactly 50.
            Assert.InRange(100 - p1.cStats.health, min, max);
        }

        [Theory]
        [InlineData(5, 3)]
        [InlineData(14, 4)]
        public void KnockOutFloorsHealthAtZero(int strength, int result)
        {
            CharacterMaster p1 = Fighter();
            p1.cStats.health = 5;
            // Any hit here takes at least the minimum of 5, which empties the 5 health; strength
            // 14 also passes the seeded roll, which turns result 3 into 4.
            Assert.Equal(result, p1.cStats.TryDamage(0, 0f, 0, 10, strength));
            Assert.Equal(0, p1.cStats.health);
        }

        [Fact]
        public void WhiffDealsNothing()
        {
            CharacterMaster p1 = Shielded();
            // Part -1 is a whiff: health, shield and sounds are all left untouched.
            Assert.Equal(-1, p1.cStats.TryDamage(0, 0f, -1, 10, 5));
            Assert.Equal(100, p1.cStats.health);
            Assert.Equal(16, p1.cStats.shieldHealth);
            Assert.Empty(Play.Sounds);
        }

        [Fact]
        public void ShieldHitWearsOnlyTheShield()
        {
            CharacterMaster p1 = Shielded();
            // multiplier 1 + (6 - 5) * 0.2 = 1.2, so 5 becomes 6
            Assert.Equal(-1, p1.cStats.TryDamage(0, 0f, -2, 5, 6));
            Assert.Equal(100, p1.cStats.health);
            // 16 - 6 = 10; the body takes nothing and only the wood hit sound plays.
            Assert.Equal(10, p1.cStats.shieldHealth);
            Assert.Equal(0, p1.lastDmgTaken);
            Assert.Equal(1, Count("hit_wood"));
            Assert.False(p1.shieldDestroyed);
        }

        [Fact]
        public void BlockingShieldTakesAQuarter()
        {
            CharacterMaster p1 = Shielded();
            p1.Block();
            p1.cStats.TryDamage(0, 0f, -2, 20, 5);
            // A blocking shield takes a quarter of 20, so 16 - 5 = 11.
            Assert.Equal(11, p1.cStats.shieldHealth);
            Assert.False(p1.shieldDestroyed);
        }

        [Fact]
        public void ShieldBreaksAtZero()
        {
            CharacterMaster p1 = Shielded();
            GameObject live = Play.Get<Transform>("P1/Torso/UpperArmLeft/LowerArmLeft/HandLeft/Shield").gameObject;
            Transform ragdollShield = Play.Get<Transform>("P1Ragdoll/Shield");

            // 20 exceeds the shield's 16, so its health floors at 0 and it breaks.
            p1.cStats.TryDamage(0, 0f, -2, 20, 5);

            Assert.Equal(0, p1.cStats.shieldHealth);
            Assert.True(p1.shieldDestroyed);
            Assert.False(p1.GetHasShield());
            Assert.False(live.activeSelf);
            // The ragdoll's shield is detached and shown with its broken sprite, and the break
            // sound replaces the hit sound.
            Assert.Null(ragdollShield.parent);
            Assert.True(ragdollShield.gameObject.activeSelf);
            Assert.Equal("oval_shield_broken", ragdollShield.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(1, Count("wood_break"));
            Assert.Equal(0, Count("hit_wood"));
        }

        [Fact]
        public void ABrokenShieldIsNotHitAgain()
        {
            CharacterMaster p1 = Shielded();
            // Read before the break, since the break deactivates the live shield.
            Vector2 shieldPos = Play.Get<Transform>("P1/Torso/UpperArmLeft/LowerArmLeft/HandLeft/Shield").position;
            p1.cStats.TryDamage(0, 0f, -2, 20, 5);
            Random.InitState(1);
            // A second hit at the broken shield's old place lands on the body: health drops and
            // the break sound does not repeat.
            p1.GetHit(0, 0f, shieldPos, 5, 5);
            Assert.Equal(0, p1.cStats.shieldHealth);
            Assert.Equal(1, Count("wood_break"));
            Assert.True(p1.cStats.health < 100);
        }

        /// <summary>
        /// Counts the hit and death events, reseeds Random so the roll is the same in every test,
        /// and hits with damage 10 and strength 5.
        /// </summary>
        private static (int hits, int deaths, int result) Hit(CharacterMaster p1, Vector2 at)
        {
            int hits = 0, deaths = 0;
            p1.getHitEvent += () => hits++;
            p1.deathEvent += () => deaths++;
            Random.InitState(1);
            int result = p1.GetHit(0, 0f, at, 10, 5);
            return (hits, deaths, result);
        }

        [Fact]
        public void WeaponBlockReportsMetalAndFiresTheHitEvent()
        {
            CharacterMaster p1 = Fighter();
            p1.Block();
            Play.Sounds.Clear();
            // While blocking, a hit on the weapon tip is stopped: result 0, a metal sound and no
            // health lost, but the hit event still fires.
            var (hits, deaths, result) = Hit(p1, Play.Get<Transform>("P1/Torso/UpperArmRight/LowerArmRight/HandRight/Weapon/WeaponTip").position);
            Assert.Equal(0, result);
            Assert.Equal(0, p1.lastHitType);
            Assert.Equal((1, 0), (hits, deaths));
            Assert.Equal(100, p1.cStats.health);
            Assert.Equal(1, Count("hit_metal"));
        }

        [Fact]
        public void BodyHitReportsTheStatsResultPlusOneAndFiresTheHitEvent()
        {
            CharacterMaster p1 = Fighter();
            var (hits, deaths, result) = Hit(p1, Play.Get<Transform>("P1/Torso").position);
            Assert.Equal(2, result);
            Assert.Equal((1, 0), (hits, deaths));
            // A torso hit of 21 leaves 79, and TryDamage's 1 becomes 2.
            Assert.Equal(79, p1.cStats.health);
        }

        [Fact]
        public void KillFiresTheDeathEventNotTheHitEvent()
        {
            CharacterMaster p1 = Fighter();
            p1.cStats.health = 1;
            var (hits, deaths, result) = Hit(p1, Play.Get<Transform>("P1/Torso").position);
            // From 1 health the hit knocks out: TryDamage's 3 becomes 4, and only the death event
            // fires.
            Assert.Equal(4, result);
            Assert.Equal((0, 1), (hits, deaths));
            Assert.Equal(0, p1.cStats.health);
        }
    }
}
