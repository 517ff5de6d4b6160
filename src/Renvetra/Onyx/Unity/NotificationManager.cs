using System.Collections.Generic;
using UnityEngine;


namespace Renvetra.Onyx.Unity
{
    /// <summary>
    /// Every member is an empty body, so subscriptions, tags and posts have no effect.
    /// </summary>
    public class NotificationManager
    {
        public NotificationManager()
        {

        }
        
        internal void Init()
        {
            
        }
        
        public void SetSubscription(bool enable)
        {
            
        }
        
        public void AddTag(string key, string value)
        {
            
        }

        public void AddTags(Dictionary<string, string> tags)
        {
            
        }

        public void RemoveTag(string key)
        {
            
        }

        public void RemoveTags(List<string> keys)
        {
            
        }

        public void PostNotification(List<string> recipientUserIds, string templateId)
        {
            
        }
        
    }


}
