using UnityEngine;

namespace Host
{
    /// <summary>
    /// The three battle scenes: the same arena, fighters, cameras and HUD, and each mode's own
    /// controller and menus. The floor's top is at y = 0 and the walls stand at x = ±8; the battle
    /// UI that the UICamera sees and any touch buttons sit below the floor, out of the fighters' way.
    /// </summary>
    public static partial class Scenes
    {
        public static void QuickFightBattle()
        {
            Arena();
            Transform t = Make.Obj(null, "QuickFightGameMode").transform;
            Make.Text(t, "GameOverMenu/WinnerText", 0f, 1.8f);
            foreach ((string p, float x) in new[] { ("P1", 2f), ("P2", -2f) })
            {
                Transform n = Make.Text(t, "GameOverMenu/" + p + "Name", x, 1.2f).transform;
                string[] rows = { "Wins", "Hits", "Blocks", "DmgTaken", "DmgAbsorbed" };
                for (int i = 0; i < rows.Length; i++) Make.Text(n, rows[i], 0f, -0.4f - 0.3f * i);
            }
            Make.Sr(t, "GameOverMenu/GORestartBtn", -1f, -2.2f, new Sprite("btn_restart"));
            Make.Sr(t, "GameOverMenu/GOBackBtn", 1f, -2.2f, new Sprite("btn_back"));
            Make.Sr(t, "PauseMenu/PMResumeBtn", -1.5f, 0f, new Sprite("btn_resume"));
            Make.Sr(t, "PauseMenu/PMBackBtn", 0f, 0f, new Sprite("btn_quit"));
            Make.Sr(t, "PauseMenu/PMRestartBtn", 1.5f, 0f, new Sprite("btn_restart"));
            // The description of PMResumeBtn, which QuickFightGameMode.Start highlights.
            Make.Text(t, "PauseMenu/Desc", 0f, -0.8f).text = "Resume Fight";
            foreach ((string p, float x) in new[] { ("P1", 2.4f), ("P2", -2.4f) })
            {
                Make.Sr(t, "PreFightMenu/" + p + "Controls", x, 0f, new Sprite("tut_panel"));
                foreach (string c in new[] { "XBOXController", "Keyboard", "KeyboardArrows", "KeyboardWASD" })
                    Make.Sr(t, "PreFightMenu/" + p + "Controls/" + c, 0f, 0f, new Sprite("tut_" + c.ToLowerInvariant()));
            }
            Title(t);
            t.gameObject.AddComponent<QuickFightGameMode>();
        }

        public static void CareerBattle()
        {
            Arena();
            Transform t = Make.Obj(null, "CareerBattleMenus").transform;
            Title(t);
            Transform end = Make.Obj(t, "CareerBattleEnded").transform;
            for (int i = 0; i < 3; i++)
            {
                Transform a = Make.Obj(end, "Achievement" + i, 0f, 0.9f - 0.6f * i).transform;
                Make.Text(a, "Title", -0.5f, 0f);
                Make.Sr(a, "AchievementIcon", -1.5f, 0f);
                Make.Sr(a, "UIFame", 1f, 0f, new Sprite("ui_fame"));
                Make.Text(a, "UIFame/FameText", 0.3f, 0f);
                Make.Sr(a, "UICoin", 1.8f, 0f, new Sprite("ui_coin"));
                Make.Text(a, "UICoin/CoinText", 0.3f, 0f);
            }
            Make.Button(end, "Forward", 2.5f, -2.1f, 1.6f, 0.6f).GetComponent<SpriteRenderer>().sprite = new Sprite("btn_forward");
            Make.Button(end, "Quit", -2.5f, -2.1f, 1.6f, 0.6f).GetComponent<SpriteRenderer>().sprite = new Sprite("btn_quit");
            Make.Text(end, "FameText", 0f, 1.8f);
            Make.Sr(end, "FameText/ProgressBarBG", 0f, -0.3f, new Sprite("progress_bg"));
            Make.Sr(end, "FameText/ProgressBarBG/ProgressBar", 0f, 0f, new Sprite("progress_bar"));
            Make.Text(end, "Gold", 3.6f, 2.3f);
            CareerAchievements achievements = end.gameObject.AddComponent<CareerAchievements>();
            Inspector.Set(achievements, "aSprite", Make.Sprites("achievement", 9));
            t.gameObject.AddComponent<CareerBattleMenus>();
        }

