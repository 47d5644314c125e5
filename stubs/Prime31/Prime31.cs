// Stand-in for the Prime31 utilities, written from the callers in src/ (SocialFriend,
// FacebookFriendListUI): the error type of the old social callbacks and the object dump.
using System;
using System.Collections;

namespace Prime31
{
    public class P31Error
    {
        public string message;

        public override string ToString()
        {
            return message;
        }
    }

    public static class Utils
    {
        /// <summary>Writes the object to the console, dictionaries and lists as JSON text.</summary>
        public static void logObject(object obj)
        {
            Console.WriteLine(obj is IDictionary || obj is IList ? MiniJSON.Json.Serialize(obj) : Convert.ToString(obj));
        }
    }
}
