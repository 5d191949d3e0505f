using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene component holding game-wide state, most of it NonSerialized runtime values, plus the
/// player, game-data and promo objects, and the code that saves them through SaveManager and loads
/// them back.
/// </summary>
public class GlobalVars : MonoBehaviour
{
	public static string SERVERFOLDER = "release";

	public static string ADMIN_FILE_URL_BASE = "http://data.slots.example/android/datafiles/amazon/los/";
	public static int COMPILED_ADMIN_VERSION = 5;
	public static string ADMIN_FILENAME = "losadmin2.txt";
	public bool FIRSTRUNDEBUG = false;
	public bool FIRETVDEBUG = false;
	public bool DEBUG = false;
	public bool SHOWALL = false;
	public bool LEVELUPDEBUG = false;
	public bool OOCDEBUG = false;
	/// <summary>
	/// Count of machine indices, 0 to 11, that MoveOldUserToNew unlocks for a converted old save.
	/// </summary>
	private int numOfMachines = 12;
	public GameType gameType;

	[NonSerialized]
	public string PopUpNoticeVersion = "";
	[NonSerialized]
	public int PopUpServerVersion = 1;
	[NonSerialized]
	public int NotificationDays2 = 3;
	[NonSerialized]
	public int NotificationDays3 = 6;

	[NonSerialized]
	public int ServerAdminVersion = 1;

	[NonSerialized]
	public string ForcedUpdateURL = "https://www.amazon.com/gp/mas/dl/android?p=com.example.slotsgame";


	[NonSerialized]
	public string PromoDataURLBase = "http://data.slots.example/android/datafiles/amazon/los/";

	[NonSerialized]
	public int ServerPromoVersion = 1;

	[NonSerialized]
	public string GameDataURLBase = "http://data.slots.example/android/datafiles/amazon/los/";

	[NonSerialized]
	public int ServerGameDataVersion = 1;


	[NonSerialized]
	public bool LastInputTouch = false;

	[NonSerialized]
	public string OutOfChipssku = "los2017tvspecial07";

	[NonSerialized]
	public bool HACKDONOTREPORT0NOGAMEPLAY = true;

	[NonSerialized]
	public int lang = 0;

	[NonSerialized]
	public bool FIRETV = false;

	[NonSerialized]
	public int DailyBonusCoins = 1000;

	[NonSerialized]
	public int DailyBonusMinutes = 60;

	public static GlobalVars _instance = null;
	/// <summary>
	/// Stays null until this component's Awake has run, so callers during an earlier Awake see
	/// null.
	/// </summary>
	public static GlobalVars Instance
	{
		get
		{
			return _instance;
		}
	}

	[NonSerialized]
	public PromoType CurrentPromo = PromoType.Launch;
	public SlotsPlayer Player;
	public SlotsGameData GameData;
	public SlotsPromo Promo;
	public SlotsPromo PromoB;
	public SlotsPromo PromoOOC;
	public List<SlotsPromo> PromoThanks;
	[NonSerialized]
	public int ThanksPromoIndex = 0;
	[NonSerialized]
	public bool GoToThanks = false;
	public SlotsPromo PromoMachine;

	[NonSerialized]
	public string PlayerName = "";
	[NonSerialized]
	public string CurrentTournamentID = "";
	[NonSerialized]
	public string CurrentMatchID = "";
	[NonSerialized]
	public string PrizeClaimID = "";
	[NonSerialized]
	public bool IsLevelUp = false;

	[NonSerialized]
	public bool PromoActive = false;

	[NonSerialized]
	public string PopupNoticeImageURL;
	[NonSerialized]
	public Texture2D PopupNoticeImage;
	[NonSerialized]
	public bool firstTimeShown = false;

	[NonSerialized]
	public int StopShowingFirstTourneyPopup = 0;

	[NonSerialized]
	public int BannersToShow = 0;

	[NonSerialized]
	public bool DogUnlockGiven = false;
	[NonSerialized]
	public bool CatUnlockGiven = false;
	[NonSerialized]
	public bool CupcakeMunchUnlockGiven = false;
	[NonSerialized]
	public bool FarmUnlockGiven = false;
	[NonSerialized]
	public bool AquaUnlockGiven = false;
	[NonSerialized]
	public int ReadjustedCatMachine = 0;
	[NonSerialized]
	public int ReadjustedAquaMachine = 0;

