/*
 * The start. It plays the engine's part: it builds the game's scene, then runs one frame of
 * FRAME_TIME seconds for each line read from standard input, holding the input that the line names
 * in that frame, and at the end prints the state of the game. A line lists what is held, separated
 * by commas: an axis or button by the name the game's code reads, with "=value" for an axis (a
 * button alone counts as 1), and Mouse0 for a press on the screen. An empty line is a frame with
 * nothing held; a line beginning with # is a comment and no frame.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Briteto.Example
{
    public static class Program
    {
        public const float FRAME_TIME = 0.125f;

        public static void Main()
        {
            GameScene scene = GameScene.Build();
            int frames = 0;
            string line;

            while ((line = Console.ReadLine()) != null)
            {
                if (line.StartsWith("#"))
                {
                    continue;
                }

                foreach (string held in line.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                {
                    string[] nameAndValue = held.Split('=');
                    Input.Set(nameAndValue[0].Trim(), nameAndValue.Length > 1 ? float.Parse(nameAndValue[1], CultureInfo.InvariantCulture) : 1f);
                }

                Engine.RunFrame(FRAME_TIME);
                frames++;
            }

            PrintState(scene, frames);
        }

        private static void PrintState(GameScene scene, int frames)
        {
            ControllerInputCursor cursor = scene.Cursor;
            Vector3 hand = cursor.transform.position;
            BaseTile tileUnderHand = scene.Level.WorldPositionToLevelTile(hand);
            string savePath = Path.Combine(Application.persistentDataPath, "SaveData0.save");

            Console.WriteLine("Frames played: " + frames + " (" + Time.time + " s)");
            Console.WriteLine("Intro cutscene: " + (scene.Intro ? (scene.Intro.gameObject.activeSelf ? "playing" : "not played (already seen)") : "ended"));
            Console.WriteLine("Cursor: " + (cursor.Active ? "active" : "inactive") + ", hand at " + hand + ", over " + (tileUnderHand ? tileUnderHand.Type + " tile " + tileUnderHand.TilePosition : "no tile")
                              + (cursor.selectedTileHighlight.GetComponent<Renderer>().enabled ? ", holding a tile" : ", holding no tile"));
            Console.WriteLine("Tiles:");
            foreach (BaseTile tile in scene.Level.levelArray)
            {
                if (tile != null)
                {
                    Console.WriteLine("  " + tile.Type + " (" + tile.GetType().Name + ") in cell " + tile.TilePosition + " at " + tile.transform.position
                                      + (tile is InteractTile interactTile && interactTile.Interacting ? ", interacting" : ""));
                }
            }
            Console.WriteLine("Player: at " + scene.Player.transform.position + ", " + (scene.Player.State == Character.STATE_READY ? "ready" : "walking")
                              + (scene.Player.animator.GetBool("poke") ? ", poked" : ""));
            Console.WriteLine("Props spawned:");
            foreach (BaseProp prop in scene.Level.PropHolder.GetComponentsInChildren<BaseProp>())
            {
                string detail = prop is CritterProp critter ? (critter.GetComponentsInChildren<Animator>().Length > 0 ? "a bee playing flutter" : "no bee this time")
                              : "meshes " + string.Join(" and ", ((WaterfallProp)prop).WaterfallObjects.Select(w => w.name + " (" + w.GetComponent<Renderer>().sharedMaterial.name + ")"));
                Console.WriteLine("  " + prop.GetType().Name + " at " + prop.transform.position + ", " + detail);
            }
            Console.WriteLine("Waterfall sounds playing: " + UnityEngine.Object.FindObjectsOfType<AudioSource>().Count(s => s.isPlaying && s.loop));
            Console.WriteLine("Camera: at " + scene.Camera.transform.position);
            Console.WriteLine("Menu: " + (scene.UI.ScreenMenu.IsMenuVisible ? "visible" : "hidden") + ", UI focus: " + (UI.SelectedObject ? UI.SelectedObject.name : "none"));
            foreach (Transform effect in scene.Effects)
            {
                Console.WriteLine("Effect " + effect.name + ": position " + effect.localPosition + ", rotation " + effect.localEulerAngles);
            }
            Console.WriteLine("Save file: " + savePath + (File.Exists(savePath) ? " (written)" : " (missing)"));
        }
    }
}
