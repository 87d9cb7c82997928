/*
 * Keeps the game's saved settings, store inventory and unlocks in PlayerPrefs, and passes calls
 * between UI code and the game, stats, sound, achievement and plugin singletons. Many saved values
 * are cached in private fields and loaded lazily, with -1, 0 or a first-time flag marking a value
 * not yet loaded. Utilities, power-ups and characters use a cursor pattern: a method sets
 * currentType, currentPowerUpType or selectedCharacter, then reads or writes a private property
 * that indexes a per-enum array built on first read. Those arrays are mirrored to keys that embed
 * the enum index or name. The cursors are shared fields, so lookups move them, and methods that
 * index the backing arrays directly need an earlier lookup to have built them. Run results, HUD
 * updates, coins and sounds are forwarded to other managers rather than computed here.
 */
using System;
using UnityEngine;
using Lanbenex;

/// <summary>
/// Reached through Instance; one instance must be in the loaded scenes, and Awake loads the upgrade
/// flag when it starts.
/// </summary>
public class DataManager : MonoBehaviour {
    /// <summary>
    /// When ticked, Awake erases every PlayerPrefs key before loading, so all the lazily loaded
    /// values below fall back to their defaults.
    /// </summary>
    public bool ClearAllSavedData;
    /// <summary>
    /// Setting this also pauses or unpauses GameManager, so the flag and the game state change
    /// together; the getter only returns the cached flag.
    /// </summary>
    public bool isGamePaused { get { return _isGamePaused; } set { _isGamePaused = value; if (value) GameManager.Instance.PauseGame(); else GameManager.Instance.UnpauseGame(); } }
    public bool isGameWasResumed;
    private bool _isGamePaused;
    private bool _isTutorialOn;
    private PlayerController _controller;

    private string deathDetail;
    private int recentRunScore, recentRunDistance, recentRunCoins;
    private bool _UpgradeOncePurchased;

    //Saving Values
    public bool canShowPauseMenu = true;
    /// <summary>
    /// Starts at -1 so the first set in a session always differs and is written; the getter
    /// overwrites it from PlayerPrefs on every read.
    /// </summary>
    private float _sensitivityValue = -1;
    private float _musicValue = -1;
    private float _soundValue = -1;

    private bool _isTutorialGetFirstTime = true;
    private bool _isFriendMarkerOn = true;
    /// <summary>
    /// -1 means not yet loaded; totalGamesPlayed replaces it with the stored count or 0 on first
    /// read.
    /// </summary>
    private int _totalGamesPlayed = -1;
    private bool _isNinjacelerateDone = true;
    private bool _isNinjacelerateDoneFirstTime = true;
    /// <summary>
    /// Set once the in-run high score banner has shown; SetScore checks it and ResetGame clears it,
    /// so the banner appears at most once per run.
    /// </summary>
    public bool isHighScoreWasDone;
    private bool _playerCharacterFirstTimeBool = true;
    /// <summary>
    /// -1 means not yet loaded from PlayerPrefs; DeathCounter loads it on first read.
    /// </summary>
    private int _deathCounter = -1;
    public int _defaultMultiplier;
    private int _thisRunMultiplier;

    //Utilities
    public int[] UtitltiesPurchaseAmount;
    /// <summary>
    /// Cursor into _utiltitesDataArray that currentUtilityData reads; GetUtilityData, UseUtility
    /// and the bulk methods move it.
    /// </summary>
    private UtilitiesTypes currentType;
    /// <summary>
    /// Built on the first read of currentUtilityData, with one slot per UtilitiesTypes value,
    /// indexed by the enum's int value.
    /// </summary>
    private UtilitiesData[] _utiltitesDataArray;
    private UtilitiesData TempUtility;

    //Power Ups
    public int[] PowerUpsAmmounts, PowerUpsLevelAmmounts;
    /// <summary>
    /// Upper limit on a power-up's purchaseCount. PowerUpsLevelAmmounts needs an entry for each
    /// count from 0 through this value, because the price is looked up by count and a purchase can
    /// raise the count to this limit.
    /// </summary>
    public int maxPowerUp;
    private PowerUpTypes currentPowerUpType;
    /// <summary>
    /// One slot per PowerUpTypes value, built on the first read of currentPowerUpData and indexed
    /// by the enum's int value.
    /// </summary>
    private PowerUpsData[] _powerUpsDataArray;
    private PowerUpsData TempPowerup;

    /// <summary>
    /// Unlock flags per PlayerCharacters value, built on the first read of selectedCharacterStatus.
    /// </summary>
    private bool[] _allCharacterStatus;
    /// <summary>
    /// selectedCharacter is only the cursor for selectedCharacterStatus; the equipped character is
    /// held in _currentCharacter.
    /// </summary>
    private PlayerCharacters _currentCharacter, selectedCharacter;


    //Store
    public string[] defaultPackagesPrices;
    /// <summary>
    /// Holds six entries once built; see packagesPricesData.
    /// </summary>
    private StorePackagesData[] _packagesPricesData;
    public int[] StoreKitPackagesCoins;

    public int coinsOnFBShare;
    public int coinsOnTweet;

    public int continueCount;

    private bool _isAdDisabled = false;
    private bool _isAdDisabledFirstTime = true;
    /// <summary>
    /// 0 also serves as the not-loaded marker for indexOfMoreApp.
    /// </summary>
    private int _indexOfMoreApp = 0;

    #region SingletonPattern
    private static DataManager _instance = null;
    public static DataManager Instance {
        get {
            // Searched for once with FindObjectOfType and cached; under Unity's null rules a
            // destroyed instance compares equal to null, so the next access searches again, and
            // the result is null while no DataManager exists.
            if (_instance == null)
                _instance = FindObjectOfType(typeof(DataManager)) as DataManager;
            return _instance;
        }
    }
    #endregion