	[NonSerialized]
	public List<string> AmazonSkus;
	[NonSerialized]
	public int HACKOUTOFCOINSANDIHAVENTBOUGHTANYTHINGGOTOTHANKSSCREEN = 0;
	[NonSerialized]
	public bool FirstPurchaseMade = false;
	[NonSerialized]
	public ulong ChipsUsedPerSession = 0;
	[NonSerialized]
	public ulong ChipsWonPerSession = 0;
	[NonSerialized]
	public ulong SpinsPerSession = 0;

	[NonSerialized]
	public bool ServerError = false;
	[NonSerialized]
	public int firstBonusGiven = 0;
	[NonSerialized]
	public List<Banner> Banners;
	[NonSerialized]
	public List<Codes> CodeList;

	[NonSerialized]
	public bool HACKISENTERINGCODE = false;

	[NonSerialized]
	public bool CheckLevels = false;
	[NonSerialized]
	public string adID;

	[NonSerialized]
	public int SaveSpinCount = 0;
	[NonSerialized]
	public int SaveSpinLimit = 5;
	[NonSerialized]
	public ulong SavedScore = 0;



	void Awake()
	{
		//for testing
		if (FIRSTRUNDEBUG)
		{
			// Wipes every saved key before anything below reads SaveManager; the SlotsPromo
			// constructors further down then see default values.
			SaveManager.DeleteAll();
			SaveManager.Save();
		}
		// The device model is lowercased before the substring test, so any casing of "aft" in the
		// model name sets FIRETV; FIRETVDEBUG can force it on but never off.
		FIRETV = SystemInfo.deviceModel.ToLower().Contains("aft");
		if (FIRETVDEBUG)
		{
			FIRETV = true;
		}
		// These objects must exist before SetData, LoadData or SaveData run, since all three
		// dereference Player and GameData without null checks.
		Player = new SlotsPlayer();
		GameData = new SlotsGameData();
		Promo = new SlotsPromo();
		PromoB = new SlotsPromo();
		PromoOOC = new SlotsPromo();
		PromoMachine = new SlotsPromo();
		PromoThanks = new List<SlotsPromo>();
		// Assigned last, so Instance exposes the component only once its objects are built.
		_instance = this;
	}
	void OnApplicationQuit()
	{
		SaveData();
	}
	void OnApplicationPause()
	{
		// SavedScore is refreshed by LoadData and SaveData, so pausing writes to disk only when
		// the chip balance moved since the last load or save.
		if (SavedScore != Player.Chips)
		{
			SaveData();
		}
	}

	/// <summary>
	/// Runs the launch sequence: reads the saved launch count, seeds a fresh player or loads the
	/// saved one, bumps the count, applies the language, then saves at once so the new count
	/// persists. StartingChips is used as it stands when this runs.
	/// </summary>
	public void SetData()
	{
		GameData.TotalLaunches = SaveManager.GetInt("TotalLaunches", 0);
		// Clamping keeps the stored count small: a saved 5 becomes 2, then 3 after the increment,
		// and every later launch stores 3 again.
		if (GameData.TotalLaunches > 1)
		{
			GameData.TotalLaunches = 2;
		}
		// Zero means nothing was ever saved; a new player gets StartingChips and machines 0 and 1,
		// and all unlock and readjust flags are marked as already done.
		if (GameData.TotalLaunches == 0)//First time
		{
			Player.Chips = GameData.StartingChips;
			if (OOCDEBUG)
			{
				Player.Chips = 0;
			}
			Player.UnlockedMachines = new List<int>();
			Player.UnlockedMachines.Add(0);
			Player.UnlockedMachines.Add(1);
			DogUnlockGiven = true;
			CatUnlockGiven = true;
			CupcakeMunchUnlockGiven = true;
			FarmUnlockGiven = true;
			AquaUnlockGiven = true;
			firstBonusGiven = 0;
			ReadjustedCatMachine = 1;
			ReadjustedAquaMachine = 1;
			lang = (int)LanguageManager.Instance.DefaultLanguage;
		}
		else
		{
			LoadData();
		}
		// Trace: first launch 0 becomes 1, which IsFirstLogin checks; second launch loads 1 and
		// stores 2.
		GameData.TotalLaunches = GameData.TotalLaunches + 1;//1st launch is 0, second launch is 1
		LanguageManager.Instance.Language = (Language)lang;
		SaveData();
	}


	/// <summary>
	/// True only during the session in which SetData took the first-time branch, since later
	/// launches store 2 or 3.
	/// </summary>
	public bool IsFirstLogin()
	{
		return GameData.TotalLaunches == 1;
	}

