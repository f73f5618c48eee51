using UnityEngine;

namespace Host
{
    /// <summary>
    /// The two fighter prefabs: the battle fighter (P1 and P2 of every battle, with its ragdoll) and
    /// the menu fighter (CharacterStats and CharacterSprites with the sixteen sprite parts).
    /// </summary>
    public static class Fighters
    {
        public const int FloorLayer = 8;
        public const int FighterLayer = 9;
        public const int RagdollLayer = 10;

        /// <summary>
        /// A battle fighter with its root at the feet. dir is 1 for P1, which faces left (the enemy
        /// is on its left), and -1 for P2. The weapon points at the enemy along its local up. The
        /// enemy is linked afterwards with Link.
        /// </summary>
        public static CharacterMaster Battle(string name, int dir)
        {
            float f = -dir; // x towards the enemy
            GameObject root = Make.Obj(null, name, 3f * dir, 0f);
            root.layer = FighterLayer;
            Transform t = root.transform;
            Rigidbody2D rb = root.AddComponent<Rigidbody2D>();
            rb.freezeRotation = true;
            BoxCollider2D box = root.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.5f, 2f);
            box.offset = new Vector2(0f, 1f);

            // The prefab is drawn as a plain Roman (race 0, every body part 0).
            ItemManager im = ItemManager.instance;
            Make.Sr(t, "Torso", 0f, 1f, im.GetBodyPartSprite(0, 0, 0)).gameObject.AddComponent<Animator>();
            Make.Sr(t, "Torso/Armor");
            Make.Sr(t, "Torso/Gore");
            Make.Add<ParticleSystem>(t, "Torso/Bleeder");
            Make.Sr(t, "Torso/Head", 0f, 0.5f, im.GetBodyPartSprite(0, 1, 0));
            Make.Sr(t, "Torso/Head/Helmet");
            Make.Sr(t, "Torso/Head/Gore");
            Make.Sr(t, "Torso/UpperArmLeft", f * 0.1f, 0.35f, im.GetBodyPartSprite(0, 2, 0));
            Make.Sr(t, "Torso/UpperArmLeft/LowerArmLeft", f * 0.1f, -0.2f, im.GetBodyPartSprite(0, 3, 0));
            Make.Sr(t, "Torso/UpperArmLeft/LowerArmLeft/Gore");
            Make.Sr(t, "Torso/UpperArmLeft/LowerArmLeft/HandLeft", f * 0.05f, -0.15f);
            Make.Sr(t, "Torso/UpperArmLeft/LowerArmLeft/HandLeft/Shield");
            Make.Sr(t, "Torso/UpperArmRight", f * -0.05f, 0.35f, im.GetBodyPartSprite(0, 2, 0));
            Make.Sr(t, "Torso/UpperArmRight/LowerArmRight", f * 0.15f, -0.2f, im.GetBodyPartSprite(0, 3, 0));
            Make.Sr(t, "Torso/UpperArmRight/LowerArmRight/Gore");
            Make.Sr(t, "Torso/UpperArmRight/LowerArmRight/HandRight", f * 0.2f, -0.1f);
            SpriteRenderer weapon = Make.Sr(t, "Torso/UpperArmRight/LowerArmRight/HandRight/Weapon");
            weapon.transform.localRotation = Quaternion.Euler(0f, 0f, -90f * f);
            Make.Obj(weapon.transform, "WeaponTip", 0f, 0.75f);
            Make.Sr(weapon.transform, "WeaponTip/Gore");
            Make.Sr(t, "Legs", 0f, 0.5f, im.GetBodyPartSprite(0, 4, 0)).gameObject.AddComponent<Animator>();
            Make.Sr(t, "Legs/Pants");
            Make.Sr(t, "Legs/Gore");
            Make.Sr(t, "Legs/Feet", 0f, -0.4f, im.GetBodyPartSprite(0, 5, 0));
            Make.Sr(t, "Legs/Feet/Shoes");
            Make.Sr(t, "Legs/Feet/Gore");
            Make.Add<ParticleSystem>(t, "Duster");
            SpriteRenderer shadow = Make.Sr(t, "Shadow", 0f, 0f, new Sprite("shadow"));
            GameObject fx = Make.Obj(t, "FX");
            fx.AddComponent<Animator>();
            fx.AddComponent<SpriteRenderer>();

            GameObject ragdoll = Ragdoll(name + "Ragdoll", 3f * dir);

            CharacterMaster master = root.AddComponent<CharacterMaster>();
            CharacterMotor motor = root.AddComponent<CharacterMotor>();
            CharacterStats stats = root.AddComponent<CharacterStats>();
            stats.strength = im.GetStrength(0);
            stats.endurance = im.GetEndurance(0);
            stats.stamina = im.GetStamina(0);
            root.AddComponent<CharacterSprites>();
            CharacterGore gore = root.AddComponent<CharacterGore>();
            root.AddComponent<BattleInput>();
            root.AddComponent<BattleAI>();
            motor.dir = dir;
            motor.shadow = shadow.transform;
            motor.environmentMask = 1 << FloorLayer;
            motor.hittableMask = 1 << FighterLayer;
            Inspector.Set(motor, "rTr", ragdoll.transform.Find("Torso"));
            Inspector.Set(motor, "fx", fx.transform);
            Inspector.Set(gore, "go", ragdoll);
            return master;
        }

        /// <summary>Makes each fighter the other's enemy, for CharacterMaster and BattleAI.</summary>
        public static void Link(CharacterMaster a, CharacterMaster b)
        {
            a.enemy = b;
            b.enemy = a;
            Inspector.Set(a.GetComponent<BattleAI>(), "enemy", b);
            Inspector.Set(b.GetComponent<BattleAI>(), "enemy", a);
        }