    private void Awake() {
        // The wipe happens before loading so the flag read just after sees a blank store.
        if (ClearAllSavedData)
            PlayerPrefs.DeleteAll();
        GetAllSavedData();
    }

    /// <summary>
    /// Only the upgrade flag is loaded eagerly; other saved values load in their own properties. A
    /// missing key or any stored value other than 1 gives false.
    /// </summary>
    void GetAllSavedData() {
        //Upgrade Available
        if (PlayerPrefs.HasKey("UpgradeOncePurchased") && PlayerPrefs.GetInt("UpgradeOncePurchased") == 1)
            _UpgradeOncePurchased = true;
        else
            _UpgradeOncePurchased = false;
    }

    public void ResetGame() {
        // Cleared before restarting so the high score banner can show again in the new run.
        isHighScoreWasDone = false;
        GameManager.Instance.PlayStartRunCutScene();
        GameManager.Instance.RestartLevel();
    }

    public void ResumeGame() {
        // Goes through the isGamePaused setter, which also unpauses GameManager.
        isGamePaused = false;
        isGameWasResumed = false;
        Debug.Log("DataManager::ResumeGame Called");
    }

    public void ShowPauseMenu() {
        if (UIManager.Instance != null)
            UIManager.Instance.changeState<PauseUIState>();
    }

    public float thisRunScore {
        get { return GameManager.Instance.LevelScore; }
    }

    public float thisRunCoins {
        get { return GameManager.Instance.CoinsCollected; }
    }

    public float thisRunDistance {
        // Reads through controller, which returns null until a player object with a
        // PlayerController exists.
        get { return controller.DistanceTravelled; }
    }

    public void OpenMainMenu() {
        // Stops a pending Invoke of disableStartSegmentAfterTime on this component so it cannot
        // fire after the return to the menu.
        CancelInvoke("disableStartSegmentAfterTime");
        if (SegmentsGenerator.Instance!=null)
            SegmentsGenerator.Instance.Reset();
        CutSceneCameraScript.instance.UpdateToMenu();
        GameManager.Instance.UpdateStateToShowingMenu();
    }

    public float SensitivityValue {
        get {
            // Reloads from PlayerPrefs on every read; a missing key gets the default 1, which is
            // saved at once so later reads find it.
            if (PlayerPrefs.HasKey("sensitivityValue"))
                _sensitivityValue = PlayerPrefs.GetFloat("sensitivityValue");
            else {
                _sensitivityValue = 1;
                PlayerPrefs.SetFloat("sensitivityValue", _sensitivityValue);
                PlayerPrefs.Save();
            }
            return _sensitivityValue;
        }
        set {
            // Compares against the cached field, which stays -1 until a read or a set, so the
            // first set in a session always writes.
            if (_sensitivityValue == value)
                return;
            _sensitivityValue = value;
            PlayerPrefs.SetFloat("sensitivityValue", _sensitivityValue);
            PlayerPrefs.Save();
            Debug.Log("DataManager::sensitivityValue:Set : " + value);
        }
    }

    public float MusicValue {
        get {
            // Same pattern as SensitivityValue with a default of 0.5; each read also pushes the
            // value to SoundsManager, so reading it applies the saved volume.
            if (PlayerPrefs.HasKey("musicVolumn"))
                _musicValue = PlayerPrefs.GetFloat("musicVolumn");
            else {
                _musicValue = .5f;
                PlayerPrefs.SetFloat("musicVolumn", _musicValue);
                PlayerPrefs.Save();
            }
            SoundsManager.Instance.musicVolume = _musicValue;
            return _musicValue;
        }
        set {
            if (_musicValue == value)
                return;
            _musicValue = value;
            PlayerPrefs.SetFloat("musicVolumn", _musicValue);
            PlayerPrefs.Save();
            SoundsManager.Instance.musicVolume = value;
            Debug.Log("DataManager::MusicValue:Set : " + value);
        }
    }

    public float SoundValue {
        get {
            // Same as MusicValue with a default of 1, applied to the sound effects volume.
            if (PlayerPrefs.HasKey("soundVolumn"))
                _soundValue = PlayerPrefs.GetFloat("soundVolumn");
            else {
                _soundValue = 1;
                PlayerPrefs.SetFloat("soundVolumn", _soundValue);
                PlayerPrefs.Save();
            }
            SoundsManager.Instance.soundEffectsVolume = _soundValue;
            return _soundValue;
        }
        set {
            if (_soundValue == value)
                return;
            _soundValue = value;
            PlayerPrefs.SetFloat("soundVolumn", _soundValue);
            PlayerPrefs.Save();
            SoundsManager.Instance.soundEffectsVolume = value;
            Debug.Log("DataManager::SoundValue:Set : " + value);
        }
    }


    /// <summary>
    /// Read from PlayerPrefs only when first read before any set. Sets change only the in-memory value;
    /// FirstTimeTutorialCompleted is what saves the completed state.
    /// </summary>
    public bool isTutorialOn {
        get {
            if (_isTutorialGetFirstTime) {
                if (PlayerPrefs.HasKey("firstRunTutorialIsDone"))
                    _isTutorialOn = false;
                else
                    _isTutorialOn = true;
                _isTutorialGetFirstTime = false;
            }
            return _isTutorialOn;
        }
        set {
            _isTutorialOn = value;
            _isTutorialGetFirstTime = false;
            // Turning the tutorial off notifies TutorialManager when one exists; turning it on
            // starts nothing here.
            if (!_isTutorialOn && TutorialManager.Instance != null)
                TutorialManager.Instance.TutorialCancelled();
            Debug.Log("DataManager::isTutorialOn:Set : " + value);
        }
    }

