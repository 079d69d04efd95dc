/*
 * Keeps player profiles in a static array and stores each as "SaveData" plus its index plus
 * ".save" under the persistent data path. Initialise allocates the array and loads each file that
 * deserializes, leaving no profile active until SetActiveProfile picks one. SetActiveProfile
 * creates a default profile if the slot is empty. Profile setters and methods raise IsDirty, and
 * LateUpdate writes the active profile at most once per frame, so many changes in one frame
 * produce one save. A profile keeps a list of WorldSaveData indexed by theme, each holding
 * LevelSaveData indexed by level number minus one, plus CollectablesSaveData for outfit items.
 * Writes grow these lists with padding, while reads of missing entries return null, false or zero.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Briteto
{
    public class SaveGameManager : BritetoBehaviour
    {
        /// <summary>
        /// Only index 0 is a valid profile slot.
        /// </summary>
        public const int MaxProfiles = 1;

        /// <summary>
        /// -1 means no profile is active, and Active then returns null.
        /// </summary>
        public static int ActiveProfileIndex { get; private set; }
        public static Profile[] Profiles { get; set; }
        /// <summary>
        /// Needs Initialise to have run; indexing a null Profiles array throws.
        /// </summary>
        public static Profile Active { get { if (Profiles == null) { Debug.Log("You probably changed code while in play mode?"); } return ActiveProfileIndex >= 0 ? Profiles[ActiveProfileIndex] : null; } }

        /// <summary>
        /// The array must exist before LoadAll writes into it; the index is then cleared, so
        /// loading alone activates nothing.
        /// </summary>
        public static void Initialise()
        {
            Profiles = new Profile[MaxProfiles];

            LoadAll();

            ActiveProfileIndex = -1;
        }

        /// <summary>
        /// An out-of-range index deactivates the current profile instead of throwing.
        /// </summary>
        public static void SetActiveProfile(int profileIndex)
        {
            if (profileIndex >= 0 && profileIndex < MaxProfiles)
            {
                ActiveProfileIndex = profileIndex;

                // A loaded profile is kept; a fresh one is created only when the slot is empty.
                if (Active == null)
                {
                    Create();
                }
            }
            else
            {
                ActiveProfileIndex = -1;
            }
        }

        /// <summary>
        /// The flag is cleared before saving, so a change made during the save is picked up on a
        /// later frame.
        /// </summary>
        void LateUpdate()
        {
            Profile profile = Active;

            if (profile != null && profile.IsDirty)
            {
                profile.IsDirty = false;

                Save(true);
            }
        }

        /// <summary>
        /// Writes to the file for ActiveProfileIndex, so a profile must be active; File.Create
        /// replaces any existing file.
        /// </summary>
        public static void Save(bool useEncryption = false)
        {
            string savePath = Application.persistentDataPath + "/SaveData" + ActiveProfileIndex + ".save";

            FileStream file = File.Create(savePath);

            FlipperSerializer.SerializeToFileWithPolyMorphism(Active, file, useEncryption);

            file.Close();
        }

        /// <summary>
        /// Fills the active slot with defaults. The Profile constructor and the Music, SFX and coin
        /// setters raise IsDirty, so the next LateUpdate saves the new profile.
        /// </summary>
        private static void Create()
        {
            Profile newProfile = new Profile();

            Profiles[ActiveProfileIndex] = newProfile;

            newProfile.Music = true;
            newProfile.SFX = true;

            // Start new coin amount at 0
            newProfile.CurrentCoinAmount = 0;
            newProfile.Collectables = new CollectablesSaveData();
        }

        /// <summary>
        /// Deletes the file and empties the slot, so Active is null and nothing is saved until a
        /// profile is created again.
        /// </summary>
        public static void DeleteCurrent()
        {
            Delete(ActiveProfileIndex);
        }

        /// <summary>
        /// Indices outside 0 to MaxProfiles - 1 are ignored.
        /// </summary>
        static void Delete(int profileIndex)
        {
            if (profileIndex >= 0 && profileIndex < MaxProfiles)
            {
                var path = Application.persistentDataPath + "/SaveData" + profileIndex + ".save";
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                Profiles[profileIndex] = null;
            }
        }

        /// <summary>
        /// A missing or unreadable file leaves its slot null. SetActiveProfile then creates a fresh
        /// profile there, whose first save replaces the unreadable file.
        /// </summary>
        static void LoadAll()
        {
            for (int i = 0; i < MaxProfiles; i++)
            {
                string loadPath = Application.persistentDataPath + "/SaveData" + i + ".save";

                if (File.Exists(loadPath))
                {
                    FileStream file = File.Open(loadPath, FileMode.Open);

                    Profile deserializeProfile;

                    try
                    {
                        deserializeProfile = FlipperSerializer.DeserializePolymorphism<Profile>(FlipperSerializer.GetByteArrayFromFileStream(file), true);
                    }
                    catch (Exception e)
                    {
                        TDebug.Log(e.ToString());
                        deserializeProfile = null;
                    }

                    file.Close();

                    if (deserializeProfile != null)
                    {
                        // Cleared because the constructor, and property setters run during
                        // deserialization, raise IsDirty; otherwise loading would trigger an
                        // immediate save.
                        deserializeProfile.IsDirty = false;
                        Profiles[i] = deserializeProfile;
                    }
                }
            }
        }

        /// <summary>
        /// Needs an active profile index, because Create writes into Profiles at that index.
        /// </summary>
        public static void ResetCurrentProfile()
        {
            DeleteCurrent();
            Create();
        }

        protected override void OnEnable()
        {
        }

        protected override void OnDisable()
        {
        }
    }

    /// <summary>
    /// Save data for one player. Json.NET stores the public properties, whose setters also raise
    /// IsDirty, rather than the private fields behind them.
    /// </summary>
    [Serializable]
    public class Profile
    {
        // Variables
        [NonSerialized] public bool IsDirty;

        int currentCoinAmount;

        bool music;
        bool sfx;

        bool gameIntroPlayed;

        bool partyRoomButtonPressed;

        bool hasRatedApp;
        bool invertCameraYAxis;
        bool invertCursorYAxis;

        int numberOfLevelsPlayedSinceRateUs;

        /// <summary>
        /// Sensitivities start at 1 for profiles created in code.
        /// </summary>
        float cameraPanSensitivity = 1f;
        float cursorSensitivity = 1f;

        // Current profile level info
        public int CurrentCoinAmount { get { return currentCoinAmount; } set { currentCoinAmount = value; IsDirty = true; } }
        /// <summary>
        /// Replacing this object does not raise IsDirty.
        /// </summary>
        public CollectablesSaveData Collectables { get; set; }

        /// <summary>
        /// Set only through the constructor, which Json.NET calls with the loaded list, or grown by
        /// SetTutorialComplete.
        /// </summary>
        public List<Tutorial.eTutorial> CompleteTutorials { get; private set; }
        public List<WorldSaveData> WorldSaveData { get; private set; }

        #region BundledData
        public bool Music { get { return music; } set { music = value; IsDirty = true; } }
        public bool SFX { get { return sfx; } set { sfx = value; IsDirty = true; } }
        public bool GameIntroCutscenePlayed { get { return gameIntroPlayed; } set { gameIntroPlayed = value; IsDirty = true; } }
        public bool PartyRoomButtonPressed { get { return partyRoomButtonPressed; } set { partyRoomButtonPressed = value; IsDirty = true; } }
        public bool HasRatedApp { get { return hasRatedApp; } set { hasRatedApp = value; IsDirty = true; } }
        public bool InvertPanCameraYAxis { get { return invertCameraYAxis; } set { invertCameraYAxis = value; IsDirty = true; } }
        public bool InvertCursorYAxis { get { return invertCursorYAxis; } set { invertCursorYAxis = value; IsDirty = true; } }
        public float CameraPanSensitivity { get { return cameraPanSensitivity; } set { cameraPanSensitivity = value; IsDirty = true; } }
        public float CursorSensitivity { get { return cursorSensitivity; } set { cursorSensitivity = value; IsDirty = true; } }
        public int NumberOfLevelsPlayedSinceRateUs { get { return numberOfLevelsPlayedSinceRateUs; } set { numberOfLevelsPlayedSinceRateUs = value; IsDirty = true; } }
        #endregion BundledData

        #region Methods
        /// <summary>
        /// Every construction, including each load, unlocks World_00 and so guarantees at least one
        /// WorldSaveData entry.
        /// </summary>
        [JsonConstructor]
        public Profile(List<Tutorial.eTutorial> completeTutorials = null, List<WorldSaveData> worldSaveData = null)
        {
            CompleteTutorials = completeTutorials;
            WorldSaveData = worldSaveData;
            SetWorldUnlocked(FlipperLevelManager.LevelTheme.World_00, true);
        }

        /// <summary>
        /// Returns null when the world has no entry; the level number is 1-based in
        /// WorldSaveData.GetLevelData.
        /// </summary>
        public LevelSaveData GetLevelData(FlipperLevelManager.LevelTheme worldTheme, int levelNumber)
        {
            int themeIndex = (int)worldTheme;

            if (WorldSaveData != null && WorldSaveData.Count > themeIndex)
            {
                return WorldSaveData[themeIndex].GetLevelData(levelNumber);
            }

            return null;
        }

        /// <summary>
        /// Missing worlds are padded first, e.g. saving theme index 2 into a one-entry list adds
        /// entries 1 and 2.
        /// </summary>
        public void SaveLevelData(FlipperLevelManager.LevelTheme worldTheme, int levelNumber, LevelSaveData saveData, bool partyItemUnlocked = false)
        {
            IsDirty = true;

            int themeIndex = (int)worldTheme;

            InitialiseWorldSaveData(themeIndex);

            WorldSaveData[themeIndex].SaveLevel(levelNumber, saveData, partyItemUnlocked);
        }

        /// <summary>
        /// Adds the tutorial once; IsDirty is raised only when it is actually added.
        /// </summary>
        public void SetTutorialComplete(Tutorial.eTutorial completeTutorial)
        {
            if (CompleteTutorials == null)
            {
                CompleteTutorials = new List<Tutorial.eTutorial>();
            }

            bool storeCompleteTutorial = true;

            // The increment step sets the flag to false at a match and the condition then stops
            // the scan. For example, [A, B] with target B ends with the flag false, so nothing is
            // added.
            for (int i = 0; i < CompleteTutorials.Count && storeCompleteTutorial; storeCompleteTutorial = !(CompleteTutorials[i] == completeTutorial), i++);

            if (storeCompleteTutorial)
            {
                CompleteTutorials.Add(completeTutorial);

                IsDirty = true;
            }
        }

        public bool IsTutorialComplete(Tutorial.eTutorial tutorial)
        {
            return CompleteTutorials != null && CompleteTutorials.Contains(tutorial);
        }

        public void SetWorldUnlocked(FlipperLevelManager.LevelTheme worldTheme, bool worldUnlocked)
        {
            IsDirty = true;

            int themeIndex = (int)worldTheme;

            InitialiseWorldSaveData(themeIndex);

            WorldSaveData[themeIndex].worldUnlocked = worldUnlocked;
        }

        /// <summary>
        /// Covers theme indices 0 to 3, padding the list as needed.
        /// </summary>
        public void SetAllWorldsUnlocked(bool worldUnlocked)
        {
            int theme_count = 4;

            for (int i = 0; i < theme_count; i++)
            {
                InitialiseWorldSaveData(i);

                WorldSaveData[i].worldUnlocked = worldUnlocked;
            }

            // Update the save flag only once as we are modifying all levels
            IsDirty = true;
        }

        public bool GetWorldIntroPlayed(FlipperLevelManager.LevelTheme worldTheme)
        {
            int themeIndex = (int)worldTheme;

            return WorldSaveData != null && WorldSaveData.Count > themeIndex && WorldSaveData[themeIndex].worldIntroPlayed;
        }

        /// <summary>
        /// Pads the world list before setting the intro flag.
        /// </summary>
        public void SetWorldIntroPlayed(FlipperLevelManager.LevelTheme worldTheme, bool played)
        {
            IsDirty = true;

            int themeIndex = (int)worldTheme;

            InitialiseWorldSaveData(themeIndex);

            WorldSaveData[themeIndex].worldIntroPlayed = played;
        }

        /// <summary>
        /// "Purchased" here is the world's worldUnlocked flag.
        /// </summary>
        public bool IsWorldPurchased(FlipperLevelManager.LevelTheme worldTheme)
        {
            int themeIndex = (int)worldTheme;

            return WorldSaveData != null && themeIndex < WorldSaveData.Count && WorldSaveData[themeIndex].worldUnlocked;
        }

        /// <summary>
        /// Counts only saved levels; null padding entries are skipped.
        /// </summary>
        public int GetNumLevelsAvailable(FlipperLevelManager.LevelTheme worldTheme)
        {
            int themeIndex = (int)worldTheme;

            return WorldSaveData != null && themeIndex < WorldSaveData.Count ? WorldSaveData[themeIndex].GetLevelSaveDataCount(true) : 0;
        }

        public bool IsLevelComplete(FlipperLevelManager.LevelTheme worldTheme, int levelIndex)
        {
            bool levelComplete = false;

            LevelSaveData saveData = GetLevelData(worldTheme, levelIndex);

            if (saveData != null)
            {
                levelComplete = saveData.LevelFinished;
            }

            return levelComplete;
        }

        /// <summary>
        /// Any one of three conditions removes the need for an ad: the level is below the
        /// threshold, it has save data, or its world is unlocked. Only when all three fail does it
        /// return true.
        /// </summary>
        public bool DoesLevelRequireAdvertisementUnlock(FlipperLevelManager.LevelTheme worldTheme, int levelIndex)
        {
            bool doesLevelRequireAdvertisementUnlock = true;

            // If we are below our advertising threshold we can play all the levels automatically
            bool tutorialRequirementMet = ScreenLevelSelect.IsLevelIndexBelowThresholdForAds(worldTheme, levelIndex);
            // The level has been found in the save data, this means its either been beaten (not eligible, but technically is available) or it's visible in 
            bool levelPlayedBefore = GetLevelData(worldTheme, levelIndex) != null;
            // We don't need to check for the level's availability as an advertisement unlock is required so the world has to be purchased and not visible on the map
            bool worldUnlocked = IsWorldPurchased(worldTheme);

            // The unlock state is covered by one or more of the below conditions, so the level does not require an advertisement
            if (tutorialRequirementMet || levelPlayedBefore || worldUnlocked)
            {
                doesLevelRequireAdvertisementUnlock = false;
            }

            return doesLevelRequireAdvertisementUnlock;
        }

        /// <summary>
        /// For a saved world this returns the stored array itself, so writes to it change the save;
        /// otherwise it returns a new all-false array of 12.
        /// </summary>
        public bool[] GetPartyItemsUnlocked(FlipperLevelManager.LevelTheme worldTheme)
        {
            int themeIndex = (int)worldTheme;

            if (WorldSaveData != null && WorldSaveData.Count > themeIndex)
            {
                return WorldSaveData[themeIndex].GetPartyItemsUnlocked();
            }

            return new bool[Briteto.WorldSaveData.PARTY_ITEM_COUNT];
        }

        /// <summary>
        /// Each new entry receives its own list index, so its WorldTheme matches its position.
        /// </summary>
        void InitialiseWorldSaveData(int index)
        {
            if (WorldSaveData == null)
            {
                WorldSaveData = new List<WorldSaveData>();
            }

            while (index >= WorldSaveData.Count)
            {
                WorldSaveData.Add(new WorldSaveData(WorldSaveData.Count));
            }
        }
        #endregion Methods
    }

    /// <summary>
    /// Outfit state: which item sets are unlocked and which items are worn.
    /// </summary>
    [Serializable]
    public class CollectablesSaveData
    {
        // Variables
        public Dictionary<string, bool> itemUnlocks;

        /// <summary>
        /// New profiles start wearing the default outfit in five slots; the dictionary starts
        /// empty, so every set reads as locked unless a default says otherwise.
        /// </summary>
        [JsonConstructor]
        public CollectablesSaveData()
        {
            // Setting the default outfit (Needed here as all the collectables menu items will be default locked)
            EquippedItems = new string[] { string.Empty, "Shoes01", "Scarf01", "AlphaFox", string.Empty };

            // Initialise outfit unlock dictionaries
            itemUnlocks = new Dictionary<string, bool>();
        }

        #region BundledData
        // Current profile outfit info
        public string[] EquippedItems { get; set; }
        #endregion BundledData

        #region Methods
        /// <summary>
        /// A missing set is inserted with defaultValue, so reading changes the dictionary without
        /// raising IsDirty.
        /// </summary>
        public bool IsItemSetUnlocked(string setName, bool defaultValue = false)
        {
            bool setUnlocked = defaultValue;

            if (itemUnlocks.TryGetValue(setName, out setUnlocked) == false)
            {
                itemUnlocks.Add(setName, defaultValue);
                // TryGetValue sets the out value to false on a miss, so the default is restored
                // here.
                setUnlocked = defaultValue;
            }

            return setUnlocked;
        }

        /// <summary>
        /// Adds or overwrites the set's state and flags the active profile for saving.
        /// </summary>
        public void SetItemSetLockState(string setName, bool unlockState)
        {
            if (!itemUnlocks.ContainsKey(setName))
            {
                itemUnlocks.Add(setName, unlockState);
            }
            else
            {
                itemUnlocks[setName] = unlockState;
            }
            
            // The active profile is the only one marked dirty here.
            if (SaveGameManager.Active != null)
            {
                SaveGameManager.Active.IsDirty = true;
            }
        }
        #endregion Methods
    }

    [Serializable]
    public class WorldSaveData
    {
        // Variables
        public const int PARTY_ITEM_COUNT = 12;

        // Fake world access via pressing all buttons
        public bool[] PartyItemsUnlocked = new bool[PARTY_ITEM_COUNT];
        // Allow to see this world via level select
        public bool worldUnlocked;
        // Play the intro only once per world
        public bool worldIntroPlayed;

        #region BundledData
        /// <summary>
        /// Theme taken from the index passed to the constructor.
        /// </summary>
        public FlipperLevelManager.LevelTheme WorldTheme { get; private set; }
        public List<LevelSaveData> LevelSaveData { get; private set; }
        #endregion BundledData

        #region Methods
        [JsonConstructor]
        public WorldSaveData(int worldTheme, List<LevelSaveData> levelSaveData = null)
        {
            WorldTheme = (FlipperLevelManager.LevelTheme)worldTheme;
            LevelSaveData = levelSaveData;
        }

        /// <summary>
        /// Expects a 1-based level number; levels beyond the list return null.
        /// </summary>
        public LevelSaveData GetLevelData(int levelNumber)
        {
            // -1 as array ie theme 0, level 1 = index 0
            levelNumber -= 1;

            return LevelSaveData != null && levelNumber < LevelSaveData.Count ? LevelSaveData[levelNumber] : null;
        }

        /// <summary>
        /// The party item slot is computed from the 1-based number before it is turned into a list
        /// index.
        /// </summary>
        public void SaveLevel(int levelNumber, LevelSaveData saveData, bool partyItemUnlocked)
        {
            if (partyItemUnlocked)
            {
                PartyItemsUnlocked[GetPartyItemIndex(levelNumber)] = true;
            }

            // -1 as array ie theme 0, level 1 = index 0
            levelNumber -= 1;

            InitialiseLevelSaveData(levelNumber);

            LevelSaveData[levelNumber].UpdateLevelSaveData(saveData);
        }

        /// <summary>
        /// Pads with nulls up to the index and fills only that slot with a blank record. The blank
        /// record holds the zero-based index, 999 flips and no badges, so the first merge takes the
        /// new values.
        /// </summary>
        void InitialiseLevelSaveData(int index)
        {
            if (LevelSaveData == null)
            {
                LevelSaveData = new List<LevelSaveData>();
            }

            while (index >= LevelSaveData.Count)
            {
                LevelSaveData.Add(null);
            }

            if (LevelSaveData[index] == null)
            {
                LevelSaveData[index] = new LevelSaveData(index, false, false, false, 999, 0, 0);
            }
        }

        /// <summary>
        /// Up to three badges per level: all coins, flip par and finished.
        /// </summary>
        public int GetNumberOfBadgesAcquired()
        {
            int badgeCount = 0;

            if (LevelSaveData != null)
            {
                foreach (LevelSaveData saveData in LevelSaveData)
                {
                    if (saveData != null)
                    {
                        if (saveData.AllCoinsCollected)
                        {
                            badgeCount++;
                        }

                        if (saveData.FlipParBeaten)
                        {
                            badgeCount++;
                        }

                        if (saveData.LevelFinished)
                        {
                            badgeCount++;
                        }
                    }
                }
            }

            return badgeCount;
        }

        /// <summary>
        /// With onlyAvailable, null padding entries are not counted.
        /// </summary>
        public int GetLevelSaveDataCount(bool onlyAvailable)
        {
            // Initial count is all data even null ones
            int count = LevelSaveData != null ? LevelSaveData.Count : 0;

            if (onlyAvailable)
            {
                int actualCount = 0;

                // Only consider levels which are valid
                for (int i = 0; i < count; i++)
                {
                    if (LevelSaveData[i] != null)
                    {
                        actualCount++;
                    }
                }

                count = actualCount;
            }

            return count;
        }

        public bool[] GetPartyItemsUnlocked()
        {
            return PartyItemsUnlocked;
        }

        /// <summary>
        /// Level number divided by the interval, truncated, minus 1, and clamped at 0: levels 1 to
        /// 9 give 0, levels 10 to 14 give 1, and level 60 gives 11.
        /// </summary>
        public static int GetPartyItemIndex(int levelNumber, float partyItemInterval = 5)
        {
            int index = (int)(levelNumber/ partyItemInterval) - 1;

            if (index < 0)
            {
                index = 0;
            }

            return index;
        }
        #endregion Methods
    }

    /// <summary>
    /// Best results for one level. Constructor parameter names match the property names, so
    /// Json.NET can restore the private-set values.
    /// </summary>
    [Serializable]
    public class LevelSaveData
    {
        #region BundledData
        public int LevelNumber { get; private set; }
        public int TimesFinished { get; private set; }

        // Badge info
        public bool LevelFinished { get; private set; }
        public bool FlipParBeaten { get; private set; }
        public bool AllCoinsCollected { get; private set; }

        public int FlipAmount { get; set; }
        public int CoinsCollected { get; set; }
        #endregion BundledData

        #region Methods
        [JsonConstructor]
        public LevelSaveData(int levelNumber, bool levelFinished = false, bool flipParBeaten = false, bool allCoinsCollected = false, int flipAmount = 999, int coinsCollected = 0, int timesFinished = 0)
        {
            LevelNumber = levelNumber;
            LevelFinished = levelFinished;
            FlipParBeaten = flipParBeaten;
            AllCoinsCollected = allCoinsCollected;
            FlipAmount = flipAmount;
            CoinsCollected = coinsCollected;
            TimesFinished = timesFinished;
        }

        /// <summary>
        /// Merges a new run into the record: badges stay true once earned, FlipAmount keeps the
        /// lowest and CoinsCollected the highest. For example, stored 12 flips and 3 coins merged
        /// with 15 flips and 5 coins gives 12 and 5. Each merge counts as one finish.
        /// </summary>
        public void UpdateLevelSaveData(LevelSaveData newSaveData)
        {
            // Update data, even if zero
            // Badge info, only update when
            // Badge - Regular
            // We have now beaten the level, but even better if we see a true value in historical data
            LevelFinished = LevelFinished == false ? newSaveData.LevelFinished : true;
            // Badge - Flip
            // We have now beaten theh level flip par, but even better if we see a true value in historical data
            FlipParBeaten = FlipParBeaten == false ? newSaveData.FlipParBeaten : true;
            // Badge - Coins
            // We have now beaten the level with all coins, but even better if we see a true value in historical data
            AllCoinsCollected = AllCoinsCollected == false ? newSaveData.AllCoinsCollected : true;

            // Update quantities if latest value is better than historical value
            // Lowest score is better
            FlipAmount = FlipAmount > newSaveData.FlipAmount ? newSaveData.FlipAmount : FlipAmount;
            // Higher score is better
            CoinsCollected = CoinsCollected < newSaveData.CoinsCollected ? newSaveData.CoinsCollected : CoinsCollected;

            TimesFinished++;
        }
        #endregion Methods
    }
}
