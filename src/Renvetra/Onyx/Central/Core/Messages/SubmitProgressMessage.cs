/*
 * Carries an achievement's new progress value and appends the achievement id and the progress to
 * the AuthMessage content string.
 */
using System.Globalization;
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Central.Core.Messages
{
    public class SubmitProgressMessage : AuthMessage
    {
        public int AchievementId { get; set; }
        public long Progress { get; set; }

        /// <summary>
        /// The order is base, achievement id, progress.
        /// </summary>
        public override string GetConcatenatedContent()
        {
            // InvariantCulture keeps the number text the same on every device locale; for example,
            // id 7 and progress 1500 give base|7|1500.
            return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}", base.GetConcatenatedContent(), AchievementId, Progress);
        }
    }
}
