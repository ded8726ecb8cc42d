// Stand-in for the Unity engine: the Analytics cloud service; each call is printed to standard output and answered Ok.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        TooManyItems,
        SizeLimitReached,
        TooManyRequests,
        InvalidData,
        UnsupportedPlatform
    }

    public enum Gender
    {
        Male,
        Female
    }

    public static class Analytics
    {
        public static AnalyticsResult SetUserId(string userId)
        {
            return Print("SetUserId " + userId);
        }

        public static AnalyticsResult SetUserGender(Gender gender)
        {
            return Print("SetUserGender " + gender);
        }

        public static AnalyticsResult SetUserBirthYear(int birthYear)
        {
            return Print("SetUserBirthYear " + birthYear);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string data = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            return Print("CustomEvent " + customEventName + " {" + data + "}");
        }

        /// <summary>
        /// Unlike Unity, which sends these calls to its Analytics service and can answer other
        /// results, this stub only prints each call and always answers Ok.
        /// </summary>
        static AnalyticsResult Print(string call)
        {
            Console.WriteLine("[Analytics] " + call);
            return AnalyticsResult.Ok;
        }
    }
}
