using SelbeRio.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using SimpleJSON;

namespace SelbeRio.Interface.Scorekeeping {

    /// <summary>
    /// Names look like "cap2game5". construct(2, 5) builds it and parse gives back [2, 5].
    /// </summary>
    public class DefaultSceneNameHandler : ISceneNameHandler {
		public string contruct(int cap, int game){
			return "cap" + cap + "game" + game;
		}
		public int[] parse(string name){
			int[] ret = new int[2];
			string[] temp = name.Split (new string[]{ "game" }, StringSplitOptions.None);
			// The game number must follow "game" and be numeric, or int.Parse throws.
			ret [1] = int.Parse (temp [1]);
			string[] capParts = temp [0].Split (new string[]{ "cap" }, StringSplitOptions.None);
			// The chapter number is read with TryParse after the last "cap", so a malformed
			// chapter becomes 0 instead of throwing.
			int.TryParse (capParts [capParts.Length - 1], out ret [0]);
			return ret;
		}
	}

    public class ScoreKeeper {
        
		public string profileName;
		private bool highScoreOnly;


		private ISceneNameHandler sceneNameHandler;

		private SaveFile saveFile;


		private static ScoreKeeper instance;

		/// <summary>
		/// Gets the singleton.
		/// </summary>
		/// <returns>The score keeper.</returns>
		/// <exception cref="System.Exception">ScoreKeeper not initalized!</exception>
		public static ScoreKeeper getInstance(){
			// createInstance must run before any use, and again after CleanUp.
			if (instance == null) {
				throw new Exception ("ScoreKeeper not initalized!");
			}
			return instance;
		}

		public static void CleanUp() {
			instance = null;
		}

		/// <summary>
		/// Creates and instance of the singleton
		/// </summary>
		/// <param name="profileName">Profile name.</param>
		/// <param name="saveHighScoreOnly">If set to <c>true</c> save high score only.</param>
		/// <param name="handler">Handler.</param>
		public static void createInstance(string profileName, bool saveHighScoreOnly, ISceneNameHandler handler){
			instance = new ScoreKeeper (profileName, saveHighScoreOnly, handler);
		}

		private ScoreKeeper(string profileName,bool saveHighScoreOnly, ISceneNameHandler handler){
			// Each profile has its own "<profile>_points.sav" file, and the profile key is flushed
			// at once so the file exists from creation.
			saveFile = new SaveFile (ProductConfig.getInstance ().SAVEFILE_FOLDER_NAME, profileName + "_points.sav", true, false);
			saveFile ["profile"] = profileName;
			saveFile.Flush ();
			highScoreOnly = saveHighScoreOnly;
			sceneNameHandler = handler;
			this.profileName = profileName;
		}

		public void ClearSavedData() {
			// The old file is deleted only if it exists under MyDocuments, and then a fresh file
			// is created with the profile key.
			string dataPath = Environment.GetFolderPath (Environment.SpecialFolder.MyDocuments) +
				"/" + ProductConfig.getInstance ().SAVEFILE_FOLDER_NAME + "/" + profileName + "_points.sav";
			if (File.Exists (dataPath)) {
				File.Delete (dataPath);
			}
			saveFile = new SaveFile (ProductConfig.getInstance ().SAVEFILE_FOLDER_NAME, profileName + "_points.sav", true, false);
			saveFile ["profile"] = profileName;
			saveFile.Flush ();
		}


		/// <summary>
		/// Sets the score for a game.
		/// </summary>
		/// <param name="game">Game.</param>
		/// <param name="score">Score.</param>
		public void setScore(string game, float score){
			// In high-score mode a stored score that is equal or higher is kept without a write.
			// With 8 stored, a new 8 or 7 changes nothing.
			if (saveFile.HasFlag (game) && highScoreOnly && saveFile[game].AsFloat >= score) {
				return;
			}
			saveFile [game].AsFloat = score;
			saveFile.Flush ();
		}
		
		/// <summary>
		/// Sets the score for a game.
		/// </summary>
		/// <param name="game">Game.</param>
		/// <param name="score">Score.</param>
		public void setScore(string game, int score){
			setScore(game,(float)score);
		}

		/// <summary>
		/// Gets the saved score for a game.
		/// </summary>
		/// <param name="game">The game to check.</param>
		/// <returns> saved score. 0 if not found</returns>
		public float getScore(string game){
			// A game with no stored score reads as 0, the same as a saved 0.
			if (!saveFile.HasFlag (game)) {
				return 0;
			}
			return saveFile [game].AsFloat;
		}

		/// <summary>
		/// Gets the scores for a certain capitol
		/// </summary>
		/// <returns>The scores for cap.</returns>
		/// <param name="cap">Cap.</param>
		/// <param name="expected">Sets the expected size of the returned array. Excess slots will be filled with 0s (ZEROS).</param>
		public float[] getScoresForCap(int cap, int expected){
			return getScoresStartingWith("cap" + cap + "game",expected);
		}

		/// <summary>
		/// Gets the scores stored under the specified key 
		/// </summary>
		/// <returns>The scores.</returns>
		/// <param name="startWith">Which flags to take into consideration.</param>
		/// <param name="expectedCount">Sets the expected size of the returned array. Excess slots will be filled with 0s.</param>
		public float[] getScoresStartingWith(string startWith, int expectedCount){
			List<float> ret = new List<float> ();

			// The list is pre-filled with zeros, so games with no saved score read as 0.
			for (int i = 0; i < expectedCount; i++) {
				ret.Add (0);
			}

			foreach (string key in saveFile.Flags) {
				if (key.StartsWith (startWith)) {
					int[] parsed = sceneNameHandler.parse (key);
					// Game numbers are 1-based, so "cap1game3" goes to slot 2. The list grows past
					// expectedCount when a higher game number is stored.
					int index = parsed [1]-1;
					while(index >= ret.Count){
						ret.Add(0);
					}
					ret [index] = saveFile [key].AsFloat;
				}
			}

			if (ret.Count != expectedCount) {
				Debug.LogWarning ("Saved scores count and expectedCount do not match!");
			}

			return ret.ToArray ();
		}
    }
}
