using UnityEngine;


public class StaticVars : MonoBehaviour {

    // Z-SPACE-2-CARDS--_-_-_-_-_-_-_-_-_-_-_-_-_
    // This variable is used by other scripts to choose the right city...
    public static int CityId = 83;

    // Z-SPACE-2-CARDS--_-_-_-_-_-_-_-_-_-_-_-_-_
    // Keeps track of unlocked minigames
    public static bool[] CardUnlockStatus = new bool[3];

    public static int JustUnlockedCardID = 0;

    public static int OptionMusicVolume = 100;
    public static int OptionSoundVolume = 100;
    public static bool OptionToggleMusic = true;
    public static bool OptionToggleSound = true;
    public static bool OptionAutoDetect = true;
    public static bool SilenceDetected = true;

    #region General Game Stuff

    public static int MusicVolume = 100;
    public static int SoundVolume = 100;
    public static int TempMusicVolume = 100;
    public static int TempSoundVolume = 100;
    public static bool AutoDetectVoice = false;

    public static bool UseSmartBox = false;
    
    // Unlocks the selected play mode...
    public static bool StartPressed = false;

    // This variable is used to temporarily disable
    // Interaction with the AR Model.
    public static bool UnlockInteraction = false;

    // This variable is used by ModelManager
    // to determine if the Sali should play the
    // stunned animation.
    public static bool StunnedSali = false;

    // This variable is used by ModelManager to
    // determine whether the body part should be
    // animating or shaking.
    public static bool AutorecordingSali = false;

    // This is used when the JavaScript wants to disable
    // touching the model when performing certain games
    public static bool DisableModelTouch = true;

    // This variable is used to let the device
    // move to previous window if escape button is pressed.
    public static bool QuitOnEscape = true;

    // This variable is used to tell other listeners that
    // the game is already on going.
    public static bool GameIsOn = false;

    // This variable is used to tell other scripts that the
    // audio has finished loading.
    public static bool AudioReady = false;

    public static int MinigameId = 0;

    // These Variables are used to store settings,
    // and progress
    public static string cameraDirection = "front";

    /// <summary>
    /// HighScores keeps track the high scores of each of the games.
    /// </summary>
    public static int[] HighScores = new int[7];

    /// <summary>
    /// TimesPlayed keeps track on how many times one game has been played by the user.
    /// </summary>
    public static int[] TimesPlayed = new int[7];

    #endregion

    #region Activation (Voucher) Related Stuff

    /// <summary>
    /// This variable is used to determine whether the device should "try" to try to check whether the current voucher is unlocked or not.
    /// </summary>
    public static bool isTryingToRedeem = false;

    /// <summary>
    /// This variable is used to determine whether the device should "try" to fetch achievement or not.
    /// </summary>
    public static bool isTryingToLoadAchievement = false;

    /// <summary>
    /// This variable is used to determine whether the device has loaded user's activation (voucher) history. This variable should be flipped to false when the redemption window is opened.
    /// </summary>
    public static bool VoucherHistoryLoaded = false;
    public static bool AchievementLoaded = false;

    #endregion

    #region Auth Related Stuff

    // This variable is used to determine whether the device has logged in. This variable should be flipped to one if authentication is successfulyi.
    public static bool IsAlreadyLoggedIn = false;

    #endregion

    #region Button Backtracking Handling

    // This variable is used to determiine whether the app is on fullscreen or on a sub window... It should be flipped to False if the app is on sub window.
    public static bool isSubWindowActive = false;
    public static ObjectLevel DisplayedObjectLevel;

    #endregion

    #region Conditional Behaviour Variable

    public static bool OnIdleAnimation = false;
    public static bool AllowAutoRecord = false;
    public static bool ShowWindowAfterRecord = false;
    public static bool ModelPerformingTouch = false;

    #endregion

    #region Score Variables

    /// <summary>
    /// This variable holds the scoreboard "yellow cards"
    /// </summary>
    public static int PerfectScoreAmount = 0;

    /// <summary>
    /// This variable holds the "green cards"
    /// </summary>
    public static int GoodScoreAmount = 0;
    #endregion


    #region Trivia Card Related Stuff

    /// <summary>
    /// This variable holds the amount of Trivia Cards the user has scanned.
    /// </summary>
    public static int TriviasScannedAmount = 0;

    /// <summary>
    /// This variable holds the total scan status of Trivia Cards. Using bit shifting.
    /// </summary>
    public static int TriviaScannedStatus = 0;

    /// <summary>
    /// This variable holds the Trivia Cards status where they are all been scanned already.
    /// </summary>
    public static bool TriviaAllScanned = false;

    /// <summary>
    /// This variable holds the Trivia Cards status where the user has scanned 20 trivia cards. And will taper off the play for scanning the 10 cards only...
    /// </summary>
    public static bool Trivia20Scanned = false;

    /// <summary>
    /// This variable holds the Trivia Cards status where the user has scanned 10 trivia cards. and will taper off the play for scanning the other 20 after...
    /// </summary>
    public static bool Trivia10Scanned = false;

    #endregion

