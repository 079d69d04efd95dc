/*
 * Builds a small level of tiles under a FlipperLevelManager and checks prop spawning, waterfall
 * meshes and sound, critter animation, grid lookups and tile sliding against it. The constructor
 * lays out the tiles and Prefab makes minimal prop prefabs. Most tests run a few frames before
 * reading the level's grid or the props under PropHolder, which Spawned collects.
 */
using System.Linq;
using UnityEngine;
using TileType = Briteto.BaseTile.TileType;

namespace Briteto.Tests
{
    public class PropTests : EngineTest
    {
        private readonly FlipperLevelManager level;

        /// <summary>
        /// Solid floor at y 0; above it an empty cell, a movement tile and a solid tile.
        /// </summary>
        public PropTests()
        {
            level = new GameObject("level").AddComponent<FlipperLevelManager>();
            level.Theme = FlipperLevelManager.LevelTheme.World_01;
            for (int x = 0; x < 3; x++)
            {
                Tile<BaseTile>(x, 0, TileType.Solid);
            }
            Tile<MovementTile>(1, 1, TileType.MovableStone);
            Tile<BaseTile>(2, 1, TileType.Solid);
        }

        private T Tile<T>(int x, int y, TileType type) where T : BaseTile
        {
            T tile = new GameObject("tile").AddComponent<T>();
            tile.Type = type;
            tile.transform.SetParent(level.transform);
            // Tiles are parented to the level and placed at their grid coordinates times
            // TILE_SIZE.
            tile.transform.position = new Vector3(x, y, 0f) * FlipperLevelManager.TILE_SIZE;
            return tile;
        }

        private static T Prefab<T>() where T : BaseProp
        {
            T prefab = new GameObject(typeof(T).Name).AddComponent<T>();
            prefab.CanFlip = false;
            // Each prefab checks the cell one above for free space and needs a tile at its own
            // cell.
            prefab.CheckLocations = new[] { new Vector2(0f, 1f) };
            prefab.CheckTileRequiredLocations = new[] { Vector2.zero };
            return prefab;
        }

        private T[] Spawned<T>() where T : BaseProp
        {
            return level.PropHolder.GetComponentsInChildren<T>();
        }

        [Fact]
        public void CrittersSpawnOnlyOnSolidTilesWithRoomAboveAndTheirBeesFlutterAndWobble()
        {
            level.PropPrefabs = new BaseProp[] { Prefab<CritterProp>(), Prefab<WaterfallProp>() };

            Frames(2);

            CritterProp[] critters = Spawned<CritterProp>();
            // The second critter's z carries an extra 0.5 * sin(5) beyond 2.5, so the expected
            // position includes that exact term.
            Assert.Equal(new[] { new Vector3(0f, 1f, 2.5f), new Vector3(2f, 1f, 2.5f + 0.5f * Mathf.Sin(5f)) }, critters.Select(c => c.transform.position));
            // The critters took the free spaces first.
            Assert.Empty(Spawned<WaterfallProp>());

            Animator bee = critters.SelectMany(c => c.GetComponentsInChildren<Animator>()).First();
            float startTime = bee.GetCurrentAnimatorStateInfo(0).normalizedTime;
            Vector3 startPosition = bee.transform.localPosition;
            Frames(3);
            Assert.True(bee.GetCurrentAnimatorStateInfo(0).IsName("flutter"));
            // Three frames of 0.125 s advance the flutter state's normalised time by 0.375.
            Assert.Equal(startTime + 3 * FrameTime, bee.GetCurrentAnimatorStateInfo(0).normalizedTime, 4);
            Assert.NotEqual(startPosition, bee.transform.localPosition);
        }

