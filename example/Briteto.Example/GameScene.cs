/*
 * The game's scene, built in code from the game's own classes as the engine would load it (engine
 * scenes are not written). An object whose Awake reads its references is built inactive, given
 * them, then activated, as the engine sets serialized fields before Awake.
 *
 * The level is five tiles wide and two high, TILE_SIZE apart from the origin: a solid floor, and
 * above it an empty cell, a movable stone, an empty cell, a flip tile that takes a held interaction,
 * and a solid tile. The player stands in the empty cell at the left. The intro cutscene's clip
 * lasts INTRO_LENGTH seconds and ends in an animation event that calls EndCutscene.
 */
using System;
using System.Reflection;
using Briteto;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Briteto.Example
{
    public class GameScene
    {
        public const float INTRO_LENGTH = 4f;

        public Camera Camera;
        public UI UI;
        public FlipperManager Manager;
        public FlipperLevelManager Level;
        public Character Player;
        public ControllerInputCursor Cursor;
        public FlipperCutscene Intro;
        public Transform[] Effects;

        public static GameScene Build()
        {
            GameScene scene = new GameScene();

            scene.Camera = Make<Camera>("Main Camera", null, c => c.orthographicSize = 6f);
            scene.Camera.transform.position = new Vector3(3f, 2f, -20f);
            Make<EventSystem>("EventSystem", null);
            Make<SaveGameManager>("SaveGameManager", null);

            scene.UI = Make<UI>("UI", null, ui =>
            {
                ui.canvasOverlay = Make<RectTransform>("CanvasOverlay", ui.transform);
                ui.ScreenHUD = Make<ScreenHUD>("ScreenHUD", ui.transform, hud => hud.BtnZoom = Make<Button>("BtnZoom", hud.transform));
                ui.ScreenMenu = Make<ScreenMenu>("ScreenMenu", ui.transform, menu =>
                {
                    menu.ButtonCutscene = Make<Button>("ButtonCutscene", menu.transform);
                    menu.ButtonRestoreTransactions = Make<Button>("ButtonRestoreTransactions", menu.transform);
                    menu.ButtonRestart = Make<Button>("ButtonRestart", menu.transform);
                });
            });

            scene.Level = Make<FlipperLevelManager>("Level", null, level =>
            {
                level.Theme = FlipperLevelManager.LevelTheme.World_01;
                level.PropPrefabs = new BaseProp[] { PropPrefab<WaterfallProp>(true), PropPrefab<CritterProp>(false) };
            });
            for (int x = 0; x < 5; x++)
            {
                Tile<BaseTile>(scene.Level, x, 0, BaseTile.TileType.Solid);
            }
            Tile<MovementTile>(scene.Level, 1, 1, BaseTile.TileType.MovableStone);
            Tile<InteractTile>(scene.Level, 3, 1, BaseTile.TileType.Flip);
            Tile<BaseTile>(scene.Level, 4, 1, BaseTile.TileType.Solid);

            scene.Player = Make<Character>("Player", null, player =>
            {
                player.gameObject.AddComponent<Animator>();
                player.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1f);
            });
            scene.Player.transform.position = new Vector3(0f, 2f, -1f);

            scene.Cursor = Make<ControllerInputCursor>("ControllerInputCursor", null, cursor =>
            {
                cursor.ClickerGraphicAnimator = cursor.gameObject.AddComponent<Animator>();
                cursor.tileHighlight = Make<MeshRenderer>("TileHighlight", null).transform;
                cursor.selectedTileHighlight = Make<MeshRenderer>("SelectedTileHighlight", null).transform;
                cursor.buttonPrompt = Make<RectTransform>("ButtonPrompt", null);
                cursor.selectedTileParticles = Make<ParticleSystem>("SelectedTileParticles", cursor.transform);
                cursor.handRenderer = Make<MeshRenderer>("Hand", cursor.transform, hand => hand.sharedMaterial = new Material { name = "Hand" });
                SetSerialized(cursor, "movementSpeed", 8f);
            });

            GameObject intro = new GameObject("IntroCutscene");
            intro.SetActive(false);
            intro.AddComponent<Animator>().AddEvent("Intro", INTRO_LENGTH, "EndCutscene");
            scene.Intro = intro.AddComponent<FlipperCutscene>();
            SetSerialized(scene.Intro, "cutsceneAnimName", "Intro");

            scene.Manager = Make<FlipperManager>("FlipperManager", null, manager =>
            {
                manager.IntroCutscene = scene.Intro;
                manager.PlayerCharacter = scene.Player;
                manager.CurrentLevel = scene.Level;
                manager.ControllerCursor = scene.Cursor;
            });

            scene.Effects = new Transform[]
            {
                Make<EffectMove>("EffectMove", scene.UI.canvasOverlay, e => e.movePoints = new[] { new Vector3(40f, 0f, 0f), new Vector3(40f, 40f, 0f), new Vector3(0f, 40f, 0f), Vector3.zero }).transform,
                Make<EffectRotation>("EffectRotation", scene.UI.canvasOverlay, e => e.rotationSpeed = -90f).transform,
                Make<RotateXYZ>("RotateXYZ", null).transform
            };

            return scene;
        }

        /// <summary>
        /// A new object holding a T (with a RectTransform when T is one, or sits under one), given
        /// its references by setup before it becomes active.
        /// </summary>
        private static T Make<T>(string name, Transform parent, Action<T> setup = null) where T : Component
        {
            bool rect = typeof(T) == typeof(RectTransform) || parent is RectTransform || typeof(T) == typeof(UI);
            GameObject gameObject = new GameObject(name, rect ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            gameObject.SetActive(false);
            gameObject.transform.SetParent(parent, false);
            T component = typeof(T) == typeof(RectTransform) ? gameObject.GetComponent<T>() : gameObject.AddComponent<T>();
            setup?.Invoke(component);
            gameObject.SetActive(true);
            return component;
        }

        private static void Tile<T>(FlipperLevelManager level, int x, int y, BaseTile.TileType type) where T : BaseTile
        {
            Make<T>(type + " tile", level.transform, tile => tile.Type = type).transform.localPosition = new Vector3(x, y, 0f) * FlipperLevelManager.TILE_SIZE;
        }

        /// <summary>
        /// A prop prefab that sits on a solid tile, in front of the cell above it.
        /// </summary>
        private static T PropPrefab<T>(bool lowerChanceOnSubsequentSpawns) where T : BaseProp
        {
            return Make<T>(typeof(T).Name + " prefab", null, prop =>
            {
                prop.CheckLocations = new[] { new Vector2(0f, 1f) };
                prop.CheckTileRequiredLocations = new[] { Vector2.zero };
                prop.XMovementRange = new Vector2(-0.25f, 0.25f);
                prop.LowerChanceOnSubsequentSpawns = lowerChanceOnSubsequentSpawns;
            });
        }

        /// <summary>
        /// Sets a private serialized field, as the engine does when it loads the scene.
        /// </summary>
        private static void SetSerialized(Object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
