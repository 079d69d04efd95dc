/*
 * Lets a prop prefab copy itself behind a level tile when the space allows. SpawnProp is called on
 * the prefab with a candidate tile, the level tile grid and a shared grid where true marks a space
 * still free for props. It first rolls a chance that halves with each earlier spawn. It then
 * checks each CheckLocations offset and each CheckTileRequiredLocations offset, instantiates a
 * copy, positions it through PlaceProp, calls PropLoaded, and marks the checked spaces as taken.
 * Subclasses hook in by overriding PlaceProp and PropLoaded.
 */
using UnityEngine;

namespace Briteto
{
    public class BaseProp : BritetoBehaviour
    {
        /// <summary>
        /// Base of the decaying spawn chance, raised to the power of propsSpawned.
        /// </summary>
        public const float CHANCE_REDUCED_PER_SPAWN = 0.5f;
        /// <summary>
        /// Depth around which props are placed; PlaceProp varies it by up to
        /// PROP_CALCULATION_AMPLITUDE either way.
        /// </summary>
        public const float PROP_BASE_Z_POS = 2.5f;
        public const float PROP_CALCULATION_AMPLITUDE = 0.5f;

        public Vector2 ScaleRange = Vector2.one;
        /// <summary>
        /// Grid offsets from the candidate tile that the prop covers; each must be free and hold a
        /// tile props may sit behind.
        /// </summary>
        public Vector2[] CheckLocations;
        /// <summary>
        /// Grid offsets from the candidate tile that must each hold a Solid tile.
        /// </summary>
        public Vector2[] CheckTileRequiredLocations;
        public Vector2 XMovementRange;
        public bool CanFlip = true;
        public bool LowerChanceOnSubsequentSpawns;

        // Required objects
        protected FlipperLevelManager currentLevel;
        protected FlipperLevelManager.LevelTheme theme;

        // Local values
        protected int propsSpawned;

        /// <summary>
        /// Puts the decaying chance back to 1 by clearing the spawn count kept on this object.
        /// </summary>
        public void ResetParameters()
        {
            propsSpawned = 0;
        }

        public bool SpawnProp(BaseTile checkTile, FlipperLevelManager curLevel, FlipperLevelManager.LevelTheme propTheme, ref BaseTile[,] levelArray, ref bool[,] propsPlaceableArray)
        {
            // Check whether we lower the chance of spawning each time
            if (LowerChanceOnSubsequentSpawns)
            {
                // Chance is 0.5^propsSpawned: 1, then 0.5, then 0.25 after two spawns, so the
                // first attempt always passes this roll.
                float spawnChance = Mathf.Pow(CHANCE_REDUCED_PER_SPAWN, propsSpawned);

                if (Random.value > spawnChance)
                {
                    return false;
                }
            }

            // Null offset arrays become empty so the loops below skip them instead of throwing.
            if(CheckLocations == null)
            {
                CheckLocations = new Vector2[0];
            }
            if(CheckTileRequiredLocations == null)
            {
                CheckTileRequiredLocations = new Vector2[0];
            }

            currentLevel = curLevel;
            theme = propTheme;

            Vector2 checkTilePosition = checkTile.TilePosition;
            int propLevelArraySpaceIndex = 0;
            // Collects the grid cells checked below so they can be marked as taken only after
            // every check has passed.
            Vector2[] propLevelArraySpaces = new Vector2[CheckLocations.Length];

            // Check whether we can display the prop at these positions
            for (int i = 0; i < CheckLocations.Length; i++)
            {
                Vector2 level_array_position = checkTilePosition + CheckLocations[i];

                // A null tile here is accepted by CanPropSitBehindTile, but IsSpaceFree still
                // rejects positions outside the grid.
                BaseTile gather_level_tile = FlipperLevelManager.GetLevelTileAtPosition(level_array_position, ref levelArray);

                if (CanPropSitBehindTile(gather_level_tile) == false || IsSpaceFree(level_array_position, ref propsPlaceableArray) == false)
                {
                    // We cannot place this prop because the space is taken or the tile cannot have a prop behind it
                    return false;
                }
                else
                {
                    // Store this as a space we have free for later spawning or updating
                    propLevelArraySpaces[propLevelArraySpaceIndex++] = level_array_position;
                }
            }

            // Check whether there are some required tiles
            for (int i = 0; i < CheckTileRequiredLocations.Length; i++)
            {
                // What level grid position does the tile need to be in
                Vector2 check_tile_position = checkTilePosition + CheckTileRequiredLocations[i];

                // Get the tile from that location
                BaseTile tileAtPosition = FlipperLevelManager.GetLevelTileAtPosition(check_tile_position, ref levelArray);

                // Check whether is a tile of the required type
                if (ValidSpawnTile(tileAtPosition) == false)
                {
                    // The tile type is not the required one so cannot spawn here
                    return false;
                }
            }

            // Spawn the object underneath tile
            GameObject newProp = GameObject.Instantiate(gameObject);

            // The copy is taken from this object, so it carries the same BaseProp subclass and
            // inspector values.
            BaseProp propObjectInstance = newProp.GetComponent<BaseProp>();

            // Increment how many times this prop has spawned
            propsSpawned++;

            // Position
            propObjectInstance.PlaceProp(checkTile, curLevel, theme, ref levelArray);
            // Runs after PlaceProp so overrides can rely on the copy's position, currentLevel and
            // theme.
            propObjectInstance.PropLoaded();

            // Update the parts of the level that the prop occupies
            UpdatePlacedPropsArray(false, propLevelArraySpaces, ref propsPlaceableArray);

            return true;
        }