    public static System.DateTime[] PrayerTime = new System.DateTime[5];


    #region PlayerPrefs Stuff

    public static void SaveToPlayerPrefs() {

        // Booleans are stored as "True"/"False" strings; the reload compares against "True", so
        // any other text reads as false.
        PlayerPrefs.SetString("Unlock1", "" + CardUnlockStatus[0]);
        PlayerPrefs.SetString("Unlock2", "" + CardUnlockStatus[1]);
        PlayerPrefs.SetString("Unlock3", "" + CardUnlockStatus[2]);

        PlayerPrefs.SetInt("MusicVolume", OptionMusicVolume);
        PlayerPrefs.SetInt("SoundVolume", OptionSoundVolume);
        PlayerPrefs.SetString("ToggleMusic", OptionToggleMusic.ToString());
        PlayerPrefs.SetString("ToggleSound", OptionToggleSound.ToString());

        PlayerPrefs.SetString("AllScanned", TriviaAllScanned.ToString());
        PlayerPrefs.SetString("10Scan", Trivia10Scanned.ToString());
        PlayerPrefs.SetString("20Scan", Trivia20Scanned.ToString());

        string highScoreKey;
        string timesPlayedKey;

        // Keys are built per slot, e.g. "Highscore3" and "TimesPlayed3".
        for (int i = 0; i < 7; i++) {
            highScoreKey = "Highscore" + i;
            timesPlayedKey = "TimesPlayed" + i;
            PlayerPrefs.SetInt(highScoreKey, HighScores[i]);
            PlayerPrefs.SetInt(timesPlayedKey, TimesPlayed[i]);
        }

        PlayerPrefs.SetInt("TriviasScannedAmount", TriviasScannedAmount);
        PlayerPrefs.SetInt("TriviaScannedStatus", TriviaScannedStatus);

        print("PROGRESS SAVED TO LOCAL STORAGE");

    }

    public static void ReloadFromPlayerPrefs() {

        print("RELOADING GAME DATA FROM LOCAL STORAGE");

        // Each value is loaded only if its key exists, so a fresh install keeps the defaults
        // declared above.
        if (PlayerPrefs.HasKey("Unlock1"))
        {
            CardUnlockStatus[0] = string.Equals(PlayerPrefs.GetString("Unlock1"), "True");

        }

        if (PlayerPrefs.HasKey("Unlock2"))
        {
            CardUnlockStatus[1] = string.Equals(PlayerPrefs.GetString("Unlock2"), "True");

        }

        if (PlayerPrefs.HasKey("Unlock3"))
        {
            CardUnlockStatus[2] = string.Equals(PlayerPrefs.GetString("Unlock3"), "True");

        }

        if(PlayerPrefs.HasKey("MusicVolume")){

            OptionMusicVolume = PlayerPrefs.GetInt("MusicVolume");
        }

        if(PlayerPrefs.HasKey("SoundVolume")){

            OptionSoundVolume = PlayerPrefs.GetInt("SoundVolume");
        }

        if(PlayerPrefs.HasKey("ToggleMusic")){

			OptionToggleMusic = string.Equals(PlayerPrefs.GetString("ToggleMusic"),"True");
        }

        if(PlayerPrefs.HasKey("ToggleSound")){

			OptionToggleSound = string.Equals(PlayerPrefs.GetString("ToggleSound"),"True");
        }

        if(PlayerPrefs.HasKey("TriviasScannedAmount")){
			
			TriviasScannedAmount = PlayerPrefs.GetInt("TriviasScannedAmount");
			
		}

        if(PlayerPrefs.HasKey("TriviaScannedStatus")){
			
            TriviaScannedStatus = PlayerPrefs.GetInt("TriviaScannedStatus");
            Debug.Log("TRIVIA SCANNED STATUS: " + TriviaScannedStatus);
			
		}

        if (PlayerPrefs.HasKey("AllScanned"))
        {

            TriviaAllScanned = string.Equals(PlayerPrefs.GetString("AllScanned"), "True");

        }

        if (PlayerPrefs.HasKey("10Scan"))
        {

            Trivia10Scanned = string.Equals(PlayerPrefs.GetString("10Scan"), "True");

        }

        if (PlayerPrefs.HasKey("20Scan"))
        {

            Trivia20Scanned = string.Equals(PlayerPrefs.GetString("20Scan"), "True");

        }

        string highScoreKey;
        string timesPlayedKey;

        for (int i = 0; i < 7; i++) {
            highScoreKey = "Highscore" + i;
            timesPlayedKey = "TimesPlayed" + i;
            if(PlayerPrefs.HasKey(highScoreKey)){
                HighScores[i] = PlayerPrefs.GetInt(highScoreKey);
            }

            if(PlayerPrefs.HasKey(timesPlayedKey))
            {

                TimesPlayed[i] = PlayerPrefs.GetInt(timesPlayedKey);
            }
        }


        print("DATA RELOADED FROM LOCAL STORAGE");

    
    }

    #endregion
}

public enum ObjectLevel
{

    MainWindow,
    ModeSelection,
    SubWindow,
    None,
    InGame,
    ExitButton
}
