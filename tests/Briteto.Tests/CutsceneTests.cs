/*
 * Tests the intro cutscene on a first start. The constructor builds the scene and runs one frame
 * without marking the intro as played, so the intro is playing. Holding Mouse0 stands for the skip
 * press.
 */
using Briteto.Example;
using UnityEngine;

namespace Briteto.Tests
{
    public class CutsceneTests : EngineTest
    {
        private static readonly (string, float) Press = ("Mouse0", 1f);

        private readonly GameScene scene;

        public CutsceneTests()
        {
            scene = GameScene.Build();
            Frames(1);
        }

        [Fact]
        public void FirstStartPlaysTheIntroUntilAHeldSkipAndTheNextStartDoesNot()
        {
            Assert.True(scene.Intro.animator.GetCurrentAnimatorStateInfo(0).IsName("Intro"));
            Assert.NotNull(scene.UI.canvasOverlay.GetComponentsInChildren<SkipFingerDisplay>()[0]);
            Assert.False(scene.Cursor.Active);

            // Six held frames skip the intro here, while the other test holds two runs of five
            // frames without skipping.
            Frames(6, Press);
            Frames(1);

            Assert.False(scene.Intro);
            Assert.Empty(scene.UI.canvasOverlay.GetComponentsInChildren<SkipFingerDisplay>());
            Assert.True(SaveGameManager.Active.GameIntroCutscenePlayed);
            Assert.True(scene.Cursor.Active);

            Engine.Reset();
            GameScene next = GameScene.Build();
            Frames(1);
            Assert.False(next.Intro.gameObject.activeSelf);
            Assert.True(next.Cursor.Active);
        }

        [Fact]
        public void SkipReleasedTooSoonDoesNotSkipAndTheIntroEndsWithItsClip()
        {
            Frames(5, Press);
            Frames(1);
            Frames(5, Press);
            Assert.True(scene.Intro);

            // Twelve frames have run so far: the constructor's one plus 5 + 1 + 5. This call
            // brings the total to one frame short of INTRO_LENGTH / FrameTime (truncated), and the
            // next frame ends the intro.
            Frames((int)(GameScene.INTRO_LENGTH / FrameTime) - 12);
            Assert.True(scene.Intro);
            Frames(1);
            Assert.False(scene.Intro);
            Assert.True(SaveGameManager.Active.GameIntroCutscenePlayed);
        }
    }
}
