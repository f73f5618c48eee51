/*
 * Asks ItemManager about race 3 and slot -1, which its tables do not cover, and checks each
 * fallback: part 0 and no sprite for body parts, "Null" names, "Unknown" as the race name, zero
 * stats, and the shoes table for equipment.
 */
using Xunit;

namespace Tests
{
    /// <summary>What the ItemManager answers for a race or an equipment slot it does not know.</summary>
    public class ItemManagerTests
    {
        private const int NoRace = 3;
        private const int NoSlot = -1;

        private static ItemManager Items()
        {
            Play.Start();
            return ItemManager.instance;
        }

        [Fact]
        public void AnUnknownRaceOrBodyPartGivesPartZero()
        {
            ItemManager im = Items();
            // Repeated because GetRandomBodyPart is random; race 2 with body part 6 shows that an
            // unknown part also gives 0.
            for (int i = 0; i < 20; i++)
            {
                Assert.Equal(0, im.GetRandomBodyPart(NoRace, 1));
                Assert.Equal(0, im.GetRandomBodyPart(2, 6));
            }
        }

        [Fact]
        public void AnUnknownRaceOrBodyPartHasNoSprite()
        {
            ItemManager im = Items();
            Assert.Null(im.GetBodyPartSprite(NoRace, 1, 0));
            Assert.Null(im.GetBodyPartSprite(2, 6, 0));
        }

        [Fact]
        public void AnUnknownRaceHasNullForNames()
        {
            ItemManager im = Items();
            Assert.Equal("Null", im.GetRandomName(NoRace));
            Assert.Equal("Null", im.GetCharacterName(NoRace, 0));
        }

        [Fact]
        public void AnUnknownRaceIsNamedUnknown()
        {
            Assert.Equal("Unknown", Items().GetNameOfRace(NoRace));
        }

        [Fact]
        public void AnUnknownRaceHasNoStrengthEnduranceOrStamina()
        {
            ItemManager im = Items();
            Assert.Equal(0, im.GetStrength(NoRace));
            Assert.Equal(0, im.GetEndurance(NoRace));
            Assert.Equal(0, im.GetStamina(NoRace));
        }

        [Fact]
        public void ASlotOutsideZeroToFiveDrawsFromTheShoes()
        {
            ItemManager im = Items();
            // Longer than any other table, so a draw of 4 or more can only come from the shoes.
            im.shoes = new ItemManager.Shoes[10];
            int highest = 0;
            for (int i = 0; i < 100; i++)
            {
                int drawn = im.GetRandomEquipment(NoSlot);
                // Every draw must index the 10-entry shoes table, and the highest of the 100 draws
                // is kept for the check below.
                Assert.InRange(drawn, 0, 9);
                if (drawn > highest) highest = drawn;
            }
            Assert.True(highest >= 4);
        }

        [Fact]
        public void ASlotOutsideZeroToFiveShowsAShoesSprite()
        {
            ItemManager im = Items();
            // Same checks reference equality, so the sprite must be shoe 1's own object.
            Assert.Same(im.shoes[1].sprite, im.GetEquipmentSprite(NoSlot, 1));
        }
    }
}
