/*
 * Static helpers that forward app events to GameAnalytics as design, error and progression events.
 * Most methods send a parent counter plus a colon-separated child event, so both the totals and
 * the breakdowns are recorded. Minigame and model-part indexes are looked up in fixed seven-entry
 * name tables, so an index outside 0 to 6 throws.
 */
using UnityEngine;
using GameAnalyticsSDK;


public class MyAnalytics : MonoBehaviour {

    /// <summary>
    /// Indexed by gameId in ReportMinigamePlayed and ReportScores.
    /// </summary>
    private static string[] _minigameName = {"wudhu", "shubuh", "zhuhur", "ashar", "maghrib", "isya", "puasa"};
	
    /// <summary>
    /// Indexed by ReportModelTouch; index 6 is "stunned".
    /// </summary>
    private static string[] modelParts = {"head","chest","leftHand","rightHand","leftFoot","rightFoot","stunned"};


    public static void ReportGoogleAuth(bool tokenGet) {

        // Every attempt is counted, then the outcome is counted under it.
        GameAnalytics.NewDesignEvent("googleLogin", 1f);

        if (tokenGet)
        {

            GameAnalytics.NewDesignEvent("googleLogin:success", 1f);

        }
        else
        {

            GameAnalytics.NewDesignEvent("googleLogin:failed", 1f);

        }

    }

    public static void ReportUserAuthDecision(string result) {

        // Only the exact string "retry" counts as a retry; anything else, null included, is logged
        // as a skip.
        if (string.Equals(result,"retry"))
        {
            GameAnalytics.NewDesignEvent("googleLogin", 1f);
            GameAnalytics.NewDesignEvent("googleLogin:retry", 1f);

        }
        else
        {

            GameAnalytics.NewDesignEvent("googleLogin:skip", 1f);
        }



    }

    public static void ReportCustomError(string result)
    {

        GameAnalytics.NewErrorEvent(GAErrorSeverity.Warning,result);

    }

    public static void ReportPlatformError(int errorCode)
    {

        // For example, errorCode 6001 becomes "platformError-6001" with warning severity.
        GameAnalytics.NewErrorEvent(GAErrorSeverity.Warning, "platformError-" + errorCode);

    }

    public static void ReportUnlockStatus(int categoryId, bool isSuccess) {

		GameAnalytics.NewDesignEvent("cardsUnlocked", 1f);
		// For example, categoryId 2 sends "cardsUnlocked:CardPack2" and then
		// "cardsUnlocked:CardPack2:Success" or ":Failed".
		GameAnalytics.NewDesignEvent("cardsUnlocked:CardPack"+categoryId, 1f);
        
        if(isSuccess)
        {
            
			GameAnalytics.NewDesignEvent("cardsUnlocked:CardPack"+categoryId + ":Success", 1f);

		}else{

            GameAnalytics.NewDesignEvent("cardsUnlocked:CardPack"+categoryId + ":Failed", 1f);

        }

    }

    public static void ReportModelTouch(int index) {

		GameAnalytics.NewDesignEvent ("modelTouched", 1f);
		GameAnalytics.NewDesignEvent ("modelTouched:" + modelParts[index], 1f);

    }

    public static void ReportRecordingUsage(int index) {

		GameAnalytics.NewDesignEvent ("userRecorded", 1f);

		// 0 means audio and 1 means video; any other value counts as a saved video.
		// EveryplayIntegration passes 1 and 2.
		if (index == 0) {
			
			GameAnalytics.NewDesignEvent ("userRecorded:audio", 1f);

		} else if (index == 1) {

			GameAnalytics.NewDesignEvent ("userRecorded:video", 1f);

		} else {
            
			GameAnalytics.NewDesignEvent ("userRecorded:video:saved", 1f);
		}

    }

    public static void ReportButton(string buttonName)
    {

        GameAnalytics.NewDesignEvent("guiClick", 1f);
        // Sends the overall click counter and then a per-button child event.
        GameAnalytics.NewDesignEvent("guiClick:" + buttonName, 1f);

    }

    public static void ReportMinigamePlayed(int gameId, bool isCompleted = false)
    {

        if(isCompleted)
        {

            GameAnalytics.NewDesignEvent("minigames:completed", 1f);
            // The name joins "minigame" with no separator, so gameId 0 gives
            // "minigames:minigamewudhu:completed".
            GameAnalytics.NewDesignEvent("minigames:minigame" + _minigameName[gameId] + ":completed", 1f);

        }
        else
        {

            GameAnalytics.NewDesignEvent("minigames:played", 1f);
            GameAnalytics.NewDesignEvent("minigames:minigame" + _minigameName[gameId] + ":played", 1f);

        }



    }

    public static void ReportScores(int gameId, string scoreLetter, int actualScore = 0)
    {

        // For example, gameId 3 with "a" sends "score:byGrade:scoreA" and
        // "score:byMinigame:minigameashar:scoreA", plus a progression event carrying actualScore.
        GameAnalytics.NewDesignEvent("score:byGrade:score" + scoreLetter.ToUpper(), 1f);
        GameAnalytics.NewDesignEvent("score:byMinigame:minigame" + _minigameName[gameId] + ":score" + scoreLetter.ToUpper(), 1f);

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "minigame", _minigameName[gameId], "score", actualScore);
    }

    public static void ReportAnswers(string answerName)
    {

        // The answer name is joined directly onto "minigameAnswered" with no colon, so it forms
        // one flat event name.
        GameAnalytics.NewDesignEvent("minigameAnswered" + answerName, 1f);

    }

}