	public void ResetDailyBonusTime()
	{
		// Ticks are stored as a decimal string through SetLong, since SaveManager is only given
		// int and string values here.
		SetLong("DailyBonusTime", (ulong)DateTime.Now.Ticks);
		SaveManager.Save();
	}

	public bool IsDailyBonusReady()
	{
		// With the default 60 minutes the threshold is 60 × 600,000,000 = 36,000,000,000 ticks. If
		// the key was never written GetLong returns 0, so the bonus reads as ready.
		return DateTime.Now.Ticks - (long)GetLong("DailyBonusTime") >= DailyBonusMinutes * TimeSpan.TicksPerMinute;
	}

	/// <summary>
	/// Coroutine; PopupNoticeImageURL must be set before it starts. On a request error
	/// PopupNoticeImage keeps its previous value.
	/// </summary>
	public IEnumerator LoadPopupNoticeImage()
	{
		WWW www = new WWW(PopupNoticeImageURL);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
		{
			PopupNoticeImage = www.texture;
		}
		www.Dispose();
	}

	/// <summary>
	/// Reads the keys SaveData writes. Missing keys give 0, false or, for machines, the default
	/// list [0,1].
	/// </summary>
	public void LoadData()
	{
		Player.Level = SaveManager.GetInt("Level", 0);
		Player.MachinesToUnlock = SaveManager.GetInt("UnlockCount", 0);

		Player.Chips = GetLong("Chips");
		if (OOCDEBUG)
		{
			Player.Chips = 0;
		}
		// Recording the loaded balance means a pause right after loading triggers no save.
		SavedScore = Player.Chips;
		Player.Experience = GetLong("experience");
		Player.ExperienceTarget = GetLong("ExperienceTarget");
		Player.Spins = GetLong("Spins");

		// Sound mute flags come back from the 0/1 ints written by SetBool.
		Player.UnlockedMachines = GetList("Machines");
		GameData.SFXMute = GetBool("SFXMute");
		GameData.MusicMute = GetBool("MusicMute");

		lang = SaveManager.GetInt("Lang", 0);
	}

	/// <summary>
	/// Writes every persisted player field, TotalLaunches and the mute flags, then flushes with
	/// SaveManager.Save. Spins is read by LoadData but not written here.
	/// </summary>
	public void SaveData()
	{
		// Resetting the spin counter here means any save, not only one from CheckSpinsAndSave,
		// restarts the five-spin countdown.
		SaveSpinCount = 0;
		SavedScore = Player.Chips;

		SaveManager.SetInt("Level", Player.Level);
		SaveManager.SetInt("UnlockCount", Player.MachinesToUnlock);

		SetLong("Chips", Player.Chips);
		SetLong("experience", Player.Experience);
		SetLong("ExperienceTarget", Player.ExperienceTarget);
		SaveManager.SetInt("Lang", lang);


		SetList("Machines", Player.UnlockedMachines);

		SaveManager.SetInt("TotalLaunches", GameData.TotalLaunches);


		SetBool("SFXMute", GameData.SFXMute);
		SetBool("MusicMute", GameData.MusicMute);

		SaveManager.Save();
	}

	/// <summary>
	/// Only a stored 1 counts as true; a missing key or any other int gives false.
	/// </summary>
	bool GetBool(string key)
	{
		return SaveManager.GetInt(key, 0) == 1;
	}

	public void SetBool(string key, bool value)
	{
		int val = value ? 1 : 0;
		SaveManager.SetInt(key, val);
	}

	/// <summary>
	/// An empty or missing string yields 0; a stored value that is not a valid unsigned number
	/// makes ulong.Parse throw FormatException.
	/// </summary>
	ulong GetLong(string key)
	{
		string data = SaveManager.GetString(key, "");
		if (!string.IsNullOrEmpty(data))
		{
			return ulong.Parse(data);
		}

		return 0;
	}

	void SetLong(string key, ulong value)
	{
		SaveManager.SetString(key, value.ToString());
	}