    public bool isFriendMarkerOn {
        get {
            return _isFriendMarkerOn;
        }
        set {
            _isFriendMarkerOn = value;
            Debug.Log("DataManager::isFriendMarkerOn:Set : " + value);
        }
    }

    public void FirstTimeTutorialCompleted() {
        // The key is written before the in-memory flag, so both this session and later ones see
        // the tutorial as done; the isTutorialOn setter then cancels any running tutorial.
        PlayerPrefs.SetInt("firstRunTutorialIsDone", 1);
        PlayerPrefs.Save();
        isTutorialOn = false;
    }

    public void CheckIfPlayerCancledTutorial() {
        // Saves completion only when nothing was saved yet and the tutorial is currently off, e.g.
        // after the player switched it off before finishing.
        if (!PlayerPrefs.HasKey("firstRunTutorialIsDone") && !isTutorialOn)
            FirstTimeTutorialCompleted();
    }

    public int totalGamesPlayed {
        get {
            if (_totalGamesPlayed == -1) {
                // On a missing key the property's own setter is called with 0; since the field is
                // still -1, the equality check passes and 0 is written and saved.
                if (PlayerPrefs.HasKey("TotalGamesPlayedKey"))
                    _totalGamesPlayed = PlayerPrefs.GetInt("TotalGamesPlayedKey");
                else
                    totalGamesPlayed = 0;
            }
            return _totalGamesPlayed;
        }
        set {
            // Writes and saves only on a real change, so repeated sets with the same count touch
            // no storage.
            if (_totalGamesPlayed == value)
                return;
            _totalGamesPlayed = value;
            PlayerPrefs.SetInt("TotalGamesPlayedKey", _totalGamesPlayed);
            PlayerPrefs.Save();
        }
    }

    public int GetRemainingCoins() {
        // Returns the same value as GetTotalCoins: both read StatsManager's gold total.
        return StatsManager.Instance.TotalGoldCoins;
    }

    public int GetMultiplier() {
        return GameManager.Instance.GetMutiplier();
    }

    public int GetSingleRunHighestScore() {
        return StatsManager.Instance.HighestScore;
    }

    public int GetSingleRunLongestDistance() {
        return StatsManager.Instance.LongestRun;
    }

    public int GetSingleRunMostCoin() {
        return StatsManager.Instance.MostCoinsPicked;
    }

    public int GetTotalDistance() {
        return StatsManager.Instance.TotalDistanceCovered;
    }

    public int GetTotalCoins() {
        return StatsManager.Instance.TotalGoldCoins;
    }

    public bool isNinjacelerateDone {
        get {
            // Loaded once per session from key presence only; the stored int is not read.
            if (_isNinjacelerateDoneFirstTime) {
                if (PlayerPrefs.HasKey("isNinjacelerateDone"))
                    _isNinjacelerateDone = true;
                else
                    _isNinjacelerateDone = false;
                _isNinjacelerateDoneFirstTime = false;
            }
            return _isNinjacelerateDone;
        }
        set {
            _isNinjacelerateDone = value;
            // Only true is written; setting false changes just the in-memory value and leaves any
            // stored key, so the next session still reads true if the key existed.
            if (value)
                PlayerPrefs.SetInt("isNinjacelerateDone", 1);
            Debug.Log("DataManager::isNinjacelerateDone:Set : " + value);
        }
    }

    public PlayerController controller {
        get {
            // Cached after the first successful lookup; returns null until GameManager has a
            // player object with a PlayerController.
            if (_controller == null && GameManager.Instance.PlayerGO != null && GameManager.Instance.PlayerGO.GetComponent<PlayerController>() != null)
                _controller = GameManager.Instance.PlayerGO.GetComponent<PlayerController>();
            return _controller;
        }
    }

    public void SetDeathDetail(string val) {
        deathDetail = val;
    }
    public string GetDeathDetail() {
        return deathDetail;
    }

    public void SetRecentRunScore(int val) {
        recentRunScore = val;
        // Also adds the value to StatsManager's total score, so calling this twice for one run
        // counts that run twice.
        StatsManager.Instance.IncreaseTotalScore(recentRunScore);
    }
    public int GetRecentRunScore() {
        return recentRunScore;
    }

    public void SetRecentRunDistance(int val) {
        recentRunDistance = val;
    }
    public float GetRecentRunDistance() {
        // The stored int is widened to float on return.
        return recentRunDistance;
    }

    public void SetRecentRunCoins(int val) {
        recentRunCoins = val;
    }
    public int GetRecentRunCoins() {
        return recentRunCoins;
    }


    public void ShowResetMenu() {
        if (UIManager.Instance != null) {
            // Returns early while the game-over screen is already up, so the pause, sound and
            // state change run once per game over.
            if (UIManager.Instance.currentState is GameOverUIState)
                return;
            Pause_BGSound();
            GameManager.Instance.PauseGame(true);
            UIManager.Instance.changeState<GameOverUIState>();
            if (AchievementManager.Instance.achievemntWasEarned) {
            }
            Instance.Play_GameOverSound();
        }
    }

