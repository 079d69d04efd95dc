/*
 * Checks that SaveGameManager writes the active profile to SaveData0.save and reads it back, plus
 * the Profile, LevelSaveData and WorldSaveData rules for merging, padding, tutorials and ad locks.
 * StartProfile initialises the manager and activates profile 0, so a second call reads the file
 * into a new Profile. Each test's save folder is fresh, so no file carries over.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Theme = Briteto.FlipperLevelManager.LevelTheme;

namespace Briteto.Tests
{
    public class SaveTests : EngineTest
    {
        private static string SavePath { get { return Path.Combine(Application.persistentDataPath, "SaveData0.save"); } }

        private static Profile StartProfile()
        {
            SaveGameManager.Initialise();
            SaveGameManager.SetActiveProfile(0);
            return SaveGameManager.Active;
        }

        [Fact]
        public void ProfileChangedInOneRunIsReadBackUnchangedInTheNext()
        {
            // With a SaveGameManager in the scene, one frame is expected to write the dirty
            // profile and clear IsDirty.
            new GameObject("saves").AddComponent<SaveGameManager>();
            Profile profile = StartProfile();
            profile.CurrentCoinAmount = 42;
            profile.CursorSensitivity = 1.5f;
            profile.SetTutorialComplete(Tutorial.eTutorial.MoveTile);
            // Arguments run level index, finished, flip par beaten, all coins, flips and coins, as
            // the read-back below shows with 12 flips, 5 coins and one finish.
            profile.SaveLevelData(Theme.World_02, 3, new LevelSaveData(3, true, false, true, 12, 5), true);
            profile.Collectables.SetItemSetLockState("Scarf", true);

            Frames(1);

            Assert.False(profile.IsDirty);
            string text = Encoding.UTF8.GetString(File.ReadAllBytes(SavePath));
            // The saved bytes do not hold this field name as readable UTF-8 text.
            Assert.DoesNotContain("CurrentCoinAmount", text);

            Profile loaded = StartProfile();
            Assert.NotSame(profile, loaded);
            Assert.False(loaded.IsDirty);
            Assert.Equal(42, loaded.CurrentCoinAmount);
            Assert.Equal(1.5f, loaded.CursorSensitivity);
            Assert.True(loaded.IsTutorialComplete(Tutorial.eTutorial.MoveTile));
            // World_00 counts as purchased without being set here.
            Assert.True(loaded.IsWorldPurchased(Theme.World_00));
            Assert.Equal(Theme.World_02, loaded.WorldSaveData[2].WorldTheme);
            LevelSaveData level = loaded.GetLevelData(Theme.World_02, 3);
            Assert.True(level.LevelFinished && level.AllCoinsCollected && !level.FlipParBeaten);
            Assert.Equal((12, 5, 1), (level.FlipAmount, level.CoinsCollected, level.TimesFinished));
            // Level 3 falls under party item index 0, so that World_02 item reads as unlocked.
            Assert.True(loaded.GetPartyItemsUnlocked(Theme.World_02)[0]);
            Assert.True(loaded.Collectables.IsItemSetUnlocked("Scarf"));
            Assert.Equal("Scarf01", loaded.Collectables.EquippedItems[2]);
        }

        [Fact]
        public void DeleteAndResetLeaveNoFileThenAFreshProfile()
        {
            Profile profile = StartProfile();
            profile.CurrentCoinAmount = 7;
            SaveGameManager.Save(true);

            SaveGameManager.DeleteCurrent();
            Assert.False(File.Exists(SavePath));
            Assert.Null(SaveGameManager.Active);

            // Resetting gives a default profile with no coins and music on, marked dirty.
            SaveGameManager.ResetCurrentProfile();
            Assert.Equal(0, SaveGameManager.Active.CurrentCoinAmount);
            Assert.True(SaveGameManager.Active.Music);
            Assert.True(SaveGameManager.Active.IsDirty);
        }

        [Fact]
        public void UnreadableFileGivesAFreshProfile()
        {
            // Text that cannot be read as a save falls back to a default profile, dirty like a
            // reset one.
            File.WriteAllText(SavePath, "not a save");

            Profile profile = StartProfile();

            Assert.Equal(0, profile.CurrentCoinAmount);
            Assert.True(profile.IsDirty);
        }

        [Fact]
        public void MergedLevelKeepsEarnedBadgesFewestFlipsAndMostCoins()
        {
            LevelSaveData stored = new LevelSaveData(0, true, false, false, 12, 3, 1);

            // Finished stays true and par-beaten comes from the new run; flips keep the lower 12
            // of 12 and 15, coins the higher 5 of 3 and 5, and TimesFinished goes from 1 to 2.
            stored.UpdateLevelSaveData(new LevelSaveData(0, false, true, false, 15, 5));

            Assert.True(stored.LevelFinished && stored.FlipParBeaten && !stored.AllCoinsCollected);
            Assert.Equal((12, 5, 2), (stored.FlipAmount, stored.CoinsCollected, stored.TimesFinished));
        }

        [Fact]
        public void TutorialIsCountedOnceAndOnlyANewOneMarksTheProfile()
        {
            Profile profile = new Profile();
            profile.SetTutorialComplete(Tutorial.eTutorial.FlipTile);
            profile.SetTutorialComplete(Tutorial.eTutorial.MoveTile);
            profile.IsDirty = false;

            // Repeating a tutorial adds no entry and leaves IsDirty unchanged.
            profile.SetTutorialComplete(Tutorial.eTutorial.MoveTile);

            Assert.Equal(2, profile.CompleteTutorials.Count);
            Assert.False(profile.IsDirty);
        }

        [Fact]
        public void LevelNeedsAnAdOnlyPastTheThresholdUnplayedInALockedWorld()
        {
            Profile profile = new Profile();

            // Below the threshold no ad is needed; at it, an unplayed level in a locked world
            // needs one.
            Assert.False(profile.DoesLevelRequireAdvertisementUnlock(Theme.World_01, ScreenLevelSelect.LEVEL_INDEX_THRESHOLD_FOR_ADS - 1));
            Assert.True(profile.DoesLevelRequireAdvertisementUnlock(Theme.World_01, ScreenLevelSelect.LEVEL_INDEX_THRESHOLD_FOR_ADS));
            // A level with save data, or any level once its world is unlocked, needs no ad.
            profile.SaveLevelData(Theme.World_01, 12, new LevelSaveData(12));
            Assert.False(profile.DoesLevelRequireAdvertisementUnlock(Theme.World_01, 12));
            profile.SetWorldUnlocked(Theme.World_01, true);
            Assert.False(profile.DoesLevelRequireAdvertisementUnlock(Theme.World_01, 13));
        }

        [Fact]
        public void PartyItemIndexStepsEveryFiveLevelsFromTheTenth()
        {
            // Index 0 covers levels up to 9, then it rises by one every five levels: 10 gives 1,
            // 15 gives 2, and 60, ten steps on, gives 11.
            Assert.Equal(0, WorldSaveData.GetPartyItemIndex(1));
            Assert.Equal(0, WorldSaveData.GetPartyItemIndex(9));
            Assert.Equal(1, WorldSaveData.GetPartyItemIndex(10));
            Assert.Equal(11, WorldSaveData.GetPartyItemIndex(60));
        }

        [Fact]
        public void SavingPadsWorldAndLevelListsWithoutCountingThePadding()
        {
            Profile profile = new Profile();

            // Saving level 3 of World_02 pads in World_00 and World_01 and earlier level entries,
            // three level entries in all, yet only the real one counts as available and a padded
            // level reads back as null.
            profile.SaveLevelData(Theme.World_02, 3, new LevelSaveData(3, true));

            Assert.Equal(3, profile.WorldSaveData.Count);
            Assert.Equal(Theme.World_01, profile.WorldSaveData[1].WorldTheme);
            Assert.Equal(3, profile.WorldSaveData[2].GetLevelSaveDataCount(false));
            Assert.Equal(1, profile.GetNumLevelsAvailable(Theme.World_02));
            Assert.Null(profile.GetLevelData(Theme.World_02, 2));
            Assert.True(profile.IsLevelComplete(Theme.World_02, 3));
            Assert.Equal(0, profile.GetNumLevelsAvailable(Theme.World_03));
        }
    }
}
