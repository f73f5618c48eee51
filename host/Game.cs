using UnityEngine;

namespace Host
{
    /// <summary>
    /// Starts the game as Unity would: the persistent GameMaster, ItemManager and SoundManager, then
    /// the Intro scene.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// Registers the scenes, builds the persistent objects and runs one frame, at whose end the
        /// Intro scene is loaded.
        /// </summary>
        public static void Start()
        {
            Scenes.RegisterAll();
            Engine.Build(() =>
            {
                BuildGameMaster();
                BuildItemManager();
                BuildSoundManager();
            });
            Engine.LoadScene("Intro");
            Engine.Step();
        }

        private static void BuildGameMaster()
        {
            GameObject gm = Make.Obj(null, "GameMaster");
            foreach (string child in new[] { "CPlayerStats", "APlayerStats", "QFP1Stats", "QFP2Stats" })
                Make.Add<CharacterStats>(gm.transform, child).health = 100;
            // Hidden until GameMaster.FadeIn shows it.
            Make.Sr(gm.transform, "BlackFade", 0f, 0f, new Sprite("black")).gameObject.SetActive(false);
            gm.AddComponent<GameMaster>();
        }

        private static void BuildItemManager()
        {
            ItemTables.Fill(Make.Obj(null, "ItemManager").AddComponent<ItemManager>());
        }

        private static void BuildSoundManager()
        {
            GameObject go = Make.Obj(null, "SoundManager");
            for (int i = 0; i < 16; i++) Make.Add<AudioSource>(go.transform, "AudioSource" + i);
            SoundManager sm = go.AddComponent<SoundManager>();
            Inspector.Set(sm, "musicSource", Make.Add<AudioSource>(go.transform, "musicSource"));
            Inspector.Set(sm, "ambienceSource", Make.Add<AudioSource>(go.transform, "ambienceSource"));
            Inspector.Set(sm, "ambience", Clips("ambience_arena"));
            Inspector.Set(sm, "jump", Clips("jump0", "jump1"));
            Inspector.Set(sm, "swoosh", Clips("swoosh0", "swoosh1", "swoosh2"));
            Inspector.Set(sm, "hitFlesh", Clips("hit_flesh0", "hit_flesh1", "hit_flesh2"));
            Inspector.Set(sm, "hitWood", Clips("hit_wood0", "hit_wood1"));
            Inspector.Set(sm, "hitMetal", Clips("hit_metal0", "hit_metal1", "hit_metal2"));
            Inspector.Set(sm, "deathGrunt", Clips("death_grunt0", "death_grunt1"));
            Inspector.Set(sm, "hitPunch", Clip("hit_punch"));
            Inspector.Set(sm, "hitWhiff", Clip("hit_whiff"));
            Inspector.Set(sm, "hitCrit", Clip("hit_crit"));
            Inspector.Set(sm, "woodBreak", Clip("wood_break"));
            // One per Droppable.soundType: 0 body, 1 weapon, 2 shield.
            Inspector.Set(sm, "landOnGround", Clips("land_body", "land_metal", "land_wood"));
            Inspector.Set(sm, "titleSound", Clips("title_fight"));
            Inspector.Set(sm, "uiSound", Clips("ui_accept", "ui_back", "ui_tab", "ui_more", "ui_move"));
        }

        /// <summary>A silent clip of 0.3 s.</summary>
        private static AudioClip Clip(string name) => AudioClip.Create(name, 13230, 1, 44100, false);

        private static AudioClip[] Clips(params string[] names)
        {
            AudioClip[] clips = new AudioClip[names.Length];
            for (int i = 0; i < names.Length; i++) clips[i] = Clip(names[i]);
            return clips;
        }
    }
}
