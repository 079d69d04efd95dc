/*
 * Tests for the controller cursor. Each test gets a fresh scene from Start, which resets the
 * engine, builds GameScene, marks the intro cutscene as played in the active save and runs one
 * frame. The tests then pass the named cursor inputs to Frames and check the tiles, the hand, the
 * camera, the player and the UI focus. Each input tuple pairs an axis or button name from
 * ControllerInputCursor with the value passed for it.
 */
using Briteto.Example;
using UnityEngine;
using Cursor = Briteto.ControllerInputCursor;

namespace Briteto.Tests
{
    public class CursorTests : EngineTest
    {
        private static readonly (string, float) Right = (Cursor.INPUT_AXIS_NAME_MOVE_CURSOR_HORIZONTAL, 1f);
        private static readonly (string, float) Up = (Cursor.INPUT_AXIS_NAME_MOVE_CURSOR_VERTICAL, 1f);
        private static readonly (string, float) Interact = (Cursor.INPUT_AXIS_INTERACT_WITH_TILE, 1f);
        private static readonly (string, float) SetDestination = (Cursor.INPUT_BUTTON_SET_PLAYER_DESTINATION, 1f);

        private readonly GameScene scene;

        public CursorTests()
        {
            scene = Start();
        }

        private static GameScene Start()
        {
            Engine.Reset();
            GameScene scene = GameScene.Build();
            // This is set between Build and the first frame. CutsceneTests shows that with the
            // flag unset the intro plays and the cursor is not active.
            SaveGameManager.Active.GameIntroCutscenePlayed = true;
            Frames(1);
            return scene;
        }

        private Vector3 Hand { get { return scene.Cursor.transform.position; } }

        [Fact]
        public void CursorGrabsAMovableTileSlidesItOneCellAndDropsIt()
        {
            // The asserts below expect cell (2, 1) to sit at world (4, 2, 0), which is two world
            // units per cell on both axes.
            MovementTile tile = (MovementTile)scene.Level.levelArray[1, 1];

            Frames(2, Right, Up);
            Assert.Equal(tile.transform.position.x, scene.Cursor.tileHighlight.position.x);
            Frames(1, Interact);
            Frames(1, Right);
            Frames(2);
            // While the tile is held, the hand's material alpha is expected to be below 1. After
            // the drop it is expected back at Color.white's alpha of 1.
            Assert.True(scene.Cursor.handRenderer.material.color.a < 1f);
            Frames(1, Interact);

            Assert.Equal(new Vector2(2f, 1f), tile.TilePosition);
            Assert.Same(tile, scene.Level.levelArray[2, 1]);
            Assert.Equal(new Vector3(4f, 2f, 0f), tile.transform.position);
            Assert.Equal((Vector2)tile.transform.position, (Vector2)Hand);
            Assert.Equal(Color.white.a, scene.Cursor.handRenderer.material.color.a);
            Assert.True(scene.Cursor.ClickerGraphicAnimator.GetBool("release"));

            Frames(1, (Cursor.INPUT_BUTTON_RESET_ZOOM, 1f));
            Assert.Equal(new Vector3(4f, 1f, -20f), scene.Camera.transform.position);
        }

        [Fact]
        public void HoldingTheTriggerOnAnInteractTileHoldsItsInteractionUntilRelease()
        {
            InteractTile tile = (InteractTile)scene.Level.levelArray[3, 1];

            // Two frames of Interact leave the tile idle, and the third consecutive frame starts
            // its interaction. The first frame without Interact is expected to end it.
            Frames(6, Right);
            Frames(2, Up);
            Frames(2, Interact);
            Assert.False(tile.Interacting);
            Frames(1, Interact);
            Assert.True(tile.Interacting);
            Assert.True(scene.Cursor.ClickerGraphicAnimator.GetBool("hold"));

            Frames(1);
            Assert.False(tile.Interacting);
        }

        [Fact]
        public void InvertedVerticalAxisMovesTheHandDown()
        {
            // With inversion on, one frame of a positive vertical axis is expected to take the
            // hand below y 0.
            SaveGameManager.Active.InvertCursorYAxis = true;

            Frames(1, Up);

            Assert.True(Hand.y < 0f);
        }

        [Fact]
        public void HandStopsAtTheScreenMargin()
        {
            Frames(30, Right);

            // The stub screen is 1920 wide, so the margin is the world x of pixel 1920 * 0.92 =
            // 1766.4. It is compared to three decimal places after thirty frames of moving right.
            Vector3 edge = scene.Camera.ScreenToWorldPoint(new Vector3(Screen.width * 0.92f, 0f, 0f));
            Assert.Equal(edge.x, Hand.x, 3);
        }

        [Fact]
        public void SetDestinationWalksAReadyPlayerPokesItUnderTheHandAndIgnoresABusyOne()
        {
            Character player = scene.Player;
            // While the level intro flag is on, SetDestination is expected to leave the player in
            // STATE_READY.
            scene.Manager.LevelIntroPlaying = true;
            Frames(3, Right);
            Frames(1, SetDestination);
            Frames(1);
            Assert.Equal(Character.STATE_READY, player.State);

            scene.Manager.LevelIntroPlaying = false;
            Frames(1, SetDestination);
            Assert.NotEqual(Character.STATE_READY, player.State);
            Frames(6);
            Assert.Equal(Character.STATE_READY, player.State);
            Assert.Equal(new Vector3(Hand.x, 2f, -1f), player.transform.position);
            Assert.True(player.animator.GetBool("skipAnims"));

            // After the hand moves up two frames, SetDestination is expected to set the animator's
            // poke flag and leave the player ready rather than walking.
            Frames(2, Up);
            Frames(1, SetDestination);
            Assert.True(player.animator.GetBool("poke"));
            Assert.Equal(Character.STATE_READY, player.State);

            Vector3 start = player.transform.position;
            Frames(1, (Cursor.INPUT_AXIS_NAME_MOVE_FOX, -1f));
            Frames(5);
            Assert.Equal(start + new Vector3(-2f, 1f, 0f), player.transform.position);
        }

        [Theory]
        [InlineData(FlipperManager.GameState.LEVELSELECT, "ButtonCutscene")]
        [InlineData(FlipperManager.GameState.WORLDSELECT, "ButtonRestoreTransactions")]
        [InlineData(FlipperManager.GameState.INLEVEL, "ButtonRestart")]
        public void OpenedMenuTakesTheFocusByGameStateAndStopsTheHand(FlipperManager.GameState state, string focused)
        {
            // The menu's focused button depends on the game state. With the menu open, two frames
            // of Right are expected to leave the hand at zero.
            scene.Manager.State = state;

            Frames(1, (Cursor.INPUT_BUTTON_OPEN_MENU, 1f));
            Frames(2, Right);

            Assert.Equal(focused, UI.SelectedObject.name);
            Assert.Equal(Vector3.zero, Hand);
        }

        [Fact]
        public void SensitivityIsReadBackAfterASave()
        {
            scene.Cursor.SetCursorMovementSensitivity(2f);
            float speed = scene.Cursor.CursorMovementSpeed;
            // One frame runs before Start resets the engine. The rebuilt scene's cursor is then
            // expected to read the sensitivity back from the save and derive the same speed.
            Frames(1);

            GameScene next = Start();

            Assert.Equal(2f, SaveGameManager.Active.CursorSensitivity);
            Assert.Equal(speed, next.Cursor.CursorMovementSpeed);
        }
    }
}