        [Fact]
        public void WaterfallsBuildTheirThemesMeshesAndLoopTheirSoundUntilDestroyed()
        {
            level.PropPrefabs = new BaseProp[] { Prefab<WaterfallProp>() };

            Frames(3);

            WaterfallProp waterfall = Spawned<WaterfallProp>().First();
            Assert.Equal(2, Spawned<WaterfallProp>().Length);
            Assert.Equal(new[] { "World_01_Waterfall02", "World_01_Waterfall01" }, waterfall.WaterfallObjects.Select(w => w.GetComponent<MeshRenderer>().sharedMaterial.name));
            // Rise (8 + mid-point y 1) x 3 = 27 units, a vertex pair every 2 units.
            Vector3[] vertices = waterfall.WaterfallObjects[0].GetComponent<MeshFilter>().mesh.vertices;
            // 30 vertices are 15 pairs, and the last sits 0.5 to the side at the full 27-unit
            // height.
            Assert.Equal(30, vertices.Length);
            Assert.Equal(waterfall.transform.position + new Vector3(0.5f, 27f, 0f), vertices[29]);
            AudioSource sound = Object.FindObjectsOfType<AudioSource>().Single(s => s.transform.position == waterfall.transform.position);
            Assert.True(sound.isPlaying && sound.loop);

            // Destroying one waterfall also removes its looping source, leaving the other
            // waterfall's as the only AudioSource; the destroyed source then tests false.
            Object.Destroy(waterfall.gameObject);
            Frames(1);
            Assert.Single(Object.FindObjectsOfType<AudioSource>());
            Assert.False(sound);
        }

        [Fact]
        public void LoweredChanceHalvesWithEachSpawnAndEveryPrefabStartsAgainOnReset()
        {
            BaseProp prop = Prefab<BaseProp>();
            // With no check locations and one free cell, each attempt rests only on the chance
            // roll, which the base class's fixed seed makes repeatable.
            prop.CheckLocations = new Vector2[0];
            prop.LowerChanceOnSubsequentSpawns = true;
            BaseTile[,] grid = { { level.GetComponentsInChildren<BaseTile>()[0] } };
            bool[,] free = { { true } };
            // No frame runs here, so the holder is assigned directly before calling SpawnProp.
            level.PropHolder = new GameObject("holder");

            int spawned = Enumerable.Range(0, 40).Count(i => prop.SpawnProp(grid[0, 0], level, level.Theme, ref grid, ref free));
            prop.ResetParameters();

            // Halving after every success keeps 40 attempts to a handful; after the reset the next
            // attempt spawns.
            Assert.InRange(spawned, 2, 8);
            Assert.True(prop.SpawnProp(grid[0, 0], level, level.Theme, ref grid, ref free));
        }

        [Fact]
        public void PositionsOutsideTheGridHoldNoTileAndNoFreeSpace()
        {
            Frames(1);
            bool[,] free = new bool[3, 2];
            free[0, 1] = true;

            // Columns -1 and 3 lie outside the three-column grid, so no tile comes back.
            Assert.Null(FlipperLevelManager.GetLevelTileAtPosition(new Vector2(-1f, 0f), ref level.levelArray));
            Assert.Null(FlipperLevelManager.GetLevelTileAtPosition(new Vector2(3f, 0f), ref level.levelArray));
            Assert.Null(level.WorldPositionToLevelTile(new Vector3(0f, 2f, -10f)));
            Assert.Equal(TileType.MovableStone, level.WorldPositionToLevelTile(new Vector3(2.9f, 1.1f, -10f)).Type);
            // The free-space array is 3 by 2, so y 2 is off the array and reads as not free.
            Assert.True(BaseProp.IsSpaceFree(new Vector2(0f, 1f), ref free));
            Assert.False(BaseProp.IsSpaceFree(new Vector2(0f, 2f), ref free));
        }

        [Fact]
        public void MovementTileStopsAtAWallAndSlidesIntoAnEmptyCell()
        {
            Frames(1);
            MovementTile tile = (MovementTile)level.levelArray[1, 1];

            // The step right meets the solid tile at (2, 1) and the step up does not move it
            // either, so it stays at (1, 1).
            tile.MoveTile(new Vector3(1f, 0f, 0f));
            tile.MoveTile(new Vector3(0f, 1f, 0f));
            Frames(1);
            Assert.Equal(new Vector2(1f, 1f), tile.TilePosition);

            Vector3 start = tile.transform.position;
            tile.MoveTile(new Vector3(-1f, 0f, 0f));
            // A second step during the slide is ignored.
            tile.MoveTile(new Vector3(-1f, 0f, 0f));
            // After the slide the tile owns cell (0, 1), its old cell is cleared, and its
            // transform has moved one cell, 2 world units, so the second step added nothing.
            Frames(3);
            Assert.Equal(new Vector2(0f, 1f), tile.TilePosition);
            Assert.Same(tile, level.levelArray[0, 1]);
            Assert.Null(level.levelArray[1, 1]);
            Assert.Equal(start + new Vector3(-2f, 0f, 0f), tile.transform.position);
        }
    }
}