	/// <summary>
	/// Parses the comma list written by SetList. Example: "2,5," splits into ["2","5",""], the
	/// empty entry is skipped, giving [2,5].
	/// </summary>
	List<int> GetList(string key)
	{
		string[] values = SaveManager.GetString(key, "").Split(',');
		List<int> vals = new List<int>();

		// A missing key splits into one empty entry, so the length test sends it to the default
		// starter machines; a saved empty list, stored as "", does the same.
		if (values.Length > 1)
		{
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] != "")
				{
					vals.Add(int.Parse(values[i]));
				}
			}
		}

		else
		{
			vals.Add(0);
			vals.Add(1);
		}

		return vals;
	}

	//old user, readjust machine selection
	List<int> GetReadjustList(string key)
	{
		// Same parsing as GetList, but indices 3 and above are shifted up by one: "0,1,3,7," gives
		// [0,1,4,8]; smaller values stay as they are.
		string[] values = SaveManager.GetString(key, "").Split(',');
		List<int> vals = new List<int>();
		if (values.Length > 1)
		{
			for (int i = 0; i < values.Length; i++)
			{
				if (values[i] != "")
				{
					int val = int.Parse(values[i]);
					if (val < 3)
					{
						vals.Add(val);
					}
					else
					{
						vals.Add(val + 1);
					}
				}
			}
		}
		else
		{
			vals.Add(0);
			vals.Add(1);
		}
		return vals;
	}

	/// <summary>
	/// Joins the values with commas; the branch condition holds for every index, so each value, the
	/// last included, is followed by a comma, e.g. [0,1] is stored as "0,1,".
	/// </summary>
	void SetList(string key, List<int> values)
	{
		string data = "";
		for (int i = 0; i < values.Count; i++)
		{
			data += values[i].ToString();

			if (i < values.Count + 1)
			{
				data += ",";
			}
		}

		SaveManager.SetString(key, data);
	}

	/// <summary>
	/// Converts an old save: clears the savedFirstRun flag, takes the old int experience, adds old
	/// chips to the current balance, flags levels for recalculation and unlocks machines 0 to
	/// numOfMachines−1.
	/// </summary>
	void MoveOldUserToNew()
	{
		SaveManager.SetInt("savedFirstRun", 0);

		Player.Experience = (ulong)SaveManager.GetInt("experiencepoints", 0);
		Player.Chips = Player.Chips + loadOldChips();

		//recalculate level
		CheckLevels = true;

		//all old machines give to old user
		List<int> m = new List<int>();
		// With numOfMachines at 12 this builds [0..11], stored as "0,1,…,11," before SaveData
		// writes it again.
		for (int i = 0; i < numOfMachines; i++)
		{
			m.Add(i);
		}
		SetList("Machines", m);
		Player.UnlockedMachines = m;
		SaveData();
	}

	/// <summary>
	/// Rebuilds a balance from two saved ints, the first counting millions. Example: chips1 = 2,
	/// chips2 = 500 gives (2 × 1,000,000 + 500) × 10 = 20,005,000.
	/// </summary>
	ulong loadOldChips()
	{
		int a = SaveManager.GetInt("chips1", 0);
		int b = SaveManager.GetInt("chips2", 0);
		ulong fullCoins = (((ulong)a * 1000000) + (ulong)(b)) * 10;
		return fullCoins;
	}

	public void SavePlayerName(string name)
	{
		PlayerName = name;
	}


	public void ResetTournaments()
	{
		CurrentTournamentID = "";
		Debug.Log("GameOn ResetTournaments");
	}

	/// <summary>
	/// Saves on every SaveSpinLimit-th call; with the limit at 5, calls one to four only count and
	/// the fifth writes and resets.
	/// </summary>
	public void CheckSpinsAndSave()
	{
		SaveSpinCount++;
		if (SaveSpinCount >= SaveSpinLimit)
		{
			SaveSpinCount = 0;
			SaveData();
		}
	}

	/// <summary>
	/// Persists only the language value, without the rest of SaveData.
	/// </summary>
	public void SaveLang()
	{
		SaveManager.SetInt("Lang", lang);
		SaveManager.Save();
	}

	/// <summary>
	/// Describes one promotion: its file name, image, target, button text and layout, SKU and ad
	/// pacing.
	/// </summary>
	public class SlotsPromo
	{
		private bool promoClaimed;
		private int promoVersion = 1;

		public string PromoFileName = "promo1.txt";
		public string PromoImageURL = "http://data.slots.example/android/adfiles/amazon/lospromotion_sale.png";
		public string PromoTargetURL = "";
		public string PromoAction = "BuyCoins";
		public string PromoButtonText = "Get Coins";
		public string PromoSKU = "los2017tvspecial06";

		public int PromoAmount;
		public int PromoButtonX;
		public int PromoButtonY = -200;
		public int PromoButtonWidth = 300;
		public int PromoButtonHeight = 100;
		public int AdCount = 0;
		public int EveryOtherAd = 2;
		public int PromoOn;
		public Texture2D PromoImage;
		public bool PromoIsLoaded = false;

		public SlotsPromo()
		{
			// Every instance reads the same "PromoClaimed" and "PromoVersion" keys, so Promo,
			// PromoB, PromoOOC and PromoMachine all start with the same claimed flag and version,
			// and a missing version reads as 0 rather than the field's default 1.
			int promoClaimedInt = SaveManager.GetInt("PromoClaimed", 0);
			promoClaimed = promoClaimedInt == 1;
			promoVersion = SaveManager.GetInt("PromoVersion", 0);
		}

		public bool PromoClaimed
		{
			get
			{
				return promoClaimed;
			}
			// Writes the shared key and flushes immediately, so the value survives a crash; other
			// already-built instances keep their old cached value.
			set
			{
				int promoClaim = value == true ? 1 : 0;
				SaveManager.SetInt("PromoClaimed", promoClaim);
				SaveManager.Save();
				promoClaimed = value;
			}
		}

		public int PromoVersion
		{
			get
			{
				return promoVersion;
			}
			set
			{
				SaveManager.SetInt("PromoVersion", value);
				SaveManager.Save();
				promoVersion = value;
			}
		}

		public IEnumerator SavePromoImageToFile(bool getNewPromoImage, string WhichPromo)
		{
			WWW www;
			if (getNewPromoImage)
			{
				www = new WWW(PromoImageURL);
				yield return www;

				if (string.IsNullOrEmpty(www.error))
				{
					PromoImage = www.texture;
					byte[] bytes = PromoImage.EncodeToPNG();
					// The file is written only when the download has no error, so a failed
					// download leaves any earlier cached image in place.
					File.WriteAllBytes(Application.persistentDataPath + "/Promo" + WhichPromo + ".png", bytes);
				}
			}
			else
			{
				string path = Application.persistentDataPath + "/Promo" + WhichPromo + ".png";
				www = new WWW("file:///" + path);
				yield return www;
				PromoImage = www.texture;
			}
			www.Dispose();
			// Set after either branch, whether or not an image was obtained, so it marks that
			// loading finished rather than that it succeeded.
			PromoIsLoaded = true;
		}
	}


	/// <summary>
	/// One banner entry: two link URLs, an image URL, and a cached image stored under
	/// persistentDataPath.
	/// </summary>
	public class Banner
	{
		private string bannerurl = "";
		private string bannertvurl = "";
		private string imageURL = "";
		private string BannerName = "Banner";
		private string BannerType = ".png";
		public Texture2D BannerImage;
		public bool BannerIsLoaded = false;

		public string BannerURL
		{
			get { return bannerurl; }
			set { bannerurl = value; }
		}

		public string BannerTVURL
		{
			get { return bannertvurl; }
			set { bannertvurl = value; }
		}

		public string ImageURL
		{
			get { return imageURL; }
			set { imageURL = value; }
		}

		/// <summary>
		/// Coroutine with the same download-or-cache flow as SavePromoImageToFile. The cache name
		/// is BannerName + index + BannerType, e.g. index 3 gives "Banner3.png", so each banner
		/// index must be unique.
		/// </summary>
		public IEnumerator GetBannerImageFromServerAndSave(int index, bool getNew)
		{
			WWW www;
			if (getNew)
			{
				www = new WWW(ImageURL);
				yield return www;

				if (string.IsNullOrEmpty(www.error))
				{
					BannerImage = www.texture;
					byte[] bytes = BannerImage.EncodeToPNG();
					File.WriteAllBytes(Application.persistentDataPath + "/" + BannerName + index.ToString() + BannerType, bytes);
				}
			}
			else
			{
				string path = Application.persistentDataPath + "/" + BannerName + index.ToString() + BannerType;
				www = new WWW("file:///" + path);
				yield return www;
				BannerImage = www.texture;
			}
			www.Dispose();
			BannerIsLoaded = true;
		}
	}

	/// <summary>
	/// Player state whose setters store the value and then invoke the matching delegate, if any,
	/// with the new value, so UI can subscribe to changes.
	/// </summary>
	public class SlotsPlayer
	{
		/// <summary>
		/// The player's chip balance
		/// </summary>
		private ulong chips;
		private ulong bet;
		private ulong lines;
		private ulong experience;
		private ulong lastWin;
		private ulong spins;
		private ulong largestWin;
		private int selectedMachine;
		private int level = 1;

		public ulong Spins
		{
			get { return spins; }
			set
			{
				spins = value;

				if (OnSpinsChanged != null)
				{
					OnSpinsChanged(spins);
				}
			}
		}
		public ulong Chips
		{
			get
			{
				return chips;
			}
			set
			{
				chips = value;

				if (OnChipsChanged != null)
				{
					OnChipsChanged(chips);
				}
			}
		}

		public ulong Bet
		{
			get
			{
				return bet;
			}
			set
			{
				bet = value;

				if (OnBetChanged != null)
				{
					OnBetChanged(bet);
				}
			}
		}

		public ulong Lines
		{
			get
			{
				return lines;
			}
			set
			{
				lines = value;

				if (OnLinesChanged != null)
				{
					OnLinesChanged(lines);
				}
			}
		}

		/// <summary>
		/// The currently selected machine based on the index in the list of all machines
		/// </summary>
		public int SelectedMachine
		{
			get
			{
				return selectedMachine;
			}
			set
			{
				selectedMachine = value;

				if (OnMachineChanged != null)
				{
					OnMachineChanged(selectedMachine);
				}
			}
		}

		/// <summary>
		/// The number of coins won on the last play
		/// </summary>
		public ulong LastWin
		{
			get
			{
				return lastWin;
			}
			set
			{
				lastWin = value;

				// Raising largestWin here keeps it at the highest LastWin ever assigned; lower
				// wins leave it unchanged.
				if (lastWin > largestWin)
				{
					largestWin = lastWin;
				}

				if (OnLastWinChanged != null)
				{
					OnLastWinChanged(lastWin);
				}
			}
		}

		public ulong Experience
		{
			get { return experience; }
			set
			{
				experience = value;

				if (OnExperienceChanged != null)
				{
					OnExperienceChanged(experience);
				}
			}
		}

		/// <summary>
		/// Unlike the other properties, setting this fires no delegate.
		/// </summary>
		public ulong LargestWin
		{
			get { return largestWin; }
			set
			{
				largestWin = value;
			}
		}

		public int Level
		{
			get { return level; }
			set
			{
				level = value;

				if (OnLevelChanged != null)
				{
					OnLevelChanged(level);
				}
			}
		}




		public ulong TotalChipsWon;
		public ulong TotalSpinsWon;
		public ulong TotalFreeSpins;
		public ulong FreeSpins;
		public ulong TotalBet;



		public delegate void ChipsDelegate(ulong coins);
		public delegate void BetDelegate(ulong bet);
		public delegate void SpinsDelegate(ulong spins);
		public delegate void LinesDelegate(ulong lines);
		public delegate void ExperienceDelegate(ulong xp);
		public delegate void SelectMachineDelegate(int machine);
		public delegate void LastWinDelegate(ulong lastWin);
		public delegate void LevelDelegate(int level);

		public List<int> UnlockedMachines;

		public ulong ExperienceTarget = 100;
		public int MachinesToUnlock;
		public string UserGUID;




		public SpinsDelegate OnSpinsChanged;
		public ChipsDelegate OnChipsChanged;
		public BetDelegate OnBetChanged;
		public LinesDelegate OnLinesChanged;
		public SelectMachineDelegate OnMachineChanged;
		public LastWinDelegate OnLastWinChanged;
		public ExperienceDelegate OnExperienceChanged;
		public LevelDelegate OnLevelChanged;
	}

	public class Codes
	{
		public int chips;
		public string code = "";
	}

	/// <summary>
	/// Game-wide settings; versionNumber is fixed by the constructor, and TotalLaunches and the
	/// mute flags are saved by SaveData.
	/// </summary>
	public class SlotsGameData
	{
		private int versionNumber;
		public ulong StartingChips;
		public int TotalLaunches;
		public bool SFXMute;
		public bool MusicMute;

		public SlotsGameData()
		{
			versionNumber = 777065;
		}

		public int VersionNumber
		{
			get
			{
				return versionNumber;
			}
			set
			{
				versionNumber = value;
			}
		}
	}

	/// <summary>
	/// Values start at 1, so a zero PromoType matches no member; CurrentPromo defaults to Launch.
	/// </summary>
	public enum PromoType
	{
		Launch = 1,
		OutOfChips = 2,
		SelectMachine = 3,
		VIP = 4,
	}
}
