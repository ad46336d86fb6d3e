/*
 * Persists the game's progress between sessions by copying static GameDataManager fields to and
 * from ObscuredPrefs. Each of fifteen key codes selects one case in SaveFile and the matching case
 * in LoadFile. Load_USER_INFO and Save_USER_INFO walk the same fifteen codes in the same order.
 * Scalars use the code itself as the pref key, while array fields use the code followed by the
 * element index, so element 2 of an array stored under code K is kept under K2. Loading fills any
 * missing key with the defaults declared in this class.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class LocalDataManager : MonoBehaviour {
	public int UserID;

	#region Local data default values setting
	private static Dictionary<string, int> lo;

	private static Dictionary<string, int> lp;

	/// <summary>
	/// Defaults that LoadFile applies when a key has never been written.
	/// </summary>
	private const	bool  initIsSoundOn						= true;
	private const	bool  initIsShopOpened					= false;
	private const	bool  initIsTicketPurchased				= false;
	private const	int   initPlayCountForPackagePopup		= 0;
	private const	int   initMachineTotalUseCount			= 0;
	private const 	int   initTicket       					= 0;
	private const 	int   initCoin     						= 300;          
	private const 	int   initHighDistance					= 1;            // 기록
	private const 	int   initCheckBirdNoticed				= 0;            // Bird id
	private const 	int   initUpgradeLevels					= 1;            //  Upgrade level
	private const 	int   initGumEquipIndex					= 0;
	private const 	int   initTotalPlayCount					= 0;
	private const 	int	  initBoostTutorialShown			= 0;
	#endregion

	#region Functions
	/// <summary>
	/// Initialization does nothing beyond loading every key.
	/// </summary>
	public static void Init_USER_INFO() {
		Load_USER_INFO();
	}

	public static void Load_USER_INFO() {
		LoadFile ("xQwYRgNQCI");
		LoadFile ("REQjHLZgKE");
		LoadFile ("ItRvIBwbKx");
		LoadFile ("KmjELXwnIw");
		LoadFile ("WIjTAnSOWp");
		LoadFile ("kMalmTmrgS");
		LoadFile ("uKIBdPijel");
		LoadFile ("LEyPmIgAmk");
		LoadFile ("SugJFdPMKC");
		LoadFile ("lzkNzbIomy");

		LoadFile ("fjOegNLAWz");
		LoadFile ("ywAEMUKdCu");
		LoadFile ("JaVmeJXwdt");
		LoadFile ("eMlpWzHGPy");
		LoadFile ("scQVNGwpuD");
	}

	/// <summary>
	/// A code with no case writes nothing. Adding a stored field needs a case here, a case in
	/// LoadFile, and an entry in both list methods.
	/// </summary>
	public static void SaveFile(string definedKeyCode) {
		switch (definedKeyCode) {
		case "xQwYRgNQCI":
			ObscuredPrefs.SetInt (definedKeyCode, GameDataManager.ticket);
			break;
			
		case "REQjHLZgKE":
			// Coins are saved only under the code plus the LONG suffix; LoadFile also reads the
			// plain int key as a fallback.
			ObscuredPrefs.SetLong (definedKeyCode + "LONG", GameDataManager.coin);
			break;
			
		case "ItRvIBwbKx":
			ObscuredPrefs.SetFloat (definedKeyCode, GameDataManager.highDistance);
			break;
			
		case "KmjELXwnIw":
			// The number of keys written follows the array's current length. Keys for indices
			// beyond a shorter array are left as they were.
			for (int i = 0; i < GameDataManager.checkBirdNoticed.Length; i++) {
				ObscuredPrefs.SetInt (definedKeyCode + i, GameDataManager.checkBirdNoticed [i]);
			}
			break;
			
		case "WIjTAnSOWp":
			for (int i = 0; i < GameDataManager.upgradeLevels.Length; i++) {
				ObscuredPrefs.SetInt (definedKeyCode + i, GameDataManager.upgradeLevels [i]);
			}
			break;
			
		case "kMalmTmrgS":
			for (int i = 0; i < GameDataManager.gumPossessArr.Length; i++) {
				ObscuredPrefs.SetInt (definedKeyCode + i, GameDataManager.gumPossessArr [i]);
			}
			break;
			
		case "uKIBdPijel":
			ObscuredPrefs.SetInt (definedKeyCode, GameDataManager.gumEquipIndex);
			break;
			
		case "SugJFdPMKC":
			ObscuredPrefs.SetInt (definedKeyCode, GameDataManager.totalPlayCount);
			break;

		case "lzkNzbIomy":
			ObscuredPrefs.SetInt (definedKeyCode, GameDataManager.boostTutorialShown);
			break;

		case "fjOegNLAWz":
			ObscuredPrefs.SetBool (definedKeyCode, GameDataManager.isSoundOn);
			break;
			
		case "ywAEMUKdCu":
			ObscuredPrefs.SetBool (definedKeyCode, GameDataManager.isShopOpened);
			break;
		
		case "JaVmeJXwdt":
			ObscuredPrefs.SetBool (definedKeyCode, GameDataManager.isTicketPurchased);
			break;

		case "eMlpWzHGPy":
			ObscuredPrefs.SetInt (definedKeyCode, GameDataManager.playCountForPackagePopup);
			break;

		case "scQVNGwpuD":
			ObscuredPrefs.SetInt (definedKeyCode, GameDataManager.machineTotalUseCount);
			break;

		case "LEyPmIgAmk":
			for (int i = 0; i < GameDataManager.gumAdRemainCountArr.Length; i++) {
				ObscuredPrefs.SetInt (definedKeyCode + i, GameDataManager.gumAdRemainCountArr [i]);
			}
			break;
		}
	}

	public static void LoadFile(string definedKeyCode) {
		switch (definedKeyCode) {
		case "xQwYRgNQCI":
			GameDataManager.ticket = ObscuredPrefs.GetInt (definedKeyCode, initTicket);
			break;
			
		case "REQjHLZgKE":
			// -1 marks a missing long key, in which case the int key is read with initCoin as its
			// default. Example: on a fresh install both keys are missing, so coin becomes 300. A
			// stored int of 500 with no long key gives 500.
			GameDataManager.coin = ObscuredPrefs.GetLong(definedKeyCode + "LONG", -1);
			if(GameDataManager.coin == -1)
				GameDataManager.coin = ObscuredPrefs.GetInt(definedKeyCode, initCoin);
			break;
		
		case "ItRvIBwbKx":
			GameDataManager.highDistance = ObscuredPrefs.GetFloat (definedKeyCode, initHighDistance);
			break;

		case "KmjELXwnIw":
			// The array must already be allocated at its final length, since only that many
			// indices are read.
			for (int i = 0; i < GameDataManager.checkBirdNoticed.Length; i++) {
				GameDataManager.checkBirdNoticed [i] = ObscuredPrefs.GetInt (definedKeyCode + i, initCheckBirdNoticed);
			}
			break;
			
		case "WIjTAnSOWp":
			for (int i = 0; i < GameDataManager.upgradeLevels.Length; i++) {
				GameDataManager.upgradeLevels [i] = ObscuredPrefs.GetInt (definedKeyCode + i, initUpgradeLevels);
			}
			break;
			
		case "kMalmTmrgS":
			for (int i = 0; i < GameDataManager.gumPossessArr.Length; i++) {
				// Element 0 defaults to 1 and every other element to 0, so a new player starts
				// with only the first entry set.
				int initPoss = 0;
				if(i == 0) 
					initPoss = 1;
				GameDataManager.gumPossessArr [i] = ObscuredPrefs.GetInt (definedKeyCode + i, initPoss);
			}
			break;
			
		case "uKIBdPijel":
			GameDataManager.gumEquipIndex = ObscuredPrefs.GetInt (definedKeyCode, initGumEquipIndex);
			break;
			
		case "SugJFdPMKC":
			GameDataManager.totalPlayCount = ObscuredPrefs.GetInt (definedKeyCode, initTotalPlayCount);
			break;

		case "fjOegNLAWz":
			GameDataManager.isSoundOn = ObscuredPrefs.GetBool (definedKeyCode, initIsSoundOn);
			break;
			
		case "ywAEMUKdCu":
			GameDataManager.isShopOpened = ObscuredPrefs.GetBool (definedKeyCode, initIsShopOpened);
			break;
		
		case "JaVmeJXwdt":
			GameDataManager.isTicketPurchased = ObscuredPrefs.GetBool (definedKeyCode, initIsTicketPurchased);
			break;

		case "eMlpWzHGPy":
			GameDataManager.playCountForPackagePopup = ObscuredPrefs.GetInt (definedKeyCode, initPlayCountForPackagePopup);
			break;

		case "scQVNGwpuD":
			GameDataManager.machineTotalUseCount = ObscuredPrefs.GetInt (definedKeyCode, initMachineTotalUseCount);
			break;

		case "lzkNzbIomy":
			GameDataManager.boostTutorialShown = ObscuredPrefs.GetInt (definedKeyCode, initBoostTutorialShown);
			break;

		case "LEyPmIgAmk":
			for (int i = 0; i < GameDataManager.gumAdRemainCountArr.Length; i++) {
						// Defaults differ by index: 4 and 6 give 9, 8 gives 15, 10 gives 30, and
						// 14 to 17 give 50. Every other index, 2 included, gives 3.
						int allowCount = 3;

						switch(i) {
						case 2:
							allowCount = 3;
							break;
						case 4:
							allowCount = 9;
							break;
						case 6:
							allowCount = 9;
							break;
						case 8:
							allowCount = 15;
							break;
						case 10:
							allowCount = 30;
							break;
						case 14:
						case 15:
						case 16:
						case 17:
							allowCount = 50;
							break;
						}

						GameDataManager.gumAdRemainCountArr [i] = ObscuredPrefs.GetInt (definedKeyCode + i, allowCount);
			}
			break;
		}
	}

	public static void Save_USER_INFO() {
		// Until GamePlayManager.isAppLaunchCompleted is true, saving returns without writing
		// anything, so early calls cannot overwrite stored values.
		if (GamePlayManager.isAppLaunchCompleted == false) {
			Debug.Log("!!! Save_USER_INFO / app launch is not completed yet !!!");
			return;
		}

		SaveFile ("xQwYRgNQCI");
		SaveFile ("REQjHLZgKE");
		SaveFile ("ItRvIBwbKx");
		SaveFile ("KmjELXwnIw");
		SaveFile ("WIjTAnSOWp");
		SaveFile ("kMalmTmrgS");
		SaveFile ("uKIBdPijel");
		SaveFile ("LEyPmIgAmk");
		SaveFile ("SugJFdPMKC");
		SaveFile ("lzkNzbIomy");
		
		SaveFile ("fjOegNLAWz");
		SaveFile ("ywAEMUKdCu");
		SaveFile ("JaVmeJXwdt");
		SaveFile ("eMlpWzHGPy");
		SaveFile ("scQVNGwpuD");
	}
	#endregion
}
