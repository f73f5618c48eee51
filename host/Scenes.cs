using UnityEngine;

namespace Host
{
    /// <summary>
    /// One builder per scene, with the objects the scripts look up and the values Unity's inspector
    /// held. The UI lives in the plane z = 0 seen by the UICamera (x within ±4.8, y within ±2.7).
    /// </summary>
    public static partial class Scenes
    {
        public static void RegisterAll()
        {
            Engine.RegisterScene("Intro", Intro);
            Engine.RegisterScene("MainMenus", MainMenus);
            Engine.RegisterScene("QuickFightMenus", QuickFightMenus);
            Engine.RegisterScene("CareerMenus", CareerMenus);
            Engine.RegisterScene("ArcadeMenus", ArcadeMenus);
            Engine.RegisterScene("QuickFightBattle", QuickFightBattle);
            Engine.RegisterScene("CareerBattle", CareerBattle);
            Engine.RegisterScene("ArcadeBattle", ArcadeBattle);
        }

        public static void Intro()
        {
            Make.UICamera();
            Make.Sr(null, "Intro", 0f, 0f, new Sprite("intro_logo")).gameObject.AddComponent<Intro>();
        }

        public static void ArcadeMenus()
        {
            Make.UICamera();
            Make.Obj(null, "ArcadeMenus").AddComponent<ArcadeMenus>();
        }

        public static void MainMenus()
        {
            Make.UICamera();
            Transform t = Make.Obj(null, "MainMenus").transform;
            Make.Sr(t, "Title", 0f, 2.1f, new Sprite("title_main"));
            foreach ((string btn, float x) in new[] { ("MMGameModePlay", 0f), ("MMGameModeLeft", -2.6f), ("MMGameModeRight", 2.6f) })
            {
                Transform b = Make.Obj(t, "MainMenu/" + btn, x, 0.4f).transform;
                Make.Sr(b, "BtnBg");
                Make.Sr(b, "BtnIcon", 0f, 0.3f);
                Make.Text(b, "BtnText", 0f, -0.5f);
            }
            Make.Text(t, "MainMenu/MMGameModeDesc", 0f, -0.7f);
            string[] small = { "MMWebsiteBtn", "MMTwitterBtn", "MMStoreBtn", "MMOptionsBtn", "MMQuitBtn" };
            for (int i = 0; i < small.Length; i++)
                Make.Sr(Make.Obj(t, "MainMenu/" + small[i], -2f + i, -2f).transform, "BtnBg");
            Make.Text(t, "StoreMenu/Gold", 0f, 1f);
            Make.Sr(t, "StoreMenu/SMConfirmBtn", 0f, -2f);
            Make.Sr(Make.Obj(t, "OptionsMenu/OMConfirmBtn", 0f, -2f).transform, "BtnBg");
            for (int i = 0; i < 5; i++)
                Make.Sr(Make.Obj(t, "OptionsMenu/OMOption" + i, 0f, 1.2f - 0.5f * i).transform, "BtnBg");
            MainMenus menus = t.gameObject.AddComponent<MainMenus>();
            Inspector.Set(menus, "titleSprite", new[] { new Sprite("title_main"), new Sprite("title_store"), new Sprite("title_options") });
            Inspector.Set(menus, "mmGameModeIconSprite", new[] { new Sprite("icon_career"), new Sprite("icon_arcade"), new Sprite("icon_quickfight") });
        }

        public static void QuickFightMenus()
        {
            Make.UICamera();
            Transform t = Make.Obj(null, "QuickFightMenus").transform;
            Make.Sr(t, "Title", 0f, 2.2f, new Sprite("title_quickfight"));
            // Start menu
            Make.Sr(t, "StartMenu/SMConfirmBtn", 3.2f, -2.2f);
            Make.Sr(t, "StartMenu/SMBackBtn", -3.2f, -2.2f);
            Make.Sr(t, "StartMenu/SMGameSettingsBtn", 0f, -2.2f);
            foreach ((string p, float x) in new[] { ("P1", 1.6f), ("P2", -1.6f) })
            {
                Transform b = Make.Obj(t, "StartMenu/SM" + p + "Btn", x, 0.3f).transform;
                Make.Sr(b, "BtnBg");
                Fighters.Menu(b, "Character", 0f, 0.1f);
                Make.Text(b, "CharName", 0f, -0.9f);
                Transform c = Make.Obj(t, "StartMenu/SM" + p + "ControlBtn", x, -1.4f).transform;
                Make.Sr(c, "BtnBg");
                Make.Text(c, "BtnText");
            }
            // Game settings menu
            Make.Sr(t, "GameSettingsMenu/GSMConfirmBtn", 0f, -2.2f);
            // Customize menu
            Transform items = Make.Obj(t, "CustomizeMenu/CMItemSelect", -0.96f, 0f).transform;
            Make.Sr(items, "BtnBg");
            Make.Text(items, "ItemCategory", 0f, 1.5f);
            Make.Text(items, "ItemCounter", 0f, 1.2f);
            Make.Text(items, "ItemName", 0f, -1.2f);
            Make.Text(items, "ItemStat", 0f, -1.5f);
            float[] slotX = { 0f, -0.9f, 0.9f }; // the chosen item, the previous one, the next one
            for (int i = 0; i < 3; i++)
            {
                string slot = "Item" + i;
                Make.Obj(items, slot, slotX[i], 0f);
                Make.Sr(items, slot + "/Item");
                Make.Sr(items, slot + "/Item2");
                SpriteProps(items, slot + "/SpriteProps/");
            }
            Transform tabs = Make.Obj(t, "CustomizeMenu/CMSideTabs", 0.34f, 0f).transform;
            string[] icons = { "IconHead", "IconHelmet", "IconArmor", "IconWeapon", "IconShield", "IconGloves", "IconPants", "IconShoes" };
            for (int i = 0; i < icons.Length; i++)
                Make.Sr(tabs, icons[i], 0.3f, 1.4f - 0.4f * i, new Sprite(icons[i].ToLowerInvariant())).sortingOrder = -13 - i;
            Make.Sr(t, "CustomizeMenu/CMConfirmBtn", 3.2f, -2.2f);
            Make.Sr(t, "CustomizeMenu/CMRandomizeBtn", 1.5f, -2.2f);
            Make.Obj(t, "CustomizeMenu/CMPlayer", 1.5f, 0f);
            Fighters.Menu(t, "CustomizeMenu/CMPlayer/Character", 0f, 0.2f);
            Make.Text(t, "CustomizeMenu/CMPlayer/CharName", 0f, -1.2f);
            QuickFightMenus menus = t.gameObject.AddComponent<QuickFightMenus>();
            Inspector.Set(menus, "titleSprite", new[] { new Sprite("title_quickfight"), new Sprite("title_settings"), new Sprite("title_customize") });
        }

