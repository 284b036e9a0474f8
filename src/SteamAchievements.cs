/*
 * Connects game progress to Steam stats, achievements and a leaderboard through one component that
 * survives scene loads. OnEnable registers the Steamworks callbacks and starts a leaderboard
 * lookup. Update asks Steam for the user's current stats, and it sends pending changes only after
 * OnUserStatsReceived has marked those stats valid. CheckAchievements reads progress from
 * AchievementManager, Train and GameController, and UnlockAchievement marks entries in
 * m_Achievements and sets m_bStoreStats for the next Update. The CallResult handlers cache
 * leaderboard handles in fields, which UploadScoreToLeaderboard, GetLeaderboard and the Render
 * debug GUI then read.
 */
using UnityEngine;
using Steamworks;

//-----------------------------------------------------------------------------
// Purpose: Example for how to use Steam achievements in Unity
//-----------------------------------------------------------------------------
public class SteamAchievements : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake to run. Any later copy destroys its own GameObject, so Instance keeps
	/// returning this first component.
	/// </summary>
	private static SteamAchievements instance;
	//was achievements saved
	private bool m_bStoreStats;

	//steamID related
	private CGameID m_GameID;
	/// <summary>
	/// Becomes true once RequestCurrentStats returns true, which stops Update from asking again.
	/// OnEnable clears it so the request is made again after re-enabling.
	/// </summary>
	private bool m_bRequestedStats;
	/// <summary>
	/// Set only by OnUserStatsReceived on an OK result for this game. Until then Update returns
	/// before any pending StoreStats, so unlocks wait.
	/// </summary>
	private bool m_bStatsValid;


	private float m_flGameFeetTraveled = 0.0f;
	private float m_ulTickCountGameStart = 0.0f;
	private double m_flGameDurationSeconds = 0.0f;

	private int m_nTotalGamesPlayed = 0;
	private int m_nTotalNumWins = 0;
	private int m_nTotalNumLosses = 0;
	private float m_flTotalFeetTraveled = 0;
	private float m_flMaxFeetTraveled = 0;
	private float m_flAverageSpeed = 0;

	//leaderboard
	private SteamLeaderboard_t m_SteamLeaderboard;
	/// <summary>
	/// Handle of the most recent score download, written by OnLeaderboardScoresDownloaded and read
	/// by Render's GetDownloadedLeaderboardEntry button.
	/// </summary>
	private SteamLeaderboardEntries_t m_SteamLeaderboardEntries;

	// Callbacks:
	private CallResult<LeaderboardFindResult_t> OnLeaderboardFindResultCallResult;
	/// <summary>
	/// Created in OnEnable. Each Set call binds a returned SteamAPICall_t to the matching handler
	/// below, so one handler serves every call of its kind.
	/// </summary>
	private CallResult<LeaderboardScoresDownloaded_t> OnLeaderboardScoresDownloadedCallResult;
	private CallResult<LeaderboardScoreUploaded_t> OnLeaderboardScoreUploadedCallResult;
	private CallResult<LeaderboardUGCSet_t> OnLeaderboardUGCSetCallResult;

    /// <summary>
    /// Returns null until some instance's Awake has run.
    /// </summary>
    public static SteamAchievements Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Singleton guard. A duplicate returns right after Destroy, so only the first instance reaches
    /// DontDestroyOnLoad and persists across scenes.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

	/// <summary>
	/// Each member name is turned into a string by ToString and passed to SetAchievement and
	/// GetAchievement as the Steam API name. Renaming a member therefore changes which Steam
	/// achievement it addresses.
	/// </summary>
	private enum Achievement : int {
		Test,					//Story Chapter 1
		TheJourney,			//Story Chapter 2
		HappyNewYear,		//Story Chapter 3
		TheFall,			//Story Chapter 4
		TheEnd,				//Completed Story
		SelflessIndividual,	//Helped 5 People in Story mode
		LiberatorOfThePeople,	//Helped 10 People
		GoodSamaritan,			//Helped 15 People
		Rescuer,				//Helped 20 People
		SaviourOfThePeople,		//Helped 25 People
		TheRealMVP,				//Helped 30 People
		TopCraftsman,			//Crafted an item
		GreatCraftsman,			//Crafted 5 items
		MasterCraftsman,		//Crafted all the items
		TopChef,				//Cooked a Meal
		GreatChef,				//Cooked 5 Meals
		MasterChef,				//Cooked all the Meals
		CheeseParer,			//Upgraded Fuel Efficiency
		EfficientStrategist,	//Upgrade seats in Train
		MoarStuff,				//Upgrade Inventory Slots
		UltimatePennyPincher,	//Max upgrade the Fuel Efficiency
		Overcrowded,			//Max upgrade the Seats
		Hoarder,				//Max Upgrade the Inventory Slots
		Collector,				//Scavenged first City
		Gatherer,				//Scavenged 5 Cities
		OperationSquirrel,		//Scavenged 10 Cities
		ThoroughScavenger,		//Scavenged all the City Prefabs
		//from here on, they are part of Sand box.
		RescueAid,				//Helping 5 People in Sandbox
		LifeSaver,				//Helping 10 People in Sandbox
		CommunityHelper,		//Helping 20 People in Sandbox
		RescueSpecialist,		//Helping 50 People in Sandbox
		LeaderboardChaser		//Helping 75 People in Sandbox
    }


    /// <summary>
    /// CheckAchievements and Render walk this array and OnUserStatsReceived refreshes it, so an
    /// enum member with no entry here is never checked, shown or loaded. The names and descriptions
    /// given here are replaced by Steam's text whenever GetAchievement succeeds.
    /// </summary>
    private Achievement_t[] m_Achievements = new Achievement_t[] {
        new Achievement_t(Achievement.Test, "This is a Test", "Complete Chapter 1 in Story Mode"),
        new Achievement_t(Achievement.TheJourney, "The Journey", "Complete Chapter 2 in Story Mode"),
        new Achievement_t(Achievement.HappyNewYear, "Happy New Year", "Complete Chapter 3 in Story Mode"),
        new Achievement_t(Achievement.TheFall, "The Fall", "Complete Chapter 4 in Story Mode"),
        new Achievement_t(Achievement.TheEnd, "The End", "Complete the Story Mode"),
        new Achievement_t(Achievement.SelflessIndividual, "Selfless Individual", "Help 5 Survivors in the Story Mode"),
        new Achievement_t(Achievement.LiberatorOfThePeople, "Liberator of the People", "Help 10 Survivors in the Story Mode"),
        new Achievement_t(Achievement.GoodSamaritan, "Good Samaritan", "Help 15 Survivors in the Story Mode"),
        new Achievement_t(Achievement.Rescuer, "Rescuer", "Help 20 Survivors in the Story Mode"),
        new Achievement_t(Achievement.SaviourOfThePeople, "Saviour of the people", "Help 25 Survivors in the Story Mode"),
        new Achievement_t(Achievement.TheRealMVP, "The Real MVP", "Help 30 Survivors in the Story Mode"),
        new Achievement_t(Achievement.TopCraftsman, "Top Craftsman", "Craft an Item in the Story Mode"),
        new Achievement_t(Achievement.GreatCraftsman, "Great Craftsman", "Craft 5 items in the Story Mode"),
        new Achievement_t(Achievement.MasterCraftsman, "Master Craftsman", "Craft all the items in the Story Mode"),
        new Achievement_t(Achievement.TopChef, "Top Chef", "Cook a Meal in the Story Mode"),
        new Achievement_t(Achievement.GreatChef, "Great Chef", "Cook 5 Meals in the Story Mode"),
        new Achievement_t(Achievement.MasterChef, "Master Chef", "Cook 10 Meals in the Story Mode"),
        new Achievement_t(Achievement.CheeseParer, "Cheese-Parer", "Upgrade the Fuel efficiency in the Story Mode"),
        new Achievement_t(Achievement.EfficientStrategist, "Efficient Strategist", "Upgrade Passenger Seating in the Story Mode"),
        new Achievement_t(Achievement.MoarStuff, "MOAR STUFFF!!!", "Upgrade Inventory Slots in the Story Mode"),
        new Achievement_t(Achievement.UltimatePennyPincher, "Ultimate Penny Pincher", "Max upgrade the Fuel Efficiency in the Story Mode"),
        new Achievement_t(Achievement.Overcrowded, "Overcrowded", "Max Upgrade the Passenger Seating in the Story Mode"),
        new Achievement_t(Achievement.Hoarder, "Hoarder", "Max Upgrade the Inventory Slots in the Story Mode"),
        new Achievement_t(Achievement.Collector, "Collector", "Scavenge a City in the Story Mode"),
        new Achievement_t(Achievement.Gatherer, "Gatherer", "Scavenge 5 Cities in the Story Mode"),
        new Achievement_t(Achievement.OperationSquirrel, "Operation Squirrel", "Scavenge 10 Cities in the Story Mode"),
        new Achievement_t(Achievement.ThoroughScavenger, "Thorough Scavenger", "Scavenge all the Cities in the Story Mode"),
        new Achievement_t(Achievement.RescueAid, "Rescue Aid", "Help 5 Survivors in the Sandbox Mode"),
        new Achievement_t(Achievement.LifeSaver, "Life Saver", "Help 10 Survivors in the Sandbox Mode"),
        new Achievement_t(Achievement.CommunityHelper, "Community Helper", "Help 20 Survivors in the Sandbox Mode"),
        new Achievement_t(Achievement.RescueSpecialist, "Rescue Specialist", "Help 50 Survivors in the Sandbox Mode"),
        new Achievement_t(Achievement.LeaderboardChaser, "Leaderboard Chaser", "Help 75 Survivors in the Sandbox Mode"),
    };

    /// <summary>
    /// Mutable per-achievement record shared by the checking, unlocking, loading and drawing code.
    /// m_bAchieved starts false and is later set from Steam or by UnlockAchievement.
    /// </summary>
    private class Achievement_t
    {
        public Achievement m_eAchievementID;
        public string m_strName;
        public string m_strDescription;
        /// <summary>
        /// Kept as a field because OnUserStatsReceived passes it as an out argument to
        /// GetAchievement.
        /// </summary>
        public bool m_bAchieved;

        /// <summary>
        /// Creates an Achievement. You must also mirror the data provided here in https://partner.steamgames.com/apps/achievements/yourappid
        /// </summary>
        /// <param name="achievementID">The "API Name Progress Stat" used to uniquely identify the achievement.</param>
        /// <param name="name">The "Display Name" that will be shown to players in game and on the Steam Community.</param>
        /// <param name="desc">The "Description" that will be shown to players in game and on the Steam Community.</param>
        public Achievement_t(Achievement achievementID, string name, string desc)
        {
            m_eAchievementID = achievementID;
            m_strName = name;
            m_strDescription = desc;
            m_bAchieved = false;
        }
    }

	/// <summary>
	/// Without Steam this returns at once, leaving no callbacks registered and m_GameID at its
	/// default. Otherwise it registers the three stats callbacks, resets the request flags so
	/// Update asks for stats again, creates the four CallResults and starts an asynchronous
	/// leaderboard lookup.
	/// </summary>
	void OnEnable() {
		if (!SteamManager.Initialized)
			return;

		// Cache the GameID for use in the Callbacks
		m_GameID = new CGameID(SteamUtils.GetAppID());

		// The Callback objects are kept in the fields declared below. OnUserStatsReceived,
		// OnUserStatsStored and OnAchievementStored run when Steam posts those results.
		m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

		// These need to be reset to get the stats upon an Assembly reload in the Editor.
		m_bRequestedStats = false;
		m_bStatsValid = false;

		// Requst leaderboard data
		OnLeaderboardFindResultCallResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
		OnLeaderboardScoresDownloadedCallResult = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardScoresDownloaded);
		OnLeaderboardScoreUploadedCallResult = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
		OnLeaderboardUGCSetCallResult = CallResult<LeaderboardUGCSet_t>.Create(OnLeaderboardUGCSet);

		// The lookup is asynchronous. Until OnLeaderboardFindResult stores a found handle,
		// m_SteamLeaderboard keeps its default value, which Render compares against handle 0.
		SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard("Levels Completed");
		OnLeaderboardFindResultCallResult.Set(hSteamAPICall);
		Debug.Log("SteamUserStats.FindLeaderboard(\"Levels Completed\") : " + hSteamAPICall);
	}

	// Callbacks
	protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserStatsStored_t> m_UserStatsStored;
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;

  /// <summary>
  /// Runs every frame. First it keeps calling RequestCurrentStats until that returns true. It then
  /// does nothing more until m_bStatsValid is set, and after that it sends stats whenever
  /// m_bStoreStats is pending.
  /// </summary>
  void Update() {

		if (!SteamManager.Initialized)
			return;

		if (!m_bRequestedStats)
		{
			// Is Steam Loaded? if no, can't get stats, done
			if (!SteamManager.Initialized)
			{
				m_bRequestedStats = true;
				return;
			}

			// If yes, request our stats
			bool bSuccess = SteamUserStats.RequestCurrentStats();

			// This function should only return false if we weren't logged in, and we already checked that.
			// But handle it being false again anyway, just ask again later.
			m_bRequestedStats = bSuccess;
		}

		// Unlocks that were made before Steam's stats arrived stay pending here and are sent on
		// the first frame after OnUserStatsReceived succeeds.
		if (!m_bStatsValid)
			return;

		// Update Steam if needed
		if (m_bStoreStats) {
			// Already set any achievements in UnlockAchievement

			// Store stats in the Steam database
			bool bSuccess = SteamUserStats.StoreStats();
			m_bStoreStats = !bSuccess; // If this failed, we never sent anything to the server, try
									   // again later.
	}

	}
	/// <summary>
	/// Writes AchievementManager.CompletedChapter into the "CompletedChapter" stat in Steam's local
	/// cache. It reaches the server only when SteamUserStats.StoreStats is called, either from
	/// Update while m_bStoreStats is set or at the end of CheckAchievements.
	/// </summary>
	public void StoreStats() {
		if (!SteamManager.Initialized)
			return; // Steamworks is not initialized

        SteamUserStats.SetStat("CompletedChapter", AchievementManager.CompletedChapter);
	}
    /// <summary>
    /// Copies the "CompletedChapter" stat from Steam into AchievementManager. Steam has the user's
    /// stats only after RequestCurrentStats completes, so this is meaningful after
    /// OnUserStatsReceived has set m_bStatsValid.
    /// </summary>
    public void LoadStats() {
        if (!SteamManager.Initialized)
            return; // Steamworks is not initialized

        int Chapter;
        SteamUserStats.GetStat("CompletedChapter", out Chapter);
        AchievementManager.CompletedChapter = Chapter;
    }
	/// <summary>
	/// Tests every entry not yet achieved against its condition and unlocks those that pass.
	/// Entries already achieved are skipped, so repeated calls never set the same achievement
	/// twice. The loop order does not matter because each case reads only shared progress values.
	/// </summary>
	public void CheckAchievements() {
		if (!SteamManager.Initialized)
			return; // Steamworks is not initialized

		foreach (Achievement_t achievement in m_Achievements)
		{
			if (achievement.m_bAchieved)
				continue;
			switch (achievement.m_eAchievementID)
			{
			// The chapter cases are cumulative. With CompletedChapter at 3, one pass unlocks Test,
			// TheJourney and HappyNewYear, while TheFall waits for 4 and TheEnd for 5.
			case Achievement.Test:
                    if (AchievementManager.CompletedChapter >= 1)
					{
						UnlockAchievement(achievement);
					}
					break;
			case Achievement.TheJourney:
                    if (AchievementManager.CompletedChapter >= 2)
					{
						UnlockAchievement(achievement);
					}
					break;
			case Achievement.HappyNewYear:
                    if (AchievementManager.CompletedChapter >= 3)
					{
						UnlockAchievement(achievement);
					}
					break;
			case Achievement.TheFall:
                    if (AchievementManager.CompletedChapter >= 4)
					{
						UnlockAchievement(achievement);
					}
					break;
			case Achievement.TheEnd:
                    if (AchievementManager.CompletedChapter >= 5)
					{
						UnlockAchievement(achievement);
					}
					break;
			// Story rescue tiers require Story mode and a live Train.Instance, and count
			// savedPassengers at the moment of the call. With 12 saved, SelflessIndividual and
			// LiberatorOfThePeople unlock and GoodSamaritan waits for 15.
			case Achievement.SelflessIndividual:
				if (GameController.CurrentGameMode == GameController.GameMode.Story)
				{
					if (Train.Instance != null && Train.Instance.savedPassengers.Count >= 5)
					{
						UnlockAchievement(achievement);
					}
				}
				break;
			case Achievement.LiberatorOfThePeople:
                    if (GameController.CurrentGameMode == GameController.GameMode.Story)
                    {
                        if (Train.Instance != null && Train.Instance.savedPassengers.Count >= 10)
                        {
                            UnlockAchievement(achievement);
                        }
                    }
					break;
			case Achievement.GoodSamaritan:
                    if (GameController.CurrentGameMode == GameController.GameMode.Story)
                    {
                        if (Train.Instance != null && Train.Instance.savedPassengers.Count >= 15)
                        {
                            UnlockAchievement(achievement);
                        }
                    }
					break;
			case Achievement.Rescuer:
                    if (GameController.CurrentGameMode == GameController.GameMode.Story)
                    {
                        if (Train.Instance != null && Train.Instance.savedPassengers.Count >= 20)
                        {
                            UnlockAchievement(achievement);
                        }
                    }
					break;
			case Achievement.SaviourOfThePeople:
                    if (GameController.CurrentGameMode == GameController.GameMode.Story)
                    {
                        if (Train.Instance != null && Train.Instance.savedPassengers.Count >= 25)
                        {
                            UnlockAchievement(achievement);
                        }
                    }
					break;
			case Achievement.TheRealMVP:
                    if (GameController.CurrentGameMode == GameController.GameMode.Story)
                    {
                        if (Train.Instance != null && Train.Instance.savedPassengers.Count >= 30)
                        {
                            UnlockAchievement(achievement);
                        }
                    }
					break;
			// The crafting, cooking, upgrade and scavenging cases check no game mode. They unlock
			// from AchievementManager values alone, here at 1, 5 and 10 crafted items.
			case Achievement.TopCraftsman:
				if (AchievementManager.itemsCrafted.Count >= 1)
					{
					UnlockAchievement(achievement);
					}
					break;
			case Achievement.GreatCraftsman:

				if (AchievementManager.itemsCrafted.Count >= 5)
					{
					UnlockAchievement(achievement);
					}
					break;
			case Achievement.MasterCraftsman:
				if (AchievementManager.itemsCrafted.Count >= 10)
					{
					UnlockAchievement(achievement);
					}
					break;
			// The cooking tiers use the count of itemsCooked at 1, 5 and 23.
			case Achievement.TopChef:
				if (AchievementManager.itemsCooked.Count >= 1)
                    {
                        UnlockAchievement(achievement);
                    }
					break;
			case Achievement.GreatChef:
				if (AchievementManager.itemsCooked.Count >= 5)
                    {
                        UnlockAchievement(achievement);
                    }
					break;
			case Achievement.MasterChef:
				if (AchievementManager.itemsCooked.Count >= 23)
                    {
                        UnlockAchievement(achievement);
                    }
					break;
			// The upgrade cases read boolean flags. Each one unlocks on the first check after its
			// flag becomes true.
			case Achievement.CheeseParer:
				if (AchievementManager.UpgradedFuel)
                    {
                        UnlockAchievement(achievement);
                    }
					break;
			case Achievement.EfficientStrategist:
				if (AchievementManager.UpgradedSeats)
                    {
                        UnlockAchievement(achievement);
                    }
					break;

			case Achievement.MoarStuff:
				if (AchievementManager.UpgradedInventory)
                    {
                        UnlockAchievement(achievement);
                    }
					break;
			case Achievement.UltimatePennyPincher:
				if (AchievementManager.MaxedFuel)
                    {
                        UnlockAchievement(achievement);
                    }
					break;
			case Achievement.Overcrowded:
				if (AchievementManager.MaxedSeats)
                    {
                        UnlockAchievement(achievement);
                    }
					break;
			case Achievement.Hoarder:
				if (AchievementManager.MaxedInventory)
                    {
                        UnlockAchievement(achievement);
                    }
					break;
			// The scavenging tiers use the count of citiesScavenged at 1, 5, 10 and 21.
			case Achievement.Collector:
				if (AchievementManager.citiesScavenged.Count >= 1)
                    {
                        UnlockAchievement(achievement);
                    }
					break;
			case Achievement.Gatherer:
				if (AchievementManager.citiesScavenged.Count >= 5)
                    {
                        UnlockAchievement(achievement);
                    }
					break;
			case Achievement.OperationSquirrel:
				if (AchievementManager.citiesScavenged.Count >= 10)
                    {
                        UnlockAchievement(achievement);
                    }
					break;
			case Achievement.ThoroughScavenger:
				if (AchievementManager.citiesScavenged.Count >= 21)
                    {
                        UnlockAchievement(achievement);
                    }
					break;
			// Sandbox rescue tiers need Sandbox mode, with thresholds of 5, 10, 20, 50 and 75. For
			// example, 60 saved passengers unlocks RescueAid, LifeSaver, CommunityHelper and
			// RescueSpecialist in one pass.
			case Achievement.RescueAid:
                if (GameController.CurrentGameMode == GameController.GameMode.Sandbox)
                {
                    if (Train.Instance != null && Train.Instance.savedPassengers.Count >= 5)
                    {
                        UnlockAchievement(achievement);
                    }
                }
					break;
			case Achievement.LifeSaver:
                if (GameController.CurrentGameMode == GameController.GameMode.Sandbox)
                {
                    if (Train.Instance != null && Train.Instance.savedPassengers.Count >= 10)
                    {
                        UnlockAchievement(achievement);
                    }
                }
					break;
			case Achievement.CommunityHelper:
                if (GameController.CurrentGameMode == GameController.GameMode.Sandbox)
                {
                    if (Train.Instance != null && Train.Instance.savedPassengers.Count >= 20)
                    {
                        UnlockAchievement(achievement);
                    }
                }
					break;
			case Achievement.RescueSpecialist:
                if (GameController.CurrentGameMode == GameController.GameMode.Sandbox)
                {
                    if (Train.Instance != null && Train.Instance.savedPassengers.Count >= 50)
                    {
                        UnlockAchievement(achievement);
                    }
                }
					break;
			case Achievement.LeaderboardChaser:
                if (GameController.CurrentGameMode == GameController.GameMode.Sandbox)
                {
                    if (Train.Instance != null && Train.Instance.savedPassengers.Count >= 75)
                    {
                        UnlockAchievement(achievement);
                    }
                }
					break;
			}
		}
			// Runs after every pass, whether or not anything was unlocked, and sends all values
			// set so far. m_bStoreStats stays set, so Update also stores once the stats are valid.
			SteamUserStats.StoreStats();
		}

    /// <summary>
    /// Marks the local entry so later checks skip it and Render shows it, records the achievement
    /// in Steam's local cache under the enum name, and sets the pending flag that Update acts on.
    /// </summary>
    private void UnlockAchievement(Achievement_t achievement) {
        achievement.m_bAchieved = true;

        // mark it down
        SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());

        // Store stats end of frame
        m_bStoreStats = true;
    }

	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	private void OnUserStatsReceived(UserStatsReceived_t pCallback) {
		// Reached from the registered callback and also directly from OnUserStatsStored. It
		// ignores results for other game IDs. On OK it marks the stats valid and reloads each
		// entry from Steam. On any other result m_bStatsValid keeps its value and
		// m_bRequestedStats stays true, so Update neither re-requests nor stores.
		if (!SteamManager.Initialized)
			return;

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID) {
			if (EResult.k_EResultOK == pCallback.m_eResult) {
				Debug.Log("Received stats and achievements from Steam\n");

				m_bStatsValid = true;

                // load achievements
                foreach (Achievement_t ach in m_Achievements) {
                    // The out argument writes straight into the entry, so any local m_bAchieved
                    // value is replaced by Steam's state for that achievement.
                    bool ret = SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
                    if (ret) {
                        // Reads Steam's "name" and "desc" display attributes, which replace the
                        // strings passed to the constructor.
                        ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
                        ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
                    } else {
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
                    }
                }
            } else {
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	private void OnUserStatsStored(UserStatsStored_t pCallback) {
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID) {
			// OK only logs. InvalidParam builds a synthetic OK callback for this game and calls
			// OnUserStatsReceived, which reloads every achievement flag from Steam. Other results
			// are logged only; Update already cleared m_bStoreStats when StoreStats returned true,
			// so nothing is retried automatically.
			if (EResult.k_EResultOK == pCallback.m_eResult) {
				Debug.Log("StoreStats - success");
			} else if (EResult.k_EResultInvalidParam == pCallback.m_eResult) {
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				Debug.Log("StoreStats - some failed to validate");
				// Fake up a callback here so that we re-load the values.
				UserStatsReceived_t callback = new UserStatsReceived_t();
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong)m_GameID;
				OnUserStatsReceived(callback);
			} else {
				Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored
	//-----------------------------------------------------------------------------
	private void OnAchievementStored(UserAchievementStored_t pCallback) {
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID) {
			// A maximum progress of zero means a full unlock. A nonzero value is a progress
			// notification that carries the current and maximum counts.
			if (0 == pCallback.m_nMaxProgress) {
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			} else {
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");

			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: Display the user's stats and achievements
	//-----------------------------------------------------------------------------
	public void Render() {
		// Builds an immediate-mode GUI. GUILayout calls work only during Unity's OnGUI pass, so
		// this must be called from an OnGUI method.
		if (!SteamManager.Initialized) {
			GUILayout.Label("Steamworks not Initialized");
			return;
		}

		GUILayout.Label("m_ulTickCountGameStart: " + m_ulTickCountGameStart);
		GUILayout.Label("m_flGameDurationSeconds: " + m_flGameDurationSeconds);

		GUILayout.Space(10);
		GUILayout.Label("NumGames: " + m_nTotalGamesPlayed);
		GUILayout.Label("AverageSpeed: " + m_flAverageSpeed);

		GUILayout.Label("m_SteamLeaderboard: " + m_SteamLeaderboard);
		GUILayout.Label("m_SteamLeaderboardEntries: " + m_SteamLeaderboardEntries);

		// GUILayout.Button returns true on the click. Each button block starts one asynchronous
		// Steam call and binds it to the matching CallResult, whose handler stores or logs the
		// result later.
		if (GUILayout.Button("FindOrCreateLeaderboard(\"Sandbox Mode\", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric)")) {
			SteamAPICall_t hSteamAPICall = SteamUserStats.FindOrCreateLeaderboard("Sandbox Mode", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
			OnLeaderboardFindResultCallResult.Set(hSteamAPICall);
            Debug.Log("SteamUserStats.FindOrCreateLeaderboard(\"Sandbox Mode\", " + ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending + ", " + ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric + ") : " + hSteamAPICall);
		}
		if (GUILayout.Button("FindLeaderboard(\"Levels Completed \")")) {
			SteamAPICall_t hSteamAPICall = SteamUserStats.FindLeaderboard("Sandbox Mode");
			OnLeaderboardFindResultCallResult.Set(hSteamAPICall);
			Debug.Log("SteamUserStats.FindLeaderboard(\"Sandbox Mode\") : " + hSteamAPICall);
		}

		// Handle 0 is treated as "no leaderboard yet". The else branch draws the same four labels
		// with no values, so the layout keeps the same shape either way.
		if (m_SteamLeaderboard != new SteamLeaderboard_t(0)) {
			GUILayout.Label("GetLeaderboardName(m_SteamLeaderboard) : " + SteamUserStats.GetLeaderboardName(m_SteamLeaderboard));
			GUILayout.Label("GetLeaderboardEntryCount(m_SteamLeaderboard) : " + SteamUserStats.GetLeaderboardEntryCount(m_SteamLeaderboard));
			GUILayout.Label("GetLeaderboardSortMethod(m_SteamLeaderboard) : " + SteamUserStats.GetLeaderboardSortMethod(m_SteamLeaderboard));
			GUILayout.Label("GetLeaderboardDisplayType(m_SteamLeaderboard) : " + SteamUserStats.GetLeaderboardDisplayType(m_SteamLeaderboard));
		} else {
			GUILayout.Label("GetLeaderboardName(m_SteamLeaderboard) : ");
			GUILayout.Label("GetLeaderboardEntryCount(m_SteamLeaderboard) : ");
			GUILayout.Label("GetLeaderboardSortMethod(m_SteamLeaderboard) : ");
			GUILayout.Label("GetLeaderboardDisplayType(m_SteamLeaderboard) : ");
		}

		// Requests global ranks 1 through 5. The resulting entries handle is cached by
		// OnLeaderboardScoresDownloaded.
		if (GUILayout.Button("DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 5)")) {
			SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 5);
			OnLeaderboardScoresDownloadedCallResult.Set(hSteamAPICall);
			Debug.Log("SteamUserStats.DownloadLeaderboardEntries(" + m_SteamLeaderboard + ", " + ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal + ", " + 1 + ", " + 5 + ") : " + hSteamAPICall);
		}

		if (GUILayout.Button("DownloadLeaderboardEntriesForUsers(m_SteamLeaderboard, Users, Users.Length)")) {
			// A one-element array holding only the signed-in user's ID, so the download covers
			// just that user's row.
			CSteamID[] Users = { SteamUser.GetSteamID() };
			SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntriesForUsers(m_SteamLeaderboard, Users, Users.Length);
			OnLeaderboardScoresDownloadedCallResult.Set(hSteamAPICall);
			Debug.Log("SteamUserStats.DownloadLeaderboardEntriesForUsers(" + m_SteamLeaderboard + ", " + Users + ", " + Users.Length + ") : " + hSteamAPICall);
		}

		// Default entry that GetDownloadedLeaderboardEntry overwrites through its out parameter
		// when its button is clicked.
		LeaderboardEntry_t leaderboardEntry = new LeaderboardEntry_t();

		if (GUILayout.Button("GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, 0, out LeaderboardEntry, null, 0)")) {
			// Reads index 0 of the last downloaded entry set. The null buffer with length 0 asks
			// for no detail values.
			bool success = SteamUserStats.GetDownloadedLeaderboardEntry(m_SteamLeaderboardEntries, 0, out leaderboardEntry, null, 0);
			Debug.Log("SteamUserStats.GetDownloadedLeaderboardEntry(" + m_SteamLeaderboardEntries + ", " + 0 + ", out LeaderboardEntry, " + ", " + 0 + ") : " + success + " -- " + leaderboardEntry);
		}

		if (GUILayout.Button("UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, (int)m_FeetTraveledStat, null, 0)")) {
			// Uploads a fixed score of 1 with ForceUpdate to the cached leaderboard handle.
			SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, 1, null, 0);
			OnLeaderboardScoreUploadedCallResult.Set(hSteamAPICall);
			Debug.Log("SteamUserStats.UploadLeaderboardScore(" + m_SteamLeaderboard + ", " + ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate + ", " + 1 + ", " + ", " + 0 + ") : " + hSteamAPICall);
		}

		if (GUILayout.Button("AttachLeaderboardUGC(m_SteamLeaderboard, UGCHandle_t.Invalid)")) {
			// Passes UGCHandle_t.Invalid as the content handle. OnLeaderboardUGCSet logs the
			// result.
			SteamAPICall_t hSteamAPICall = SteamUserStats.AttachLeaderboardUGC(m_SteamLeaderboard, UGCHandle_t.Invalid);
			OnLeaderboardUGCSetCallResult.Set(hSteamAPICall);
			Debug.Log("SteamUserStats.AttachLeaderboardUGC(" + m_SteamLeaderboard + ", " + UGCHandle_t.Invalid + ") : " + hSteamAPICall);
		}

		if (GUILayout.Button("UploadLeaderboardScore")) {
			UploadScoreToLeaderboard();
		}

		// Puts the achievement list in a 300-pixel-wide, 800-pixel-tall column on the right edge
		// of the screen. It must be closed by the EndArea below.
		GUILayout.BeginArea(new Rect(Screen.width - 300, 0, 300, 800));
        // achievements
        foreach (Achievement_t ach in m_Achievements) {
            GUILayout.Label(ach.m_eAchievementID.ToString());
            GUILayout.Label(ach.m_strName + " - " + ach.m_strDescription);
            GUILayout.Label("Achieved: " + ach.m_bAchieved);
            GUILayout.Space(20);

            // for testing, Check() will set the achievement
            if (GUILayout.Button("Check")) {
                UnlockAchievement(ach);

                // store immediately
                SteamUserStats.StoreStats();
            }
        }

		GUILayout.EndArea();
	}


	/// <summary>
	/// Uploads AchievementManager.PassengersRescued to whichever leaderboard handle
	/// OnLeaderboardFindResult last stored. OnLeaderboardScoreUploaded logs the outcome.
	/// </summary>
	public void UploadScoreToLeaderboard() {

		if (!SteamManager.Initialized)
			return; // Steamworks is not initialized

		// Update the leaderboard with the number of passengers rescued
		int score = AchievementManager.PassengersRescued;

		// Steamworks way of uploading the score to the leaderboard. k_ELeaderboardUploadScoreMethodForceUpdate will override the exising score.
		SteamAPICall_t hSteamAPICall = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate, score, null, 0);
		OnLeaderboardScoreUploadedCallResult.Set(hSteamAPICall);
		Debug.Log("SteamUserStats.UploadLeaderboardScore(" + m_SteamLeaderboard + ", " + ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate + ", " + score + ", " + ", " + 0 + ") : " + hSteamAPICall);
	}

	/// <summary>
	/// With k_ELeaderboardDataRequestGlobalAroundUser the range is relative to the user's own rank,
	/// so 0 to 100 asks for the user's row and up to 100 rows after it. The handle lands in
	/// m_SteamLeaderboardEntries through OnLeaderboardScoresDownloaded.
	/// </summary>
	public void GetLeaderboard() {
		if (!SteamManager.Initialized)
			return; // Steamworks is not initialized

		//After the score is uploaded we need to call Download leaderboard entries to get the leaderboard

		//parameters: SteamLeaderboard_t , ELEaderboardDataRequest , start , end
		OnLeaderboardScoresDownloadedCallResult.Set(SteamUserStats.DownloadLeaderboardEntries(m_SteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 0, 100));

	}




	//-----------------------------------------------------------------------------
	// Purpose: Leaderboard Info
	//			Uses the right modes to set up the Leaderboards that we will request
	//-----------------------------------------------------------------------------

	private void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure) {
		// Serves both the "Levels Completed" lookup from OnEnable and the "Sandbox Mode" lookups
		// from Render. Only a found result replaces m_SteamLeaderboard, so the last successful
		// lookup decides which board later uploads and downloads use.
		Debug.Log("[" + LeaderboardFindResult_t.k_iCallback + " - LeaderboardFindResult] - " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_bLeaderboardFound);
		if (pCallback.m_bLeaderboardFound != 0) {
			m_SteamLeaderboard = pCallback.m_hSteamLeaderboard;
		}
	}

	/// <summary>
	/// Every download overwrites the single cached entries handle, whichever request produced it.
	/// </summary>
	private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t pCallback, bool bIOFailure) {
		Debug.Log("[" + LeaderboardScoresDownloaded_t.k_iCallback + " - LeaderboardScoresDownloaded] - " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_hSteamLeaderboardEntries + " -- " + pCallback.m_cEntryCount);
		m_SteamLeaderboardEntries = pCallback.m_hSteamLeaderboardEntries;
	}

	/// <summary>
	/// Only logs. The new score and the rank values are not kept.
	/// </summary>
	private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure) {
		Debug.Log("[" + LeaderboardScoreUploaded_t.k_iCallback + " - LeaderboardScoreUploaded] - " + pCallback.m_bSuccess + " -- " + pCallback.m_hSteamLeaderboard + " -- " + pCallback.m_nScore + " -- " + pCallback.m_bScoreChanged + " -- " + pCallback.m_nGlobalRankNew + " -- " + pCallback.m_nGlobalRankPrevious);
	}

	/// <summary>
	/// Only logs the result and the leaderboard handle.
	/// </summary>
	private void OnLeaderboardUGCSet(LeaderboardUGCSet_t pCallback, bool bIOFailure) {
		Debug.Log("[" + LeaderboardUGCSet_t.k_iCallback + " - LeaderboardUGCSet] - " + pCallback.m_eResult + " -- " + pCallback.m_hSteamLeaderboard);
	}
}
