/*
 * Process-wide player state, created lazily on first access to SharedInstance. Most properties
 * read from DatabaseManager on every get and write through on every set, so the stored value, not
 * the backing field, is authoritative. Score lasts only for the session but pushes new highs into
 * BestScore; BestScore and Level only ever rise. Unlocked guns and heroes are stored as indexed
 * keys plus a count. The constructor reloads both lists and makes sure ID 0 is unlocked in each.
 */
using UnityEngine;
using System.Collections.Generic;
using Drasavo.MrGun.Utils;
using System;
using Drasavo.MrGun.Database;

namespace Drasavo.MrGun.Game {
	public class GameState {

		public int BestScore {
			set{ 
				// Lower values are ignored: with a best of 50, setting 40 changes nothing.
				if(value < BestScore) {
					return;
				}
				DatabaseManager.SetInt("BestScore", value);
				bestScore = value;
			}
			get { 
				// The stored value wins; the cached field is only the fallback when nothing is
				// stored.
				bestScore = DatabaseManager.GetInt("BestScore", bestScore);
				return bestScore;
			}
		}
		
		public int Score {
			set {
				// A score of 60 against a best of 50 raises the best to 60. Score itself can still
				// be set lower afterwards.
				if (value > BestScore) {
					BestScore = value;
				}
				currentScore = value;	
			}
			get {
				return currentScore;
			}
		}
		
		public int Level {
			set {
				// Level never decreases, so a reset to a lower level has no effect.
				if(value < Level) {
					return;
				}
				DatabaseManager.SetInt("PlayerLevel", value);
				level = value;
			}
			get {
				level = DatabaseManager.GetInt("PlayerLevel", level);
				return level;
			}
		}
		
		public int Coins {
			set {
				DatabaseManager.SetInt("PlayerCoins", value);
				coins = value;
			}
			
			get {
				// Falls back to 0, not the cached field, when nothing is stored.
				coins  = DatabaseManager.GetInt("PlayerCoins", 0);
				return coins;
			}
		}

		public int BossGadgetRemovedCount {
			set {
				DatabaseManager.SetInt("bossGadgetRemovedCount", value);
				bossGadgetRemovedCount = value;
			}
			get {
				bossGadgetRemovedCount = DatabaseManager.GetInt("bossGadgetRemovedCount", 0);
				return bossGadgetRemovedCount;
			}
		}

		public int platformIndex;
		private int level;
		private int gunID;
		private int heroID;
		private int coins;
		private bool removeAd;
		public GamePlayState gamePlayState;
		public int enemyKilledCount;
		public int enemyKilledThisSession;
		private int currentScore;
		private int bestScore;
		private int bossGadgetRemovedCount;
		private static GameState sharedInstance;
		
		public static GameState SharedInstance {
			get {
				if (sharedInstance == null) {
					sharedInstance = new GameState();
				}
				return sharedInstance;
			}
		}

		public List<int> UnlockedGuns;
		public List<int> UnlockedHeros;
		private int totalUnlockedGuns;
		private int totalUnlockedHeros;


		// Saves unlocked items
		private void SaveUnlockedGuns() {
			// Writes indices 0 to Count-1 and then the count. Stale keys beyond the count stay in
			// storage but are never read back.
			for(int i = 0; i < UnlockedGuns.Count; i++) {
				DatabaseManager.SetInt("UnlockedGun"+i, UnlockedGuns[i]);
			}
			TotalUnlockedGuns = UnlockedGuns.Count;
		}
		// get unlocked items from database
		private void GetUnlockedGunsListFromPrefs() {
			UnlockedGuns = new List<int>();
			// Reads exactly as many entries as the stored count; a missing entry comes back as 0.
			for (int i = 0; i < TotalUnlockedGuns; i++) {
				UnlockedGuns.Add(DatabaseManager.GetInt("UnlockedGun"+i, 0));
			}
		}

		private void SaveUnlockedHeros() {
			for(int i = 0; i < UnlockedHeros.Count; i++) {
				DatabaseManager.SetInt("UnlockedHero"+i, UnlockedHeros[i]);
			}
			// The count key "UnlockedHero" differs from the entry keys, which always end in an
			// index such as "UnlockedHero0".
			TotalUnlockedHeros = UnlockedHeros.Count;
		}

		private void GetUnlockedHerosListFromPrefs() {
			UnlockedHeros = new List<int>();
			for(int i = 0; i < TotalUnlockedHeros; i++) {
				UnlockedHeros.Add(DatabaseManager.GetInt("UnlockedHero"+i, 0));
			}
		}



		private GameState() {
			platformIndex = 0;
			level = 1;
			enemyKilledCount = 0;
			// The lists must be loaded before the IsUnlocked checks below, which read them.
			GetUnlockedGunsListFromPrefs();
			GetUnlockedHerosListFromPrefs();
			// This guarantees the default gun and hero (ID 0) on first run, or whenever storage is
			// empty.
			if (!IsUnlockedGun(0)) {
				UnlockGun(0);
			}
			if (!IsUnlockedHero(0)) {
				UnlockHero(0);
			}
		}

		private int TotalUnlockedGuns {
			set {
				DatabaseManager.SetInt("TotalUnlockedGun", value);
				totalUnlockedGuns = value;
			}
			
			get {
				totalUnlockedGuns = DatabaseManager.GetInt("TotalUnlockedGun", 0);
				return totalUnlockedGuns;
			}
		}

		private int TotalUnlockedHeros {
			set {
				DatabaseManager.SetInt("UnlockedHero", value);
				totalUnlockedHeros = value;
			}
			
			get {
				totalUnlockedHeros = DatabaseManager.GetInt("UnlockedHero", 0);
				return totalUnlockedHeros;
			}
		}
		// control for which gun is selected by user
		public int GunID {
			set {
				DatabaseManager.SetInt("GunId", value);
				gunID = value;
			}
			
			get {
				gunID = DatabaseManager.GetInt("GunId", 0);
				return gunID;
			}
		}
		
		public int HeroID {
			set {
				DatabaseManager.SetInt("HeroId", value);
				heroID = value;
			}
			
			get {
				// With nothing stored, the selected hero is hero 0, the one unlocked by default.
				heroID = DatabaseManager.GetInt("HeroId", 0);
				return heroID;
			}
		}



		
		
		public bool RemoveAd {
			set {
				DatabaseManager.SetBool("RemoveAds", value);
				removeAd = value;
			}
			
			get {
				removeAd = DatabaseManager.GetBool("RemoveAds", false);
				return removeAd;
			}
		}
		
		public void setGamePlayState(GamePlayState state) {
			gamePlayState = state;
		}
		
		public GamePlayState getGamePlayState() {
			return gamePlayState;
		}

		
		public void UnlockGun(int id) {
			// There is no duplicate check, so callers test IsUnlockedGun first, as the constructor
			// does.
			UnlockedGuns.Add(id);
			SaveUnlockedGuns();
		}

		public void UnlockHero(int id) {
			UnlockedHeros.Add(id);
			SaveUnlockedHeros();
		}

		public bool IsUnlockedGun(int id) {
			return UnlockedGuns.Contains(id);
		}

		public bool IsUnlockedHero(int id) {
			return UnlockedHeros.Contains(id);
		}

		public bool reviveShown;

		public int levelCompleteOrFailed;
		
		public void AddCoins(int count) {
			// Goes through the Coins property, so the total is read from storage, increased, and
			// saved immediately.
			Coins += count;
		}
	}
}