        public static void CareerMenus()
        {
            Make.UICamera();
            Transform t = Make.Obj(null, "CareerMenus").transform;
            Make.Sr(t, "Title", 0f, 2.3f);
            Make.Text(t, "Gold", 3.6f, 2.3f);
            Make.Text(t, "Gold/Cost", 0f, -0.3f);
            Transform avatar = Make.Button(t, "AvatarBtn", -4f, 2.1f, 1.2f, 0.9f).transform;
            Make.Sr(avatar, "AvatarHead");
            Make.Sr(avatar, "AvatarHead/AvatarHelmet");
            Make.Sr(avatar, "AvatarInfo", 0.4f, -0.3f);

            // Player info pop-up
            Transform info = Make.Obj(t, "CharInfo").transform;
            Make.Obj(info, "Health", 1f, 1.6f);
            Make.Sr(info, "Health/HealthBarParent/HealthBar", 0f, 0f, new Sprite("health_bar"));
            Make.Text(info, "Health/HealthText", 0f, -0.3f);
            Make.Text(info, "Name", 1f, 1.9f);
            string[] stats = { "Strength", "Endurance", "Stamina", "Weapon", "Shield", "Helmet", "Armor", "Gloves", "Pants", "Shoes" };
            for (int i = 0; i < stats.Length; i++) Make.Text(info, stats[i], 2f, 1.1f - 0.3f * i);
            Fighters.Menu(info, "Character", -2f, 0f);
            Make.Text(info, "FameText", 1f, -2f);
            Make.Sr(info, "FameText/ProgressBarBG", 0f, -0.3f, new Sprite("progress_bg"));
            Make.Sr(info, "FameText/ProgressBarBG/ProgressBar", 0f, 0f, new Sprite("progress_bar"));

            // Character select: three scrolls, Select and Back
            Transform select = Make.Obj(t, "CharSelect").transform;
            Make.Button(select, "Select", 3.8f, -2.2f, 1.4f, 0.6f);
            Make.Button(select, "Back", -3.8f, -2.2f, 1.4f, 0.6f);
            for (int i = 0; i < 3; i++)
            {
                Transform b = Make.Button(select, "CharacterBtn" + i, -2.6f + 2.6f * i, 0.2f, 2f, 2.6f).transform;
                Make.Sr(b, "ScrollDark", 0f, 0f, new Sprite("scroll_dark"));
                Fighters.Menu(b, "Character" + i, 0f, 0.2f);
                Make.Text(b, "Price", 0f, -1f);
                Make.Text(b, "Name", 0f, 1f);
            }

            // Upgrade select (the shop): three scrolls, Select and Back
            Transform shop = Make.Obj(t, "UpgradeSelect").transform;
            Make.Button(shop, "Select", 3.8f, -2.2f, 1.4f, 0.6f);
            Make.Button(shop, "Back", -3.8f, -2.2f, 1.4f, 0.6f);
            for (int i = 0; i < 3; i++)
            {
                Transform b = Make.Button(shop, "UpgradeBtn" + i, -2.6f + 2.6f * i, 0.2f, 2f, 2.6f).transform;
                b.gameObject.AddComponent<CareerUpgrade>();
                Make.Sr(b, "ScrollDark", 0f, 0f, new Sprite("scroll_dark"));
                Make.Text(b, "Type", 0f, 1.1f);
                Make.Text(b, "Name", 0f, 0.8f);
                Make.Text(b, "Stat", -0.3f, -0.6f);
                Make.Text(b, "Difference", 0.3f, -0.6f);
                Make.Text(b, "Price", 0f, -1f);
                Make.Sr(b, "Sprite");
                Make.Sr(b, "Sprite2");
                SpriteProps(b, "SpriteProps/");
            }

            CareerMenus menus = t.gameObject.AddComponent<CareerMenus>();
            Inspector.Set(menus, "cTitleSprite", new[] { new Sprite("title_choose"), new Sprite("title_shop"), new Sprite("title_info") });
            Inspector.Set(menus, "cBtnSprite", new[] { new Sprite("scroll"), new Sprite("scroll_selected") });
            Inspector.Set(menus, "avatarInfoSprite", new[] { new Sprite("info_open"), new Sprite("info_close") });
        }

        /// <summary>The body-part props that an item scroll shows behind its sprite, under path.</summary>
        private static void SpriteProps(Transform parent, string path)
        {
            foreach (string prop in new[] { "PropHead", "PropTorso", "PropArms", "PropLegs", "PropFeet" })
                Make.Sr(parent, path + prop, 0f, 0f, new Sprite(prop.ToLowerInvariant()));
        }
    }
}
