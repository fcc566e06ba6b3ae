// Stand-in for Firebase Analytics: no analytics service here, so every event, user id and user
// property is written to the log (Debug.Log) and goes nowhere else.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }

        public override string ToString() => Name + "=" + Value;
    }

    public static class FirebaseAnalytics
    {
        public const string EventSelectContent = "select_content";
        public const string UserPropertySignUpMethod = "sign_up_method";

        public static void LogEvent(string name, string parameterName, int parameterValue) => LogEvent(name, new Parameter(parameterName, parameterValue));
        public static void LogEvent(string name, params Parameter[] parameters) =>
            Debug.Log("Analytics event " + name + " (" + string.Join(", ", parameters.Select(p => p.ToString())) + ")");

        public static void SetUserId(string id) => Debug.Log("Analytics user id " + id);
        public static void SetUserProperty(string name, string property) => Debug.Log("Analytics user property " + name + "=" + property);
    }
}
