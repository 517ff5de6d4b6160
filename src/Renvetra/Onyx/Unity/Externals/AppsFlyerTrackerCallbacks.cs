using System.Collections.Generic;
using UnityEngine;
using Renvetra.Onyx.Unity;

using Newtonsoft.Json;

namespace Renvetra.Onyx.Unity.Externals
{
    /// <summary>
    /// Receives AppsFlyer conversion callbacks by method name and turns the attribution payload
    /// into GA and Firebase events.
    /// </summary>
    public class AppsFlyerTrackerCallbacks : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            // Keeps this receiver alive across scene loads so callbacks that arrive after a scene
            // change still find it.
            DontDestroyOnLoad(gameObject);
        }
        // Mark: AppsFlyerTracker Callbacks
        public void didReceiveConversionData(string conversionData)
        {
            Debug.Log("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
            // The payload must be a flat JSON object whose values are strings or null. Nested
            // objects or arrays make deserialization throw before any event is logged.
            var payload = JsonConvert.DeserializeObject<Dictionary<string, string>>(conversionData);

            AnalyticsManager analytics = OnyxManager.Instance.Analytics;
            var prefix = "Onyx:External:AppFlyer";
            var isOrganic = false;
            var isAttrFailed = false;

            // af_staus => organic - Indicates whether the install was organic, i.e. no attribution
            //             Non_organic - Indicates whether the install was attributed to a media source
            if (ContainAndNotNull(payload, "af_status"))
            {
                // Lowercasing lets "Organic" and "organic" match alike. The GA event also carries
                // the lowercased status.
                var status = payload["af_status"].ToLower();
                if (status == "organic")
                {
                    isOrganic = true;
                }
                else if (status == "error")
                {
                    isAttrFailed = true;
                }
                analytics.LogEventGA($"{prefix}:af_status:{status}");
            }
            // Keys and values are copied from the same unchanged dictionary, so index i in both
            // arrays refers to the same entry.
            var payloadKeys = new string[payload.Keys.Count];
            payload.Keys.CopyTo(payloadKeys, 0);
            var payloadValues = new string[payload.Values.Count];
            payload.Values.CopyTo(payloadValues, 0);
            analytics.LogEventFirebase("onyx_ext_appflyer", payloadKeys, payloadValues);

            // Organic and failed installs stop after the status and Firebase events. Every later
            // parameter is logged only for attributed installs.
            if (isAttrFailed || isOrganic)
            {
                return;
            }

            // Campaign tracking without using deeplink
            var campaign = payload.ContainsKey("campaign") ? payload["campaign"] : "undefined-campaign";
            // For example, campaign "summer" gives "Onyx:External:AppFlyer:Campaign:summer". Later
            // events append ":key:value" to this.
            var campaignPrefix = prefix + ":Campaign:" + campaign;

            // Identify the Channel via media_source. This will determine whether subsequent attribution parameters will be available.
            if (ContainAndNotNull(payload, "media_source"))
            {
                // Media source is logged three ways, alone, then source then campaign, then
                // campaign then source, so either grouping can be queried.
                analytics.LogEventGA($"{prefix}:media_source:{payload["media_source"]}");
                analytics.LogEventGA($"{prefix}:media_source:{payload["media_source"]}:Campaign:{campaign}");
                analytics.LogEventGA($"{campaignPrefix}:media_source:{payload["media_source"]}");
            }
            // Campaign - CampaignID/name of the marketing campaign run via / by air_campaignId, which is deprecated as of transformation_042020 release
            if (ContainAndNotNull(payload, "af_message"))
            {
                analytics.LogEventGA($"{campaignPrefix}:af_message:{payload["af_message"]}");
            }
            // sub_param_1 - An additional attribution parameter
            if (ContainAndNotNull(payload, "af_sub1"))
            {
                analytics.LogEventGA($"{campaignPrefix}:af_sub1:{payload["af_sub1"]}");
            }
            // sub_param_2 - An additional attribution parameter
            if (ContainAndNotNull(payload, "af_sub2"))
            {
                analytics.LogEventGA($"{campaignPrefix}:af_sub2:{payload["af_sub2"]}");
            }
            // sub_param_3 - An additional attribution parameter
            if (ContainAndNotNull(payload, "af_sub3"))
            {
                analytics.LogEventGA($"{campaignPrefix}:af_sub3:{payload["af_sub3"]}");
            }
            // sub_param_4 - In the case of Snapchat's re-targeting, sub_param_4 returns the Ad Id
            if (ContainAndNotNull(payload, "af_sub4"))
            {   
                analytics.LogEventGA($"{campaignPrefix}:af_sub4:{payload["af_sub4"]}");
            }
            // sub_param_5 - Agency data
            if (ContainAndNotNull(payload, "af_sub5"))
            {
                analytics.LogEventGA($"{campaignPrefix}:af_sub5:{payload["af_sub5"]}");
            }
            // agency - The name of the media buying agency
            if (ContainAndNotNull(payload, "agency"))
            {
                analytics.LogEventGA($"{campaignPrefix}:agency:{payload["agency"]}");
            }
            // af_channel - Indicates the name of the channel through which users reached the app.
            //              Mainly used in affiliate use cases reported by AppsFlyer. e.g. mobile web
            if (ContainAndNotNull(payload, "af_channel"))
            {
                // Channel is logged in the same three orderings as media_source.
                analytics.LogEventGA($"{prefix}:af_channel:{payload["af_channel"]}");
                analytics.LogEventGA($"{prefix}:af_channel:{payload["af_channel"]}:Campaign:{campaign}");
                analytics.LogEventGA($"{campaignPrefix}:af_channel:{payload["af_channel"]}");
            }
            // From here on, these parameters have data only if the install is from Facebook which support deeplinking
            bool isFacebook = ContainAndNotNull(payload, "is_fb") && payload["is_fb"] == "true";
            if (!isFacebook)
            {
                return;
            }
            // Campaign structure
            // Ads can be segmented to campaigns, each campaign can have one or more ad group,
            // each ad group can have one or more ad.
            //
            // Campaign (name: campaign)
            //  |-Ad group 1 (name: af_adset)
            //  | |-Ad 1
            //  | |-Ad 2
            //  |-Ad group 2
            //    |-Ad 3
            // Ad group - FbMobile_CampaignGroup_ID - the ad group indicates an Advertisement set of
            //            one or more ads, ready to run. e.g. Summer_shoe_launch_apparal
            if (ContainAndNotNull(payload, "adgroup"))
            {
                analytics.LogEventGA($"{campaignPrefix}:facebook:adgroup:{payload["adgroup"]}");
                // The ID of the ad group running the ads
                if(ContainAndNotNull(payload, "adgroup_id"))
                {
                    // The id and adset events are logged only when adgroup is present, because
                    // both are nested under the adgroup name.
                    analytics.LogEventGA($"{campaignPrefix}:facebook:adgroup:{payload["adgroup"]}:id:{payload["adgroup_id"]}");
                }
                // FbMobile_AdSet_ - the ad set is a group of ad groups with applied
                //                   one or more parameters e.g. location, age, interests and budget
                if (ContainAndNotNull(payload, "adset"))
                {
                    analytics.LogEventGA($"{campaignPrefix}:facebook:adgroup:{payload["adgroup"]}:adset:{payload["adset"]}");
                }
            }
        }
        /// <summary>
        /// True only when the key exists and its value is not null. An empty string still counts as
        /// present.
        /// </summary>
        bool ContainAndNotNull(Dictionary<string, string> payload, string key)
        {
            return payload.ContainsKey(key) && payload[key] != null;
        }
        public void didReceiveConversionDataWithError(string error)
        {
            Debug.LogWarning("AppsFlyerTrackerCallbacks:: got conversion data error = " + error);
            AnalyticsManager analytics = OnyxManager.Instance.Analytics;
            analytics.LogEventGA($"Onyx:External:AppFlyer:error:{error}");
            analytics.LogEventFirebase("Onyx_External_AppFlyer_error", "error_message", error);
        }
    }
}