        /// <summary>
        /// The ragdoll that replaces a dead fighter: the torso is the falling body and carries the
        /// other parts (their Rigidbody2Ds are not simulated, for lack of joints); the weapon, the
        /// shield and the two loose limbs fall on their own.
        /// </summary>
        private static GameObject Ragdoll(string name, float x)
        {
            GameObject root = Make.Obj(null, name, x, 0f);
            Transform t = root.transform;
            GameObject torso = Body(t, "Torso", 0f, 1f, 0);
            BoxCollider2D box = torso.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.5f, 1.2f);
            box.offset = new Vector2(0f, -0.3f);
            torso.GetComponent<Rigidbody2D>().angularDrag = 2f;
            Make.Sr(t, "Torso/Armor");
            Make.Sr(t, "Torso/Gore");
            Make.Add<ParticleSystem>(t, "Torso/DeathBleeder");
            Part(t, "Torso/Head", 0f, 0.5f);
            Make.Sr(t, "Torso/Head/Helmet");
            Make.Sr(t, "Torso/Head/Gore");
            foreach (string side in new[] { "Left", "Right" })
            {
                string upper = "Torso/UpperArm" + side;
                Part(t, upper, 0f, 0.35f);
                Make.Sr(t, upper + "/BoneArm", 0f, 0f, new Sprite("bone_arm"));
                Part(t, upper + "/LowerArm" + side, 0f, -0.25f);
                Make.Sr(t, upper + "/LowerArm" + side + "/Gore");
                Make.Sr(t, upper + "/LowerArm" + side + "/Hand" + side, 0f, -0.2f);
            }
            Part(t, "Torso/Legs", 0f, -0.5f);
            Make.Sr(t, "Torso/Legs/Pants");
            Make.Sr(t, "Torso/Legs/Gore");
            Make.Sr(t, "Torso/Legs/BoneLegs", 0f, 0f, new Sprite("bone_legs"));
            Part(t, "Torso/Legs/Feet", 0f, -0.4f);
            Make.Sr(t, "Torso/Legs/Feet/Shoes");
            Make.Sr(t, "Torso/Legs/Feet/Gore");

            GameObject shield = Body(t, "Shield", 0f, 1f, 2);
            shield.AddComponent<CircleCollider2D>();
            GameObject weapon = Body(t, "Weapon", 0f, 1f, 1);
            BoxCollider2D blade = weapon.AddComponent<BoxCollider2D>();
            blade.size = new Vector2(0.1f, 0.8f);
            blade.offset = new Vector2(0f, 0.4f);
            Make.Obj(weapon.transform, "WeaponTip", 0f, 0.75f);
            Make.Sr(weapon.transform, "WeaponTip/Gore");
            GameObject arm = Body(t, "ArmLimb", 0f, 1f, 0);
            arm.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.4f);
            Make.Sr(arm.transform, "Hand", 0f, -0.2f);
            Make.Sr(arm.transform, "Gore");
            GameObject feet = Body(t, "FeetLimb", 0f, 0.2f, 0);
            feet.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
            Make.Sr(feet.transform, "Shoes");
            Make.Sr(feet.transform, "Gore");
            Make.Add<ParticleSystem>(t, "BleederLimb");
            Make.Add<ParticleSystem>(t, "BleederLimb2");
            return root;
        }

        /// <summary>A ragdoll piece that falls on its own: sprite, body and a Droppable.</summary>
        private static GameObject Body(Transform parent, string path, float x, float y, int soundType)
        {
            GameObject go = Make.Sr(parent, path, x, y).gameObject;
            go.layer = RagdollLayer;
            go.AddComponent<Rigidbody2D>();
            Inspector.Set(go.AddComponent<Droppable>(), "soundType", soundType);
            return go;
        }

        /// <summary>A ragdoll piece carried by its parent.</summary>
        private static void Part(Transform parent, string path, float x, float y)
        {
            Make.Sr(parent, path, x, y).gameObject.AddComponent<Rigidbody2D>().simulated = false;
        }

        /// <summary>A menu fighter at path below parent, facing right.</summary>
        public static GameObject Menu(Transform parent, string path, float x, float y)
        {
            GameObject root = Make.Obj(parent, path, x, y);
            Transform t = root.transform;
            Make.Sr(t, "Torso", 0f, 0.2f);
            Make.Sr(t, "Torso/Armor");
            Make.Sr(t, "Torso/Head", 0f, 0.3f);
            Make.Sr(t, "Torso/Head/Helmet");
            Make.Sr(t, "Torso/UpperArmLeft", 0.08f, 0.2f);
            Make.Sr(t, "Torso/UpperArmLeft/LowerArmLeft", 0f, -0.15f);
            Make.Sr(t, "Torso/UpperArmLeft/LowerArmLeft/HandLeft", 0f, -0.12f);
            Make.Sr(t, "Torso/UpperArmLeft/LowerArmLeft/HandLeft/Shield");
            Make.Sr(t, "Torso/UpperArmRight", -0.08f, 0.2f);
            Make.Sr(t, "Torso/UpperArmRight/LowerArmRight", 0f, -0.15f);
            Make.Sr(t, "Torso/UpperArmRight/LowerArmRight/HandRight", 0f, -0.12f);
            Make.Sr(t, "Torso/UpperArmRight/LowerArmRight/HandRight/Weapon");
            Make.Sr(t, "Legs", 0f, -0.2f);
            Make.Sr(t, "Legs/Pants");
            Make.Sr(t, "Legs/Feet", 0f, -0.2f);
            Make.Sr(t, "Legs/Feet/Shoes");
            root.AddComponent<CharacterStats>();
            root.AddComponent<CharacterSprites>();
            return root;
        }
    }
}