    //This function returning how many item of store product cna be purchased with that amount
    //For showing a message on store open
    public int GetNumberOfStoreProductCanBePurchased() {
        // Reading currentUtilityData and currentPowerUpData below builds both arrays on first use.
        // The loops then read the backing arrays directly.
        int totalCoins = StatsManager.Instance.TotalGoldCoins;
        // Counts items whose price the coin total reaches, not how many copies could be bought.
        int storeProductsCanBePurchased = 0;

        //Utility Purchase
        currentType = UtilitiesTypes.SmokeAndMirrors;
        // The read only makes sure the array exists; the type set just before does not limit the
        // loop.
        TempUtility = currentUtilityData;
        for (int i = 0; i < _utiltitesDataArray.Length; i++) {
            // With 300 coins and prices 100, 250 and 400, two utilities count.
            if (totalCoins >= _utiltitesDataArray[i].purchaseAmount)
                storeProductsCanBePurchased++;
        }
        //Power Ups Purchase
        currentPowerUpType = PowerUpTypes.Invisibility;
        TempPowerup = currentPowerUpData;
        for (int i = 0; i < (_powerUpsDataArray.Length - 1); i++) {
            // A power-up also needs its purchaseCount to differ from maxPowerUp, so fully upgraded
            // ones are left out even when affordable.
            if (totalCoins >= _powerUpsDataArray[i].purchaseAmout && _powerUpsDataArray[i].purchaseCount != maxPowerUp)
                storeProductsCanBePurchased++;
        }

        return storeProductsCanBePurchased;
    }

    #region Upgrade
    /// <summary>
    /// Loaded in GetAllSavedData at Awake. The setter stores 1 or 0 through Convert.ToInt32 without
    /// calling Save, so the value reaches disk at the next Save by other code or at application
    /// quit.
    /// </summary>
    public bool UpgradeOncePurchased {
        get {
            return _UpgradeOncePurchased;
        }
        set {
            if (_UpgradeOncePurchased == value)
                return;
            _UpgradeOncePurchased = value;
            PlayerPrefs.SetInt("UpgradeOncePurchased", Convert.ToInt32(_UpgradeOncePurchased));
        }
    }
    #endregion

    #region This Run Multiplier
    public int thisRunMultiplier {
        get {
            return _thisRunMultiplier;
        }
        set {
            _thisRunMultiplier = BonusMeter.Instance.MeterFillStreak;
            UIManager.Instance.hudUIState.SetThisRunMultiplier(_thisRunMultiplier);
        }
    }

    public void ResetMultiplier() {
        // Clears only the stored value; the HUD figure the setter shows is not updated here.
        _thisRunMultiplier = 0;
    }
    #endregion

    public void SetCoins(int val) {
        if (UIManager.Instance != null) {
            UIManager.Instance.hudUIState.SetCoins(val);
        }
    }

    public void SetScore(int val) {
        if (UIManager.Instance != null) {
            // The banner needs an earlier best above zero: with a stored best of 500, a score of
            // 501 shows it once and sets the flag; with no best yet (0) it never shows.
            if (!isHighScoreWasDone && val > GetSingleRunHighestScore() && GetSingleRunHighestScore() != 0) {
                UIManager.Instance.hudUIState.ShowHighScore();
                isHighScoreWasDone = true;
            }
            UIManager.Instance.hudUIState.SetScore(val);
        }
    }

    public void StartCounter() {
        if (UIManager.Instance != null)
            UIManager.Instance.hudUIState.StartCountDown();
    }

    #region Utilities

    public void BoostUsed() {
        // Consumes one NinjaDash and starts TurboRun with 10; MegaBoostUsed does the same with
        // NinjaSprint and 30. Both count as a sprint use for missions and achievements.
        UseUtility(UtilitiesTypes.NinjaDash);
        PowerUpsManager.Instance.PickedPowerUp(PowerUpTypes.TurboRun, 10);
        MissionsManager.Singleton.Fetch(MissionEnum.TotalUseSprint);
        AchievementsManager.Singleton.Fetch(AchievementEnum.TotalUseSprint);
    }

    public void MegaBoostUsed() {
        UseUtility(UtilitiesTypes.NinjaSprint);
        PowerUpsManager.Instance.PickedPowerUp(PowerUpTypes.TurboRun, 30);
        MissionsManager.Singleton.Fetch(MissionEnum.TotalUseSprint);
        AchievementsManager.Singleton.Fetch(AchievementEnum.TotalUseSprint);
    }

    public void ShowWings() {
        if (UIManager.Instance != null) {
            UIManager.Instance.hudUIState.ShowWings();
        }
    }

    public bool CheckWings() {
        if (UIManager.Instance != null)
            return UIManager.Instance.hudUIState.CheckWings();
        return false;
    }

    public void WingsUsed() {
        if (UIManager.Instance != null) {
            UIManager.Instance.hudUIState.disableWings();
            UseUtility(UtilitiesTypes.SmokeAndMirrors);
            // Progress counters advance only outside the tutorial, while the utility is consumed
            // either way.
            if (!UIManager.Instance.tutorialUIState.isActived) {
                GameManager.Instance.DataForAchievementsProgress.NumberOfResurrectionUsed++;
                MissionsManager.Singleton.Fetch(MissionEnum.TotalUseWings);
                AchievementsManager.Singleton.Fetch(AchievementEnum.TotalUseWings);
            }
        }
    }

