using UnityEngine;

namespace Host
{
    /// <summary>
    /// The ItemManager's tables, as its inspector held them: three races with body sprites, names and
    /// stats, the seven kinds of equipment (item 0 of each is the plain one a career starts with;
    /// shield 0 is no shield) and the gore sprites.
    /// </summary>
    public static class ItemTables
    {
        public static void Fill(ItemManager im)
        {
            im.races = 3;

            im.roman = new ItemManager.Roman
            {
                torso = Make.Sprites("roman_torso", 3), head = Make.Sprites("roman_head", 3),
                upperArm = Make.Sprites("roman_upperarm", 3), lowerArm = Make.Sprites("roman_lowerarm", 3),
                legs = Make.Sprites("roman_legs", 3), feet = Make.Sprites("roman_feet", 3),
                name = new[] { "Marcus", "Lucius", "Gaius", "Titus" },
                strength = 5, endurance = 5, stamina = 5
            };
            im.gaul = new ItemManager.Gaul
            {
                torso = Make.Sprites("gaul_torso", 3), head = Make.Sprites("gaul_head", 3),
                upperArm = Make.Sprites("gaul_upperarm", 3), lowerArm = Make.Sprites("gaul_lowerarm", 3),
                legs = Make.Sprites("gaul_legs", 3), feet = Make.Sprites("gaul_feet", 3),
                name = new[] { "Brannoc", "Cativos", "Durnac", "Eburos" },
                strength = 6, endurance = 4, stamina = 5
            };
            im.nubian = new ItemManager.Nubian
            {
                torso = Make.Sprites("nubian_torso", 3), head = Make.Sprites("nubian_head", 3),
                upperArm = Make.Sprites("nubian_upperarm", 3), lowerArm = Make.Sprites("nubian_lowerarm", 3),
                legs = Make.Sprites("nubian_legs", 3), feet = Make.Sprites("nubian_feet", 3),
                name = new[] { "Amun", "Kashta", "Tabo", "Zeru" },
                strength = 4, endurance = 5, stamina = 6
            };

            im.armor = new[]
            {
                Armor("Tunic", 0, 0), Armor("Leather Vest", 10, 2),
                Armor("Bronze Plate", 25, 4), Armor("Iron Cuirass", 40, 6)
            };
            im.helmet = new[]
            {
                Helmet("Cloth Cap", 0, 0), Helmet("Leather Cap", 8, 1),
                Helmet("Bronze Helm", 20, 3), Helmet("Crested Helm", 35, 5)
            };
            im.gloves = new[] { Gloves("Hand Wraps", 0, 0), Gloves("Leather Gloves", 8, 1), Gloves("Iron Gauntlets", 22, 3) };
            im.shield = new[]
            {
                new ItemManager.Shield { name = "None", price = 0, radius = 0f, health = 0 },
                Shield("Buckler", 15, 0.25f, 10), Shield("Oval Shield", 25, 0.35f, 16)
            };
            im.weapon = new[]
            {
                Weapon("Gladius", 0, 0, 3, 0.75f), Weapon("Spear", 1, 20, 4, 0.9f),
                Weapon("Dagger", 2, 12, 2, 0.6f), Weapon("Falx", 0, 30, 5, 0.8f)
            };
            im.pants = new[]
            {
                Pants("Loincloth", 0, 0), Pants("Linen Trousers", 6, 1),
                Pants("Padded Breeches", 15, 2), Pants("Bronze Greaves", 30, 4)
            };
            im.shoes = new[] { Shoes("Sandals", 0, 0), Shoes("Leather Boots", 8, 1), Shoes("Hobnail Boots", 20, 2) };

            im.goreTorso = Make.Sprites("gore_torso", 4);
            im.goreHead = Make.Sprites("gore_head", 4);
            im.goreHand = Make.Sprites("gore_hand", 4);
            im.goreLegs = Make.Sprites("gore_legs", 4);
            im.goreFeet = Make.Sprites("gore_feet", 4);
            im.goreWeapon = Make.Sprites("gore_weapon", 9);
        }

        private static Sprite Art(string itemName) => new Sprite(itemName.ToLowerInvariant().Replace(' ', '_'));

        private static ItemManager.Armor Armor(string n, int price, int armor) =>
            new ItemManager.Armor { name = n, price = price, armor = armor, sprite = Art(n) };

        private static ItemManager.Helmet Helmet(string n, int price, int armor) =>
            new ItemManager.Helmet { name = n, price = price, armor = armor, sprite = Art(n) };

        private static ItemManager.Gloves Gloves(string n, int price, int armor) =>
            new ItemManager.Gloves { name = n, price = price, armor = armor, sprite = Art(n) };

        private static ItemManager.Pants Pants(string n, int price, int armor) =>
            new ItemManager.Pants { name = n, price = price, armor = armor, sprite = Art(n) };

        private static ItemManager.Shoes Shoes(string n, int price, int armor) =>
            new ItemManager.Shoes { name = n, price = price, armor = armor, sprite = Art(n) };

        private static ItemManager.Shield Shield(string n, int price, float radius, int health) =>
            new ItemManager.Shield { name = n, price = price, radius = radius, health = health, sprite = Art(n), broken = Art(n + " Broken") };

        private static ItemManager.Weapon Weapon(string n, int type, int price, int melee, float range) =>
            new ItemManager.Weapon { name = n, type = type, price = price, melee = melee, range = range, sprite = Art(n) };
    }
}