        public static void ArcadeBattle()
        {
            Arena();
            Make.Obj(null, "ArcadeGameMode").AddComponent<ArcadeGameMode>();
        }

        /// <summary>The title banner that the modes animate ("fight", "vic", "def", "map1").</summary>
        private static void Title(Transform mode)
        {
            Make.Sr(mode, "Title", 0f, 1.5f, new Sprite("title_banner")).gameObject.AddComponent<Animator>();
        }

        /// <summary>What every battle scene shares; the mode's controller is made after it.</summary>
        private static void Arena()
        {
            CharacterMaster p1 = Fighters.Battle("P1", 1);
            CharacterMaster p2 = Fighters.Battle("P2", -1);
            Fighters.Link(p1, p2);

            GameObject floor = Make.Obj(null, "Floor");
            floor.layer = Fighters.FloorLayer;
            BoxCollider2D ground = floor.AddComponent<BoxCollider2D>();
            ground.size = new Vector2(40f, 1f);
            ground.offset = new Vector2(0f, -0.5f);
            foreach ((string name, float x) in new[] { ("WallLeft", -8.5f), ("WallRight", 8.5f) })
            {
                GameObject wall = Make.Obj(null, name, x, 0f);
                wall.layer = Fighters.FloorLayer;
                BoxCollider2D box = wall.AddComponent<BoxCollider2D>();
                box.size = new Vector2(1f, 20f);
                box.offset = new Vector2(0f, 10f);
            }

            Transform arena = Make.Obj(null, "ArenaMaster").transform;
            for (int i = 0; i < 9; i++) Make.Sr(arena, "BloodStains/BloodStain" + i);
            Inspector.Set(arena.gameObject.AddComponent<ArenaMaster>(), "bloodStainSprite", Make.Sprites("blood_stain", 9));

            Transform hud = Make.Obj(null, "BattleHUD").transform;
            foreach (string p in new[] { "P1", "P2" })
            {
                Make.Obj(hud, p + "Health", 0f, 2.4f);
                Make.Sr(hud, p + "Health/HealthBarParent/HealthBar", 0f, 0f, new Sprite("health_bar"));
                Make.Sr(hud, p + "Health/HealthBarParent/HealthDamage", 0f, 0f, new Sprite("health_damage"));
                Make.Text(hud, p + "DmgText");
            }
            for (int i = 0; i < 4; i++)
            {
                Make.Sr(hud, "Vignette" + i, 0f, 0f, new Sprite("vignette"));
                Make.Sr(hud, "BloodSplatter" + i, 0f, 0f, new Sprite("blood_splatter"));
            }
            Make.Sr(hud, "BloodSplatterCam", 0f, 0f, new Sprite("blood_splatter_cam")).gameObject.AddComponent<Animator>();
            Make.Sr(hud, "RedScreen", 0f, 0f, new Sprite("red_screen"));
            foreach (string stick in new[] { "JumpJoystick", "ActionJoystick" })
            {
                Make.Sr(hud, stick, 0f, 0f, new Sprite("joystick"));
                Make.Sr(hud, stick + "/JoystickKnob", 0f, 0f, new Sprite("joystick_knob"));
            }
            hud.gameObject.AddComponent<BattleHUD>();

            BattleMaster master = Make.Obj(null, "BattleMaster").AddComponent<BattleMaster>();
            Inspector.Set(master, "cOne", p1);
            Inspector.Set(master, "cTwo", p2);

            GameObject rig = Make.Obj(null, "BattleCamera");
            rig.transform.position = new Vector3(0f, 2f, -9f);
            rig.transform.rotation = Quaternion.Euler(10f, 0f, 0f);
            Camera cam = Make.Add<Camera>(rig.transform, "Camera");
            cam.fieldOfView = 35f;
            cam.gameObject.AddComponent<EZCameraShake.CameraShaker>();
            rig.AddComponent<BattleCamera>();

            Make.UICamera();
        }
    }
}