    private UtilitiesData currentUtilityData {
        get {
            // Read after setting currentType. The first read sizes the array from the enum, copies
            // each price by position from UtitltiesPurchaseAmount, so that array needs one entry
            // per enum value, and loads or seeds each saved count.
            if (_utiltitesDataArray == null) {
                _utiltitesDataArray = new UtilitiesData[Enum.GetNames(typeof(UtilitiesTypes)).Length];
                for (int i = 0; i < _utiltitesDataArray.Length; i++) {
                    _utiltitesDataArray[i].type = (UtilitiesTypes)i;
                    _utiltitesDataArray[i].purchaseAmount = UtitltiesPurchaseAmount[i];
                    // Keys embed the enum index, e.g. index 2 uses utiltitesData2PurchasedCount,
                    // so reordering UtilitiesTypes would attach saved counts to different
                    // utilities.
                    if (PlayerPrefs.HasKey("utiltitesData" + i + "PurchasedCount"))
                        _utiltitesDataArray[i].purchasedCount = PlayerPrefs.GetInt("utiltitesData" + i + "PurchasedCount");
                    else {
                        _utiltitesDataArray[i].purchasedCount = 0;
                        PlayerPrefs.SetInt("utiltitesData" + i + "PurchasedCount", _utiltitesDataArray[i].purchasedCount);
                        PlayerPrefs.Save();
                    }
                }
            }
            return _utiltitesDataArray[(int)currentType];
        }
        set {
            // Only the count is taken from the value; the slot comes from value.type rather than
            // currentType, and the price stays as it was.
            _utiltitesDataArray[(int)value.type].purchasedCount = value.purchasedCount;
            PlayerPrefs.SetInt("utiltitesData" + (int)value.type + "PurchasedCount", _utiltitesDataArray[(int)value.type].purchasedCount);
            PlayerPrefs.Save();
        }
    }

    public void SetDefaultValueOfAllUtilities(int val) {
        currentType = UtilitiesTypes.NinjaDash;
        // Reads once so the array exists before its Length is used.
        TempUtility = currentUtilityData;
        for (int i = 0; i < _utiltitesDataArray.Length; i++) {
            currentType = (UtilitiesTypes)i;
            TempUtility = currentUtilityData;
            // Raises each count to at least val and never lowers it: with val 3, a count of 1
            // becomes 3 and a count of 5 stays 5; every entry is written back and saved.
            if (TempUtility.purchasedCount < val)
                TempUtility.purchasedCount = val;
            currentUtilityData = TempUtility;
        }
    }
    public UtilitiesData GetUtilityData(UtilitiesTypes type) {
        // Moves the shared currentType cursor as a side effect.
        currentType = type;
        return currentUtilityData;
    }

    public bool PurchaseUtility(UtilitiesTypes type) {
        // Indexes the backing array directly, so a lookup such as GetUtilityData must have built
        // it first. A price equal to the coin total succeeds: price 100 with 100 coins buys one.
        if (_utiltitesDataArray[((int)type)].purchaseAmount <= GetTotalCoins()) {
            DecreaseCoins(_utiltitesDataArray[((int)type)].purchaseAmount);
            UtilitiesData p = _utiltitesDataArray[((int)type)];
            p.purchasedCount++;
            currentUtilityData = p;
            // Any successful utility purchase also sets the upgrade flag.
            UpgradeOncePurchased = true;
            return true;
        } else {
            UIManager.Instance.OutOfMoneyPopup();
        }
        return false;
    }

    //This list stores ye utilites(currently being bought from the club/ stote),increases their limit of purchase
    //Used for freemeium class
    public void IncreaseUtility(UtilitiesTypes type, int ammount) {
        // Adds without any cap and saves through the setter.
        UtilitiesData p = GetUtilityData(type);
        p.purchasedCount += ammount;
        currentUtilityData = p;
    }

    public bool UseUtility(UtilitiesTypes type) {
        currentType = type;
        // Reading through the property builds the array if needed; a count of zero or below
        // returns false and changes nothing.
        if (currentUtilityData.purchasedCount > 0) {
            UtilitiesData p = _utiltitesDataArray[((int)type)];
            p.purchasedCount--;
            currentUtilityData = p;
            return true;
        }
        return false;
    }


    #endregion

    #region PowerUps

    /// <summary>
    /// Same cursor pattern as currentUtilityData: reading returns the entry at currentPowerUpType,
    /// and the first read builds and loads all entries.
    /// </summary>
    private PowerUpsData currentPowerUpData {
        get {


            if (_powerUpsDataArray == null) {
                _powerUpsDataArray = new PowerUpsData[Enum.GetNames(typeof(PowerUpTypes)).Length];
                for (int i = 0; i < _powerUpsDataArray.Length; i++) {
                    _powerUpsDataArray[i].type = (PowerUpTypes)i;
                    if (PlayerPrefs.HasKey("powerUps" + i + "PurchasedCount"))
                        _powerUpsDataArray[i].purchaseCount = PlayerPrefs.GetInt("powerUps" + i + "PurchasedCount");
                    else {
                        _powerUpsDataArray[i].purchaseCount = 0;
                        PlayerPrefs.SetInt("powerUps" + i + "PurchasedCount", _powerUpsDataArray[i].purchaseCount);
                        PlayerPrefs.Save();
                    }
                    // Price follows the current level: a saved count of 2 prices the next purchase
                    // at PowerUpsLevelAmmounts[2].
                    _powerUpsDataArray[i].purchaseAmout = PowerUpsLevelAmmounts[_powerUpsDataArray[i].purchaseCount];
                }

            }




            return _powerUpsDataArray[(int)currentPowerUpType];
        }
        set {
            _powerUpsDataArray[(int)value.type].purchaseCount = value.purchaseCount;
            // The price is recomputed from the new count, so each purchase or bulk change moves
            // the item to that level's price.
            _powerUpsDataArray[(int)value.type].purchaseAmout = PowerUpsLevelAmmounts[value.purchaseCount];
            PlayerPrefs.SetInt("powerUps" + (int)value.type + "PurchasedCount", _powerUpsDataArray[(int)value.type].purchaseCount);
            PlayerPrefs.Save();
        }
    }

