/*
 * Checks two GameMaster services on a fresh game. MakePurchase spends gold only when the balance
 * covers the price, and FadeIn and FadeOut animate the alpha of the BlackFade child's sprite over
 * frames stepped one at a time.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameMasterTests
    {
        private static GameMaster BuildGameMaster()
        {
            Play.Start();
            return GameMaster.instance;
        }

        [Fact]
        public void MakePurchaseTakesGoldOnlyWhenItCovers()
        {
            GameMaster gm = BuildGameMaster();
            Assert.Equal(25, gm.gold);
            // 26 is one above the 25 gold, so it is refused and the gold kept; exactly 25 is
            // accepted and leaves 0.
            Assert.False(gm.MakePurchase(26));
            Assert.Equal(25, gm.gold);
            Assert.True(gm.MakePurchase(25));
            Assert.Equal(0, gm.gold);
        }

        [Fact]
        public void FadeInGoesFromOpaqueToHiddenInAboutOneOverSpeedSeconds()
        {
            GameMaster gm = BuildGameMaster();
            GameObject fade = gm.transform.Find("BlackFade").gameObject;
            SpriteRenderer sr = fade.GetComponent<SpriteRenderer>();
            gm.FadeIn(2f);
            Assert.True(fade.activeSelf);
            Assert.True(sr.color.a > 0.95f);
            int frames = 0;
            // Capped at 200 frames, so a fade that never ends fails the assertions instead of
            // hanging.
            while (fade.activeSelf && frames < 200)
            {
                Engine.Step();
                frames++;
            }
            Assert.False(fade.activeSelf);
            Assert.Equal(0f, sr.color.a);
            // Speed 2 means about half a second, and 27 to 33 frames allows a few frames either
            // side of 30.
            Assert.InRange(frames, 27, 33);
        }

        [Fact]
        public void FadeOutRaisesBlackFadeToOpaqueAndLeavesItShown()
        {
            GameMaster gm = BuildGameMaster();
            GameObject fade = gm.transform.Find("BlackFade").gameObject;
            SpriteRenderer sr = fade.GetComponent<SpriteRenderer>();
            // Hidden first, so the test shows that FadeOut itself shows the fade.
            fade.SetActive(false);
            gm.FadeOut(2f);
            Assert.True(fade.activeSelf);
            Assert.True(sr.color.a < 0.05f);
            int frames = 0;
            while (sr.color.a < 1f && frames < 200)
            {
                Engine.Step();
                frames++;
            }
            Assert.InRange(frames, 27, 33);
            // Ten more frames show the fade stays opaque and shown once it is done.
            Engine.Run(10);
            Assert.True(fade.activeSelf);
            Assert.Equal(1f, sr.color.a);
        }
    }
}