        /// <summary>
        /// Picks a random flip and scale, offsets the prop from the tile and parents it to the
        /// level's prop holder.
        /// </summary>
        public virtual void PlaceProp(BaseTile tileLocation, FlipperLevelManager curLevel, FlipperLevelManager.LevelTheme propTheme, ref BaseTile[,] levelArray)
        {
            // Flip if we are allowed
            int reverse = CanFlip && Random.value > 0.5f ? -1 : 1;
            float scaleSelection = Random.Range(ScaleRange.x, ScaleRange.y);

            currentLevel = curLevel;
            theme = propTheme;

            // Position
            Vector3 newPos = tileLocation.transform.position;
            // The x offset takes the flip's sign, so a mirrored prop shifts the other way.
            newPos.x += Random.Range(XMovementRange.x * reverse, XMovementRange.y * reverse);
            newPos.y += 1;
            // Depth is 2.5 + 0.5·sin(5x + y), between 2.0 and 3.0; tile (0,0) gives 2.5, so
            // neighbouring tiles get different depths.
            newPos.z = PROP_BASE_Z_POS + PROP_CALCULATION_AMPLITUDE * Mathf.Sin(tileLocation.TilePosition.x * 5 + tileLocation.TilePosition.y);
            transform.position = newPos;

            // Rotation
            transform.localEulerAngles = new Vector3(0, 180, 0);

            // Parent 
            transform.parent = curLevel.PropHolder.transform;

            // Scale
            Vector3 newScale = transform.localScale * scaleSelection;

            // A negative x scale mirrors the prop when reverse is -1.
            newScale.x *= reverse;

            transform.localScale = newScale;
        }

        public virtual void PropLoaded()
        {

        }

        /// <summary>
        /// Null counts as invalid; otherwise only the tile type decides.
        /// </summary>
        public static bool ValidSpawnTile(BaseTile tile)
        {
            if(tile == null)
            {
                return false;
            }

            return ValidSpawnTile(tile.Type);
        }

        public static bool ValidSpawnTile(BaseTile.TileType tileType)
        {
            // Only Solid tiles can hold up a prop.
            return tileType == BaseTile.TileType.Solid;
        }

        /// <summary>
        /// Returns true only for an in-range cell still marked free.
        /// </summary>
        public static bool IsSpaceFree(Vector2 checkPosition, ref bool[,] propsPlaceableArray)
        {
            // Check whether the position is in the array's range
            if (FlipperLevelManager.IsLevelArrayPositionValid<bool>(checkPosition, ref propsPlaceableArray) == false)
            {
                // If a prop tries to go outside the level array spawning is not allowed
                return false;
            }

            // Coordinates are truncated to ints to index the grid.
            return propsPlaceableArray[(int)checkPosition.x, (int)checkPosition.y];
        }

        /// <summary>
        /// Writes spaceFree into every listed cell without a range check, so the cells must already
        /// have passed IsSpaceFree.
        /// </summary>
        public static void UpdatePlacedPropsArray(bool spaceFree, Vector2[] propLevelArraySpaces, ref bool[,] propsPlaceableArray)
        {
            for (int i = 0; i < propLevelArraySpaces.Length; i++)
            {
                propsPlaceableArray[(int)propLevelArraySpaces[i].x, (int)propLevelArraySpaces[i].y] = spaceFree;
            }
        }

        /// <summary>
        /// Allows an empty cell, a MovementTile, or an InteractTile that is not Death or End_Point;
        /// any other tile blocks the prop.
        /// </summary>
        bool CanPropSitBehindTile(BaseTile tile)
        {
            if(tile == null || tile is MovementTile)
            {
                // The tile is optional or a move tile that can move away
                return true;
            }

            InteractTile interactTile = tile as InteractTile;

            if(interactTile != null && interactTile.Type != BaseTile.TileType.Death && interactTile.Type != BaseTile.TileType.End_Point)
            {
                // Can show props behind any tile that isn't a death or finish tile
                return true;
            }

            // Neither a movement tile or a valid interact tile, stop the prop from being shown here
            return false;
        }

        protected override void OnEnable()
        {
        }

        protected override void OnDisable()
        {
        }
    }
}