    public void SetDefaultValueOfAllPowerUps(int val) {
        currentPowerUpType = PowerUpTypes.MegaCoin;
        // Same raise-to-at-least-val rule as SetDefaultValueOfAllUtilities; prices also change
        // because the setter recomputes them.
        TempPowerup = currentPowerUpData;
        for (int i = 0; i < _powerUpsDataArray.Length; i++) {
            currentPowerUpType = (PowerUpTypes)i;
            TempPowerup = currentPowerUpData;
            if (TempPowerup.purchaseCount < val)
                TempPowerup.purchaseCount = val;
            currentPowerUpData = TempPowerup;
        }
    }

    public PowerUpsData GetPowerUpData(PowerUpTypes type) {
        currentPowerUpType = type;
        return currentPowerUpData;
    }

    public void IncreaseAllPowerUp(int amount) {
        // Reads _powerUpsDataArray.Length before any lookup, so the array must already be built.
        // Only entries whose count is below 1 get amount added; with amount 2, a count of 0
        // becomes 2 and a count of 1 is left as it is.
        for (int i = 0; i < _powerUpsDataArray.Length; i++) {
            PowerUpsData p = GetPowerUpData((PowerUpTypes)i);
            if (p.purchaseCount < 1) {
                p.purchaseCount += amount;
                currentPowerUpData = p;
            }
        }
    }

    public bool PurchasePowerUp(PowerUpTypes type) {
        // Needs enough coins and a count below maxPowerUp; reads the backing array directly, so an
        // earlier lookup must have built it.
        if (_powerUpsDataArray[((int)type)].purchaseAmout <= GetTotalCoins() && _powerUpsDataArray[((int)type)].purchaseCount < maxPowerUp) {
            Debug.Log("DataManager::PurchasePowerUp:Type : " + type + " ,Count : " + _powerUpsDataArray[((int)type)].purchaseCount);
            DecreaseCoins(_powerUpsDataArray[((int)type)].purchaseAmout);
            PowerUpsData p = _powerUpsDataArray[((int)type)];
            p.purchaseCount++;
            currentPowerUpData = p;

            UpgradeOncePurchased = true;
            return true;
        } else {
            // On failure, a count still below maxPowerUp means coins were short; otherwise the
            // item is at its maximum and an alert names it.
            if (_powerUpsDataArray[((int)type)].purchaseCount < maxPowerUp) {
                UIManager.Instance.OutOfMoneyPopup();
            } else {
                string powerUpName = string.Empty;
                // Maps each type to its display name; a type not listed leaves the name empty.
                switch( type ) {
                case PowerUpTypes.CoinMagnet:
                    powerUpName = "Vortex";
                    break;
                case PowerUpTypes.CoinsValue:
                    powerUpName = "Ninja Star Collector";
                    break;
                case PowerUpTypes.Invisibility:
                    powerUpName = "Shadow Form";
                    break;
                case PowerUpTypes.MegaCoin:
                    powerUpName = "Golden Helmet";
                    break;
                case PowerUpTypes.TurboRun:
                    powerUpName = "Ninja Runner";
                    break;
                }
                UIManager.Instance.ShowAlert("Upgrades",powerUpName+" is already Maximum", null, null);
            }
        }
        return false;
    }
    #endregion

    #region Player Characters
    public PlayerCharacters currentCharacter {
        get {
            // The flag is cleared before loading, so later reads return the cached field; a
            // missing key stores Character1 as the default.
            if (_playerCharacterFirstTimeBool) {
                _playerCharacterFirstTimeBool = false;
                if (PlayerPrefs.HasKey("CurrentPlayerCharacter"))
                    _currentCharacter = (PlayerCharacters)PlayerPrefs.GetInt("CurrentPlayerCharacter");
                else {
                    _currentCharacter = PlayerCharacters.Character1;
                    PlayerPrefs.SetInt("CurrentPlayerCharacter", (int)PlayerCharacters.Character1);
                    PlayerPrefs.Save();
                }
            }
            return _currentCharacter;
        }
        set {
            _currentCharacter = value;
            PlayerPrefs.SetInt("CurrentPlayerCharacter", (int)_currentCharacter);
            PlayerPrefs.Save();
        }
    }

    bool selectedCharacterStatus {
        get {
            if (_allCharacterStatus == null) {
                _allCharacterStatus = new bool[Enum.GetNames(typeof(PlayerCharacters)).Length];
                // On a fresh save Character1 is unlocked through the setter, with the asked-for
                // cursor saved and restored around it. The array is allocated first because the
                // setter indexes it, and the loop below then reads the key just written.
                if (!PlayerPrefs.HasKey(PlayerCharacters.Character1 + "PlayerUnlocked")) {
                    PlayerCharacters asked = selectedCharacter;
                    selectedCharacter = PlayerCharacters.Character1;
                    selectedCharacterStatus = true;
                    selectedCharacter = asked;
                }

                for (int i = 0; i < _allCharacterStatus.Length; i++) {
                    // Keys combine the enum name with a suffix, e.g. Character1PlayerUnlocked, so
                    // renaming a PlayerCharacters value loses its saved unlock.
                    if (PlayerPrefs.HasKey(((PlayerCharacters)i).ToString() + "PlayerUnlocked"))
                        _allCharacterStatus[i] = true;
                    else
                        _allCharacterStatus[i] = false;
                }
            }
            return _allCharacterStatus[(int)selectedCharacter];
        }
        set {
            // Needs the array built by an earlier read; false deletes the key so the next load
            // sees the character as locked.
            _allCharacterStatus[(int)selectedCharacter] = value;
            if (value) {
                PlayerPrefs.SetInt(selectedCharacter + "PlayerUnlocked", 1);
                PlayerPrefs.Save();
            } else
                PlayerPrefs.DeleteKey(selectedCharacter + "PlayerUnlocked");
        }
    }

