/*
 * Sends gameplay, auth, currency, achievement, quest, leaderboard and scene events to two
 * analytics sinks. Most Send methods emit a colon-separated GameAnalytics design event and a
 * Firebase event; SendSceneChange emits only the GameAnalytics one. Init subscribes scene changes
 * once, guarded by _initialized. The last LogEventFirebase overload converts mixed parameter
 * values into Firebase Parameters.
 */
using System;
using System.Globalization;
using Firebase.Analytics;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Renvetra.Onyx.Unity
{
    public class AnalyticsManager
    {
        /// <summary>
        /// These are the method strings callers pass to SendLogin and SendRegister.
        /// </summary>
        public const string METHOD_EMAIL = "email";
        public const string METHOD_GOOGLE = "google";
        public const string METHOD_FACEBOOK = "facebook";

        private bool _initialized = false;

        internal AnalyticsManager() { }

        /// <summary>
        /// The sceneLoaded lambda is never removed, so without the flag each extra Init call would
        /// add another handler and log every scene load again.
        /// </summary>
        public void Init() {
            if (_initialized)
            {
                return;
            }

            // The load mode is ignored, so additive loads are logged the same as single loads.
            SceneManager.sceneLoaded += (scene, mode) => {
                SendSceneChange(scene.name);
            };

            _initialized = true;
        }

        internal void GameStarted() {
            LogEventGA ("Onyx:Game:Start");
            LogEventFirebase ("app_open");
        }

        internal void SendLogin(string method) {
            LogEventGA ("Onyx:Auth:Login");
            LogEventFirebase ("login", "method", method);
        }

        internal void SendRegister(string method) {
            LogEventGA ("Onyx:Auth:Register");
            LogEventFirebase ("sign_up", "sign_up_method", method);
        }

        internal void SendLogout() {
            LogEventGA ("Onyx:Auth:Logout");
            LogEventFirebase ("logout");
        }

        /// <summary>
        /// GameAnalytics gets two events, a count-style event and one carrying the value. The value
        /// goes through the float overload, so a long is passed as float.
        /// </summary>
        internal void SendCurrencyEarn(string name, long value) {
            LogEventGA (string.Format("Onyx:Monetize:Currency:{0}:Earn", name));
            LogEventGA (string.Format("Onyx:Monetize:Currency:{0}:Earn:Value", name), value);
            // Through the object[] overload, name becomes a string parameter and value a long
            // parameter.
            LogEventFirebase ("earn_virtual_currency", new string[] { "virtual_currency_name", "virtual_currency_value" }, new object[] { name, value });
        }

        internal void SendCurrencySpend(string name, long value, string item) {
            LogEventGA (string.Format("Onyx:Monetize:Currency:{0}:Spend", name));
            LogEventGA (string.Format("Onyx:Monetize:Currency:{0}:Spend:Value", name), value);
            // The item is built into the GameAnalytics event name. For example, ("Gold", 50,
            // "Sword") gives Onyx:Monetize:Currency:Gold:Spend:Item:Sword.
            LogEventGA (string.Format("Onyx:Monetize:Currency:{0}:Spend:Item:{1}", name, item));
            LogEventFirebase ("spend_virtual_currency", new string[] { "virtual_currency_name", "item_name", "virtual_currency_value" }, new object[] { name, item, value });
        }

        internal void SendAchievementView() {
            LogEventGA ("Onyx:Achievement:View");
            LogEventFirebase ("view_achievement");
        }

        /// <summary>
        /// Each call logs two Firebase events of the same name: one with a single parameter and one
        /// with both id and name.
        /// </summary>
        internal void SendAchievementViewDetail(string achievementId, string achievementName) {
            LogEventGA (string.Format("Onyx:Achievement:View Detail:{0}", achievementName));
            LogEventFirebase ("view_detail_achievement", "achievement_id", achievementName);
            LogEventFirebase ("view_detail_achievement", new string[] { "achievement_id", "achievement_name" }, new object[] { achievementId, achievementName });
        }

        internal void SendAchievementUnlock(string achievementId, string achievementName) {
            LogEventGA (string.Format("Onyx:Achievement:Unlocked:{0}", achievementName));
            LogEventFirebase ("unlock_achievement", "achievement_id", achievementName);
            LogEventFirebase ("unlock_achievement", new string[] { "achievement_id", "achievement_name" }, new object[] { achievementId, achievementName });
        }

        internal void SendQuestView() {
            LogEventGA ("Onyx:Quest:View");
            LogEventFirebase ("view_quest");
        }

        internal void SendQuestViewDetail(string questId, string questName) {
            LogEventGA(string.Format("Onyx:Quest:View Detail:{0}", questName));
            LogEventFirebase ("view_detail_quest", "quest_id", questName);
            LogEventFirebase ("view_detail_quest", new string[] { "quest_id", "quest_name" }, new object[] { questId, questName });
        }

        internal void SendQuestUnlock(string questId, string questName) {
            LogEventGA (string.Format("Onyx:Quest:Unlocked:{0}", questName));
            LogEventFirebase ("unlock_quest", "quest_id", questName);
            LogEventFirebase ("unlock_quest", new string[] { "quest_id", "quest_name" }, new object[] { questId, questName });
        }

        internal void SendLeaderboardView(string leaderboardId, string leaderboardName) {
            LogEventGA (string.Format("Onyx:Leaderboard:View:{0}", leaderboardName));
            LogEventFirebase ("view_leaderboard", new string[] { "leaderboard_id", "leaderboard_name" }, new object[] { leaderboardId, leaderboardName });
        }

        /// <summary>
        /// Only GameAnalytics receives scene changes.
        /// </summary>
        internal void SendSceneChange(string sceneName) {
            LogEventGA (string.Format("Onyx:Scene:{0}", sceneName));
        }

        /// <summary>
        /// The GA sinks send design events to GameAnalytics, the Firebase sinks log events to
        /// Firebase Analytics.
        /// </summary>
        internal void LogEventGA(string eventName) {
            GameAnalytics.NewDesignEvent(eventName);
        }

        /// <summary>
        /// The value goes out as the design event's numeric value next to the event name.
        /// </summary>
        internal void LogEventGA(string eventName, float eventValue) {
            GameAnalytics.NewDesignEvent(eventName, eventValue);
        }

        internal void LogEventFirebase(string eventName) {
            FirebaseAnalytics.LogEvent(eventName);
        }

        /// <summary>
        /// These typed overloads pass one parameter straight to Firebase's matching LogEvent
        /// overload.
        /// </summary>
        internal void LogEventFirebase(string eventName, string eventParam, double paramValue) {
            FirebaseAnalytics.LogEvent(eventName, eventParam, paramValue);
        }

        internal void LogEventFirebase(string eventName, string eventParam, int paramValue) {
            FirebaseAnalytics.LogEvent(eventName, eventParam, paramValue);
        }

        internal void LogEventFirebase(string eventName, string eventParam, long paramValue) {
            FirebaseAnalytics.LogEvent(eventName, eventParam, paramValue);
        }

        internal void LogEventFirebase(string eventName, string eventParam, string paramValue) {
            FirebaseAnalytics.LogEvent(eventName, eventParam, paramValue);
        }

        /// <summary>
        /// Whole numbers go out as long and fractions as double parameters; any other value as its
        /// text.
        /// </summary>
        internal void LogEventFirebase(string eventName, string[] eventParams, object[] paramValues) {
            // paramValues is read by the index of eventParams, so it needs at least as many
            // entries; any extras are ignored. For example, SendLeaderboardView sends both entries
            // as string parameters.
            Parameter[] parameters = new Parameter[eventParams.Length];
            for (int i = 0; i < eventParams.Length; i++) {
                object value = paramValues[i];
                if (value is long || value is int) {
                    parameters[i] = new Parameter(eventParams[i], Convert.ToInt64(value));
                } else if (value is double || value is float) {
                    parameters[i] = new Parameter(eventParams[i], Convert.ToDouble(value));
                } else {
                    parameters[i] = new Parameter(eventParams[i], Convert.ToString(value, CultureInfo.InvariantCulture));
                }
            }
            FirebaseAnalytics.LogEvent(eventName, parameters);
        }
    }
}
