/*
 * Starts an arcade battle through Play.ArcadeBattle, then calls ArenaMaster.SpawnBlood and P1's
 * CharacterGore methods directly and reads the resulting SpriteRenderers and ragdoll pieces by
 * hierarchy path right after each call. Stain tests check where a hit places a stain, when a
 * nearby hit thickens an existing stain instead, and which pooled slot a new stain takes. Gore
 * tests check how wound and weapon sprites step up with repeated hits, and which limb a death cuts
 * off.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>ArenaMaster's blood stains and CharacterGore's wound, weapon and limb gore.</summary>
    public class ArenaAndGoreTests
    {
        /// <summary>
        /// Gives P1's CharacterMaster, whose cGore, cStats and lastHitType the gore tests set and
        /// call.
        /// </summary>
        private static CharacterMaster Battle()
        {
            Play.ArcadeBattle();
            return Play.Get<CharacterMaster>("P1");
        }

        /// <summary>
        /// Slot i of the stain pool, read by its path under ArenaMaster/BloodStains.
        /// </summary>
        private static SpriteRenderer Stain(int i) => Play.Get<SpriteRenderer>("ArenaMaster/BloodStains/BloodStain" + i);

        [Fact]
        public void HitNearALiveStainThickensIt()
        {
            Battle();
            ArenaMaster arena = Object.FindObjectOfType<ArenaMaster>();
            // With direction 1 the stain lands 0.3 short of the hit: 2 - 0.3 = 1.7.
            arena.SpawnBlood(2f, 1);     // stain 0 at 1.7
            string[] sprites = new string[6];
            float[] alphas = new float[4];
            // Alpha is only recorded from the third hit (i = 2) on, into alphas[0] to alphas[3].
            for (int i = 0; i < 6; i++)
            {
                // 1.8 is 0.1 from the stain at 1.7, so each hit thickens stain 0 rather than
                // taking a new slot.
                arena.SpawnBlood(2.1f, 1); // 1.8, within 0.5
                sprites[i] = Stain(0).sprite.name;
                if (i >= 2) alphas[i - 2] = Stain(0).color.a;
            }
            // The sprite steps from blood_stain0 to 1, then to 2, and stays at 2 however many more
            // hits land.
            Assert.Equal(new[] { "blood_stain1", "blood_stain2", "blood_stain2", "blood_stain2", "blood_stain2", "blood_stain2" }, sprites);
            // Alpha climbs by 0.1 per thickening and stops at 1; Close tolerates the rounding of
            // those float sums.
            Assert.Equal(new[] { 0.8f, 0.9f, 1f, 1f }, alphas, new Close());
            // All six hits went to stain 0, so slot 1 was never switched on.
            Assert.False(Stain(1).gameObject.activeSelf);
        }

        [Fact]
        public void HitFarFromAStainAfterTheOffsetSpawnsANewOne()
        {
            Battle();
            ArenaMaster arena = Object.FindObjectOfType<ArenaMaster>();
            arena.SpawnBlood(2f, 1);     // stain 0 at 1.7
            arena.SpawnBlood(2.1f, -1);  // 2.4: 0.7 from it, though the hit itself is 0.4 away
            // Stain 0 keeps its first sprite: the 0.7 gap is over 0.5, so it is not thickened.
            Assert.Equal("blood_stain0", Stain(0).sprite.name);
            Assert.True(Stain(1).gameObject.activeSelf);
            Assert.Equal("blood_stain3", Stain(1).sprite.name);
            // With direction -1 the offset goes the other way: 2.1 + 0.3 = 2.4.
            Assert.Equal(2.4f, Stain(1).transform.position.x, 4);
        }

        [Fact]
        public void TenthStainReusesTheSlotAfterTheLastSpawned()
        {
            Battle();
            ArenaMaster arena = Object.FindObjectOfType<ArenaMaster>();
            // Nine hits at -6, -4.5, ... 6, each 1.5 apart, fill slots 0 to 8; direction 0 puts
            // each stain on the hit itself.
            for (int i = 0; i < 9; i++) arena.SpawnBlood(-6f + 1.5f * i, 0);
            arena.SpawnBlood(-6f, 0);    // thickens stain 0
            arena.SpawnBlood(7.5f, 0);   // tenth
            // The tenth stain takes slot 0, the one after slot 8, so the thickening at -6 did not
            // move the pool's next slot.
            Assert.Equal(7.5f, Stain(0).transform.position.x, 4);
            // Reusing the slot resets the sprite to blood_stain0, though stain 0 had just been
            // thickened.
            Assert.Equal("blood_stain0", Stain(0).sprite.name);
            arena.SpawnBlood(-7.5f, 0);
            Assert.Equal(-7.5f, Stain(1).transform.position.x, 4);
            // Slot 2 still holds its first stain: -6 + 1.5 * 2 = -3.
            Assert.Equal(-3f, Stain(2).transform.position.x, 4);
        }

        /// <summary>
        /// Float comparer for Assert.Equal on arrays: values within 0.001 count as equal, and the
        /// constant hash code keeps any two such values in one bucket, as tolerant equality needs.
        /// </summary>
        private class Close : System.Collections.Generic.IEqualityComparer<float>
        {
            public bool Equals(float a, float b) => Mathf.Abs(a - b) < 0.001f;
            public int GetHashCode(float f) => 0;
        }

        /// <summary>
        /// Path of each body part's gore renderer under P1, indexed by the part number given to
        /// GetHit; parts 2 and 4 have no path, and no test passes them.
        /// </summary>
        private static readonly string[] GorePath =
        {
            "Torso/Gore", "Torso/Head/Gore", "", "Torso/UpperArmLeft/LowerArmLeft/Gore", "",
            "Torso/UpperArmRight/LowerArmRight/Gore", "Legs/Gore", "Legs/Feet/Gore"
        };

        /// <summary>
        /// Null when the renderer has no sprite yet, which WhiffOrMetalHitsAddNoGore checks.
        /// </summary>
        private static string GoreSprite(int part) => Play.Get<SpriteRenderer>("P1/" + GorePath[part]).sprite?.name;

        [Theory]
        [InlineData(0, "gore_torso")]
        [InlineData(1, "gore_head")]
        [InlineData(3, "gore_hand")]
        [InlineData(5, "gore_hand")]
        [InlineData(6, "gore_legs")]
        [InlineData(7, "gore_feet")]
        public void BleedingHitsStepTheirSlotUpToTheLastSprite(int part, string prefix)
        {
            CharacterMaster p1 = Battle();
            // GetHit runs after lastHitType is set; type 2 is the bleeding kind here, while type 1
            // in WhiffOrMetalHitsAddNoGore adds nothing.
            p1.lastHitType = 2;
            string[] seen = new string[4];
            for (int i = 0; i < 4; i++)
            {
                p1.cGore.GetHit(part);
                seen[i] = GoreSprite(part);
            }
            // Three hits reach the part's last sprite, and the fourth leaves it there.
            Assert.Equal(new[] { prefix + 1, prefix + 2, prefix + 3, prefix + 3 }, seen);
        }

        [Fact]
        public void WhiffOrMetalHitsAddNoGore()
        {
            CharacterMaster p1 = Battle();
            p1.lastHitType = 1;
            p1.cGore.GetHit(0);
            Assert.Null(GoreSprite(0));
        }

        [Fact]
        public void WeaponGoreStopsAtLevelThree()
        {
            CharacterMaster p1 = Battle();
            p1.cStats.weaponType = 1;  // sprites 3 to 5
            SpriteRenderer gore = Play.Get<SpriteRenderer>("P1/Torso/UpperArmRight/LowerArmRight/HandRight/Weapon/WeaponTip/Gore");
            Assert.Null(gore.sprite);
            string[] seen = new string[4];
            // Each call steps one level; the fourth stays at the last, gore_weapon5.
            for (int i = 0; i < 4; i++)
            {
                p1.cGore.IncreaseWeaponGore();
                seen[i] = gore.sprite.name;
            }
            Assert.Equal(new[] { "gore_weapon3", "gore_weapon4", "gore_weapon5", "gore_weapon5" }, seen);
        }

        /// <summary>
        /// Each case gives the part hit and dying, the ragdoll limb piece that should show, the
        /// bone stub revealed, the segment hidden, and the gore sprite expected on the piece, or
        /// null to skip that check.
        /// </summary>
        [Theory]
        [InlineData(3, "ArmLimb", "Torso/UpperArmLeft/BoneArm", "Torso/UpperArmLeft/LowerArmLeft", "gore_hand1")]
        [InlineData(5, "ArmLimb", "Torso/UpperArmRight/BoneArm", "Torso/UpperArmRight/LowerArmRight", "gore_hand1")]
        [InlineData(6, "FeetLimb", "Torso/Legs/BoneLegs", "Torso/Legs/Feet", null)]
        [InlineData(7, "FeetLimb", "Torso/Legs/BoneLegs", "Torso/Legs/Feet", "gore_feet1")]
        public void DeathOnAWoundedLimbCutsItOff(int part, string limb, string bone, string hidden, string limbGore)
        {
            CharacterMaster p1 = Battle();
            p1.lastHitType = 2;
            // One bleeding hit marks the part as wounded before the death on that same part.
            p1.cGore.GetHit(part);
            p1.cGore.Die(part);
            Transform ragdoll = Play.Get<Transform>("P1Ragdoll");
            string other = limb == "ArmLimb" ? "FeetLimb" : "ArmLimb";
            // The matching limb piece shows while the other kind stays off; the bone stub shows
            // and the original segment is hidden.
            Assert.True(ragdoll.Find(limb).gameObject.activeSelf);
            Assert.False(ragdoll.Find(other).gameObject.activeSelf);
            Assert.True(ragdoll.Find(bone).gameObject.activeSelf);
            Assert.False(ragdoll.Find(hidden).gameObject.activeSelf);
            // Case 6 passes null, so its limb piece's gore sprite is not checked.
            if (limbGore != null) Assert.Equal(limbGore, ragdoll.Find(limb + "/Gore").GetComponent<SpriteRenderer>().sprite.name);
        }

        [Fact]
        public void DeathOnAnUnwoundedLimbCutsNothing()
        {
            CharacterMaster p1 = Battle();
            p1.lastHitType = 2;
            p1.cGore.GetHit(3);          // the left forearm bleeds, the right does not
            p1.cGore.Die(5);
            Transform ragdoll = Play.Get<Transform>("P1Ragdoll");
            // Death on the unwounded right arm leaves both limb pieces off, the bone stub hidden
            // and the forearm shown.
            Assert.False(ragdoll.Find("ArmLimb").gameObject.activeSelf);
            Assert.False(ragdoll.Find("FeetLimb").gameObject.activeSelf);
            Assert.False(ragdoll.Find("Torso/UpperArmRight/BoneArm").gameObject.activeSelf);
            Assert.True(ragdoll.Find("Torso/UpperArmRight/LowerArmRight").gameObject.activeSelf);
        }
    }
}