    public bool GetCharactersStatus(PlayerCharacters character) {
        selectedCharacter = character;
        return selectedCharacterStatus;
    }

    public void PurchaseCharactersStatus(PlayerCharacters character, int PurchaseAmount) {
        // An unlocked character is just equipped and nothing is charged. Otherwise it is unlocked,
        // charged and equipped when coins reach the price, or the out-of-money popup shows.
        if (GetCharactersStatus(character)) {
            currentCharacter = character;
            SwitchCharacter(character);
        } else if (PurchaseAmount <= GetTotalCoins()) {
            selectedCharacter = character;
            selectedCharacterStatus = true;
            DecreaseCoins(PurchaseAmount);
            currentCharacter = character;
            SwitchCharacter(character);
            UIManager.Instance.ShowAlert("UnlockCharacter");
            ADManager.Singleton.PlayHavenRequestContent("click_unlock");
        } else {
            UIManager.Instance.OutOfMoneyPopup();
        }
    }

    ////FOR TESTING PURPOSE
    public void UnPurchaseCharactersStatus(PlayerCharacters character) {
        selectedCharacter = character;
        selectedCharacterStatus = false;
    }

    public void SwitchCharacter(PlayerCharacters character) {
        // Passes only the enum's int value, so GameManager's player indices must follow the
        // PlayerCharacters order.
        GameManager.Instance.SelectedPlayerIndex = (int)character;
    }
    #endregion

    #region FreeOffers and Coins Packages
    public StorePackagesData[] packagesPricesData {
        get {
            Debug.Log("@@@@ Packages Price Data Get is packages is null?" + (_packagesPricesData == null));
            // When nothing has been set, six placeholder entries with a single space in each text
            // field are built, so readers always get non-null entries.
            if (_packagesPricesData == null) {
                _packagesPricesData = new StorePackagesData[6];
                for (int i = 0; i < _packagesPricesData.Length; i++) {
                    _packagesPricesData[i] = new StorePackagesData();
                    _packagesPricesData[i].ID = " ";
                    _packagesPricesData[i].Title = " ";
                    _packagesPricesData[i].price = " ";
                    Debug.Log("Package Index : " + i);
                }
            }
            return _packagesPricesData;
        }
        set {
            Debug.Log("@@@@ Packages Price Data set is packages is null?" + (_packagesPricesData == null));
            // Rebuilds all six slots: entries from value are copied field by field and slots past
            // value.Length are padded with single spaces. With four packages, slots 0 to 3 are
            // copied and 4 and 5 padded; value may hold at most six.
            _packagesPricesData = new StorePackagesData[6];
            for (int i = 0; i < value.Length; i++) {
                _packagesPricesData[i] = new StorePackagesData();
                _packagesPricesData[i].ID = value[i].ID;
                _packagesPricesData[i].Title = value[i].Title;
                _packagesPricesData[i].price = value[i].price;
                Debug.Log("Package Index : " + i + ",ID :" + _packagesPricesData[i].ID + ",Title : " + _packagesPricesData[i].Title + ",Price :" + _packagesPricesData[i].price);
            }
            Debug.Log("After First Loop!!");
            for (int i = value.Length; i < _packagesPricesData.Length; i++) {
                _packagesPricesData[i] = new StorePackagesData();
                _packagesPricesData[i].ID = " ";
                _packagesPricesData[i].Title = " ";
                _packagesPricesData[i].price = " ";
                Debug.Log("Package Index : " + i + ",ID :" + _packagesPricesData[i].ID + ",Title : " + _packagesPricesData[i].Title + ",Price :" + _packagesPricesData[i].price);
            }
            Debug.Log("After Second Loop!!");
        }
    }

    public void SetPackagesPrices(string[] packagesPriceArray) {
    }

    public void GetCoinsPackage() {
    }

    public void GetFreeOffers() {
    }
    #endregion

    #region Objectives
    public bool GetObjectives(ObjectivesTypes type) {
        // Indexes Achievements by the ObjectivesTypes int value, so both must be in the same
        // order.
        return AchievementManager.Instance.Achievements[(int)type].Earned;
    }

    public void SetObjectives(ObjectivesTypes type, bool isCompleted) {

    }

    public Achievement[] GetObjectivesArray() {
        return AchievementManager.Instance.Achievements;
    }

    public Achievement GetNextAchievement() {

        Achievement[] achievements = AchievementManager.Instance.Achievements;
        // Returns the first unearned achievement in array order; when all are earned it returns
        // the last one, so the array must not be empty.
        for (int i = 0; i < achievements.Length; i++) {
            if (!achievements[i].Earned) {
                return achievements[i];
            }
        }
        return achievements[achievements.Length - 1];
    }

    public Achievement[] GetRecentAchievments() {
        return AchievementManager.Instance.GetRecentAchievments();
    }
    #endregion

    public void ShowPopup(string Title, string TextToShow, PopUpMenuScript.PopupDelegate YesBtnDelegate, PopUpMenuScript.PopupDelegate NoDeleagate, PopUpType type) {
        // Uses normal size with Yes, No and Ok labels for every popup opened here.
        MenuManager.Instance.popupRef.ShowPopup(Title, TextToShow, YesBtnDelegate, NoDeleagate, type, PopUpSize.Normal, "Yes", "No", "Ok");

    }


