using Newtonsoft.Json;

namespace Renvetra.Onyx.Core.Utils
{
    /// <summary>
    /// Reads and writes platform messages as JSON, with property names as in the C# classes.
    /// </summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Returns the decoded object, or null when the text is empty or cannot be read as T.
        /// </summary>
        public static T Decode<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return default(T);
            }

            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }

        public static string Encode(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
