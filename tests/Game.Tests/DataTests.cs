/*
 * Simulates starts and restarts of the game by pointing HOME and UNITY_DATA_PATH at a fresh folder
 * and dropping cached singletons. Against those restarts the tests check stored data:
 * SaveDataManager settings, their change events and sound layer volumes, the encrypted settings
 * file and its upgrade, custom flags, per-user score files and the Crypto helpers. A test calls
 * DataHome.Fresh first. DataHome.Restart in the middle makes the next getInstance read back what
 * was written.
 */
using System;
using System.IO;
using System.Reflection;
using SelbeRio.Data;
using SelbeRio.Interface;
using SelbeRio.Interface.Data;
using SelbeRio.Interface.Scorekeeping;
using SelbeRio.Sound;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Fresh HOME and data folder, no settings or sound singletons: one "start" of the game.</summary>
    public static class DataHome
    {
        /// <summary>
        /// Returns the new home so a test can find files under it with Folder.
        /// </summary>
        public static string Fresh()
        {
            string home = PlayerDriver.NewHome();
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(home, "data"));
            Restart();
            return home;
        }

        /// <summary>Drops the settings and sound singletons, as quitting and starting again does.</summary>
        public static void Restart()
        {
            // Sound, engine and the private static instance field of SaveDataManager are all
            // cleared, so the next SaveDataManager.getInstance builds a new object from the file
            // on disk.
            SoundManager.reset();
            Engine.Reset();
            // The field is found by name: if it is renamed, GetField returns null and SetValue
            // throws a NullReferenceException.
            typeof(SaveDataManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public static string Folder(string home)
        {
            // Settings and score files live under the given home, in Documents, inside the
            // product's save folder.
            return Path.Combine(home, "Documents", ProductConfig.getInstance().SAVEFILE_FOLDER_NAME);
        }
    }

    [Collection("Engine")]
    public class SettingsDataTests
    {
        [Fact]
        public void SettingsSurviveARestartAndReachTheSoundLayers()
        {
            DataHome.Fresh();
            SaveDataManager settings = SaveDataManager.getInstance();
            // 0.7 is the SFX volume a fresh start begins with.
            Assert.Equal(0.7f, settings.sfxVolume);
            SettingsType changed = SettingsType.RESOLUTION;
            // The handler keeps the last type raised. Starting it at RESOLUTION lets the next
            // assertion prove the event fired with VOICE_VOLUME.
            settings.SettingsChanged += type => changed = type;

            settings.voiceVolume = 0.25f;
            Assert.Equal(SettingsType.VOICE_VOLUME, changed);
            Assert.Equal(0.25f, SoundManager.getInstance().getLayerByName("VOICE").Volume);
            settings.sfxVolume = 0.4f;
            Assert.Equal(0.4f, SoundManager.getInstance().getLayerByName("SFX").Volume);
            settings.playedIntro = true;
            // Both 1.5 and -0.1 are refused with an exception, and the refused sets leave the
            // earlier 0.4 in place.
            Assert.Throws<Exception>(() => settings.sfxVolume = 1.5f);
            Assert.Throws<Exception>(() => settings.voiceVolume = -0.1f);
            Assert.Equal(0.4f, settings.sfxVolume);

            DataHome.Restart();
            // After the restart the values come back from disk through SettingsFactory, and the
            // SFX layer is set again from the stored 0.4.
            ISettings again = SettingsFactory.Settings;
            Assert.Equal(0.4f, again.sfxVolume);
            Assert.Equal(0.25f, again.voiceVolume);
            Assert.True(again.playedIntro);
            Assert.Equal(0.4f, SoundManager.getInstance().getLayerByName("SFX").Volume);
        }

        [Fact]
        public void EncryptedSettingsFileHoldsNoPlainTextAndReadsBack()
        {
            string home = DataHome.Fresh();
            SaveDataManager.getInstance().sfxVolume = 0.5f;
            string path = Path.Combine(DataHome.Folder(home), ProductConfig.getInstance().SETTINGS_FILE_NAME);
            string text = File.ReadAllText(path);
            // Neither the key name nor the value appears in the file text.
            Assert.DoesNotContain("SFX_VOLUME", text);
            Assert.DoesNotContain("0.5", text);

            // Opening the same file with true gives the stored values back. In the memory case
            // below, false keeps Flush from creating any folder while the value stays readable.
            SaveFile file = new SaveFile(ProductConfig.getInstance().SAVEFILE_FOLDER_NAME, ProductConfig.getInstance().SETTINGS_FILE_NAME, true);
            Assert.False(file.IsNewSaveFile);
            Assert.Equal(0.5f, file["SFX_VOLUME"].AsFloat);
            Assert.True(file.HasFlag("VERSION"));
            Assert.False(file.HasFlag("NOPE"));

            SaveFile memory = new SaveFile("Scratch", "memory.sav", false);
            memory["a"] = "b";
            memory.Flush();
            Assert.Equal("b", memory["a"].Value);
            Assert.False(Directory.Exists(Path.Combine(home, "Documents", "Scratch")));
        }

        [Fact]
        public void OldSaveFileIsBroughtUpToVersion8()
        {
            DataHome.Fresh();
            // A file with VERSION 1 is written before SaveDataManager first loads. Loading keeps
            // its values, raises VERSION to 8 and adds each listed flag.
            SaveFile old = new SaveFile(ProductConfig.getInstance().SAVEFILE_FOLDER_NAME, ProductConfig.getInstance().SETTINGS_FILE_NAME, true);
            Assert.True(old.IsNewSaveFile);
            old["RESOLUTION"] = "1280x720";
            old["SFX_VOLUME"].AsFloat = 0.3f;
            old["VERSION"].AsInt = 1;
            old.Flush();

            SaveDataManager settings = SaveDataManager.getInstance();
            Assert.Equal(0.3f, settings.sfxVolume);
            Assert.Equal(1280, settings.resolution.width);
            Assert.True(settings.promptForUpdate);
            SaveFile updated = new SaveFile(ProductConfig.getInstance().SAVEFILE_FOLDER_NAME, ProductConfig.getInstance().SETTINGS_FILE_NAME, true);
            Assert.Equal(8, updated["VERSION"].AsInt);
            foreach (string key in new[] { "OFFLINE_VIDEO", "GGS_ASK_STATE", "GGS_AUTO_LOGIN", "USED_KEY", "PROMPT_FOR_UPDATE", "ACCEPTED_PRIVACY_POLICY" })
            {
                Assert.True(updated.HasFlag(key), key);
            }
        }

        [Fact]
        public void CustomFlagsRoundTripAndBadOnesAreRefused()
        {
            DataHome.Fresh();
            SaveDataManager settings = SaveDataManager.getInstance();
            // Custom values of four kinds survive a restart, and a missing name gives false with
            // the default 0. A built-in key, an all-digit name and a double value are each
            // refused.
            settings.SetCustom("name", "Ana");
            settings.SetCustom("stars", 7);
            settings.SetCustom("seen", true);
            settings.SetCustom("speed", 1.5f);
            DataHome.Restart();
            settings = SaveDataManager.getInstance();
            Assert.True(settings.GetCustom("name", out string name) && name == "Ana");
            Assert.True(settings.GetCustom("stars", out int stars) && stars == 7);
            Assert.True(settings.GetCustom("seen", out bool seen) && seen);
            Assert.True(settings.GetCustom("speed", out float speed) && speed == 1.5f);
            Assert.False(settings.GetCustom("missing", out int missing));
            Assert.Equal(0, missing);
            Assert.Throws<Exception>(() => settings.SetCustom("SFX_VOLUME", 1));
            Assert.Throws<Exception>(() => settings.SetCustom("42", 1));
            Assert.Throws<Exception>(() => settings.SetCustom("ratio", 0.5));
        }
    }

    [Collection("Engine")]
    public class ScoreDataTests
    {
        [Fact]
        public void ScoresAreKeptPlacedAndCleared()
        {
            string home = DataHome.Fresh();
            // With true, a lower score does not replace a higher one, so 8 then 7 keeps 8. For
            // bob, created with false, the last score wins, so 8 then 3 gives 3.
            ScoreKeeper.createInstance("ana", true, new DefaultSceneNameHandler());
            ScoreKeeper scores = ScoreKeeper.getInstance();
            scores.setScore("cap1game3", 8);
            scores.setScore("cap1game3", 7);
            scores.setScore("cap1game1", 5);
            scores.setScore("cap2game1", 9);
            scores.setScore("cap10game2", 4);
            Assert.Equal(8f, scores.getScore("cap1game3"));
            Assert.Equal(0f, scores.getScore("cap1game2"));
            // getScoresForCap(1, 5) returns games 1 to 5 of chapter 1, with 0 where no score was
            // set. Neither cap10game2 nor cap2game1 lands in chapter 1's array.
            Assert.Equal(new float[] { 5, 0, 8, 0, 0 }, scores.getScoresForCap(1, 5));
            Assert.Equal(new float[] { 9, 0 }, scores.getScoresForCap(2, 2));
            string path = Path.Combine(DataHome.Folder(home), "ana_points.sav");
            Assert.Contains("cap1game3", File.ReadAllText(path));

            // ClearSavedData drops the scores from memory and from the file, but the file still
            // names the user.
            scores.ClearSavedData();
            Assert.Equal(0f, scores.getScore("cap1game3"));
            Assert.DoesNotContain("cap1game3", File.ReadAllText(path));
            Assert.Contains("ana", File.ReadAllText(path));

            ScoreKeeper.createInstance("bob", false, new DefaultSceneNameHandler());
            ScoreKeeper.getInstance().setScore("cap1game1", 8);
            ScoreKeeper.getInstance().setScore("cap1game1", 3);
            Assert.Equal(3f, ScoreKeeper.getInstance().getScore("cap1game1"));
            // CleanUp drops the score keeper so later tests start without one.
            ScoreKeeper.CleanUp();
        }
    }

    [Collection("Engine")]
    public class CryptoDataTests
    {
        [Fact]
        public void SignaturesAndEncryption()
        {
            // SignActivation returns 64 lowercase hex characters, the same for the same inputs,
            // and different when one character of the data or the key changes, case included.
            // DRMEncrypt returns new text on each call, yet a separate Crypto instance decrypts
            // it.
            Crypto crypto = new Crypto();
            string signature = crypto.SignActivation("data", "secret");
            Assert.Matches("^[0-9a-f]{64}$", signature);
            Assert.Equal(signature, crypto.SignActivation("data", "secret"));
            Assert.NotEqual(signature, crypto.SignActivation("date", "secret"));
            Assert.NotEqual(signature, crypto.SignActivation("data", "secreT"));

            string first = crypto.DRMEncrypt("{\"a\":1}");
            Assert.NotEqual(first, crypto.DRMEncrypt("{\"a\":1}"));
            Assert.DoesNotContain("\"a\"", first);
            Assert.Equal("{\"a\":1}", new Crypto().DRMDecrypt(first));
        }
    }
}