    #region FaceBook
    public bool isFacebookShared {
        get {
            // The key's presence is the stored state; setting false does nothing, so once shared
            // it stays shared across sessions.
            if (PlayerPrefs.HasKey("isFacebookShared")) {
                return true;
            }
            return false;
        }
        set {
            if (value) {
                PlayerPrefs.SetInt("isFacebookShared", 1);
                PlayerPrefs.Save();
            }
        }
    }
    #endregion

    #region Twitter
    public bool isTweetDone {
        get {
            // Same rule as isFacebookShared: setting false leaves a stored key in place.
            if (PlayerPrefs.HasKey("isTweetDone")) {
                return true;
            }
            return false;
        }
        set {
            if (value) {
                PlayerPrefs.SetInt("isTweetDone", 1);
                PlayerPrefs.Save();
            }
        }
    }
    #endregion

    #region GameCenter
    public void OpenGameCenter() {
        PluginsManager.OpenGameCenter(recentRunScore);
    }
    #endregion

    public void Tweet(bool postHighScore) {
        // Both branches pass the best score; only the flag given to the plugin differs.
        if (postHighScore)
            PluginsManager.TwiterShare(StatsManager.Instance.HighestScore, true);
        else
            PluginsManager.TwiterShare(StatsManager.Instance.HighestScore, false);
    }

    public void OpenFacebookShare() {
        PluginsManager.OpenFacebookShare();

    }

    public void OpenFacebookLike() {
        PluginsManager.OpenFacebookLike();
    }

    public void StoreKitPackagePurchase(int index) {
        PluginsManager.PurchasePackage(index);
    }

    public void DecreaseCoins(int decVal) {
        // Coins are removed through StatsManager but added through GameManager.AddCoin.
        StatsManager.Instance.DecreaseGoldCoins(decVal);
    }

    public void IncreaseCoins(int incVal) {
        GameManager.Instance.AddCoin(incVal);
    }

    public int DeathCounter {
        get {
            // Loads once with a default of 0; the setter writes without calling Save.
            if (_deathCounter == -1)
                _deathCounter = PlayerPrefs.GetInt("DeathCounter", 0);
            return _deathCounter;
        }
        set {
            _deathCounter = value;
            PlayerPrefs.SetInt("DeathCounter", _deathCounter);
        }
    }

    public void UpdateHighScore(int val) {
        // Updates the best score and saves it in the same call.
        StatsManager.Instance.UpdateHighScore(val);
        StatsManager.Instance.SaveHighScoreToPlayerPrefs();
    }

    #region SoundEffects

    public void Play_ButtonClickSound() {
        SoundsManager.Instance.PlayMenuSoundEffects(SoundsManager.LevelSoundsEnum.ButtonClickSound);
    }

    public void Play_MenuOpenSound() {
        SoundsManager.Instance.PlayMenuSoundEffects(SoundsManager.LevelSoundsEnum.MenuOpeningSound);
    }

    public void Play_ActiveWingsSound() {
        // Plays only while the cut-scene camera is disabled, so the sound stays silent during cut
        // scenes.
        if (CutSceneCameraScript.instance.CurrentState == CutSceneState.Disable)
            SoundsManager.Instance.PlaySoundEffect(SoundsManager.LevelSoundsEnum.ActiveWingsSound, false);
    }

    public void Play_StartGame() {
        SoundsManager.Instance.PlayMenuSoundEffects(SoundsManager.LevelSoundsEnum.PlayButtonSound);
    }

    public void Play_GameOverSound() {
        SoundsManager.Instance.PlayMenuSoundEffects(SoundsManager.LevelSoundsEnum.GameOver);
    }

    public void Pause_BGSound() {
        SoundsManager.Instance.PauseCurrentBGSound();
    }

    public void Resume_BGSound() {
        SoundsManager.Instance.ResumeCurrentBGSound();
    }

    #endregion


    #region NinaCelerate
    public void NinjaceleratePurchased() {
        DecreaseCoins(-5000);
        GameManager.Instance.DoubleCoins = true;
        // Grants two SmokeAndMirrors through the cursor: set the type, read, add 2, write back and
        // save.
        currentType = UtilitiesTypes.SmokeAndMirrors;
        TempUtility = currentUtilityData;
        TempUtility.purchasedCount += 2;
        currentUtilityData = TempUtility;
        // Also turns ads off and marks the purchase done, which writes both keys.
        if (!Instance.isAdDisabled)
            Instance.isAdDisabled = true;
        isNinjacelerateDone = true;
    }
    #endregion

    #region Ads Disable
    public bool isAdDisabled {
        get {
            // Loaded once per session from key presence; setting true writes the key and setting
            // false deletes it.
            if (_isAdDisabledFirstTime) {
                if (PlayerPrefs.HasKey("isAdDisabled"))
                    _isAdDisabled = true;
                else
                    _isAdDisabled = false;
                _isAdDisabledFirstTime = false;
            }
            return _isAdDisabled;
        }
        set {
            _isAdDisabled = value;
            if (value) {

                PlayerPrefs.SetInt("isAdDisabled", 1);

            } else
                PlayerPrefs.DeleteKey("isAdDisabled");

            Debug.Log("DataManager::isAdDisabled:Set : " + value);
        }
    }
    #endregion

    public int indexOfMoreApp {
        get {
            // PlayerPrefs.GetInt returns 0 for a missing key, and 0 is also the not-loaded marker,
            // so while the stored index is 0 or absent each read queries PlayerPrefs again.
            if (_indexOfMoreApp == 0)
                _indexOfMoreApp = PlayerPrefs.GetInt("MoreAppIndex");
            return _indexOfMoreApp;
        }
    }
}
