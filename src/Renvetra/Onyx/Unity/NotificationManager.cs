/*
 * Each method forwards straight to the matching OneSignal call, keeping no state and doing no
 * checks of its own. Init starts OneSignal with the PushAppId read from OnyxManager.Instance, and
 * the other calls act on that started SDK.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Renvetra.Onyx.Unity
{
    /// <summary>
    /// Passes push subscription, tags and notification posts to OneSignal.
    /// </summary>
    public class NotificationManager
    {
        public NotificationManager()
        {

        }
        
        internal void Init()
        {
            // StartInit returns a builder, and EndInit completes the setup with default options.
            OneSignal.StartInit(OnyxManager.Instance.PushAppId).EndInit();
        }
        
        public void SetSubscription(bool enable)
        {
            OneSignal.SetSubscription(enable);
        }
        
        public void AddTag(string key, string value)
        {
            OneSignal.SendTag(key, value);
        }

        public void AddTags(Dictionary<string, string> tags)
        {
            OneSignal.SendTags(tags);
        }

        public void RemoveTag(string key)
        {
            OneSignal.DeleteTag(key);
        }

        public void RemoveTags(List<string> keys)
        {
            OneSignal.DeleteTags(keys);
        }

        public void PostNotification(List<string> recipientUserIds, string templateId)
        {
            // Builds the notification body as a key-value map in the shape OneSignal's post call
            // expects.
            Dictionary<string, object> notification = new Dictionary<string, object>();
            notification["template_id"] = templateId;
            // The given ids are sent as OneSignal player ids, so they must be the ids OneSignal
            // assigned to devices.
            notification["include_player_ids"] = recipientUserIds;
            OneSignal.PostNotification(notification);
        }
        
    }


}
