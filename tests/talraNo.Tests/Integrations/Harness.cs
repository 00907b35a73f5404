/*
 * Helpers for the integration tests: the app's SettingsService over in-memory storage, lookup of
 * setting descriptors by field name in the app's internal SettingsRegistry, a DispatchProxy that
 * records calls, and a logger factory handing out Serilog's silent logger.
 */
using _BRIVOLIA.Client.Platform;
using _BRIVOLIA.Client.Util.Settings;
using _talraNo.Data.Settings;
using _talraNo.Data.Util;
using _talraNo.Telephony;
using Fake = talraNo.Tests.Calls.RingtoneRulesTests.Fake;

namespace talraNo.Tests.Integrations;

/// <summary>The app's SettingsService over memory, its internal SettingsRegistry, and a silent logger factory.</summary>
internal static class Harness
{


    public static SettingsService Settings() => new(new MemoryStorageProvider());

    /// <summary>
    /// The registry is located through the assembly that holds CallStatus. A name with no matching
    /// public static field makes GetField return null, and the chained call then throws.
    /// </summary>
    public static T Setting<T>(string name) => (T)typeof(CallStatus).Assembly
        .GetType("_talraNo.Data.Settings.SettingsRegistry")!.GetField(name)!.GetValue(null)!;

    /// <summary>Records every call; answers the members a test names, null otherwise.</summary>
    public class Recorder : System.Reflection.DispatchProxy
    {
        public readonly List<(string Name, object[] Args)> Calls = [];
        public Dictionary<string, object> Members = [];

        public static T Create<T>(out Recorder recorder, params (string Name, object Value)[] members)
        {
            var fake = Create<T, Recorder>();
            recorder = (Recorder)(object)fake!;
            // Duplicate member names make ToDictionary throw. Property getters are matched by
            // their accessor names, such as get_Id.
            recorder.Members = members.ToDictionary(m => m.Name, m => m.Value);
            return fake;
        }

        protected override object Invoke(System.Reflection.MethodInfo method, object[] args)
        {
            // The lock lets calls from several threads be recorded without corrupting the list.
            lock (Calls) Calls.Add((method.Name, args));
            // Returns the configured value for the method's name, or null when none was given.
            return Members.GetValueOrDefault(method.Name);
        }
    }

    public static ILoggerFactory Logs() => Fake.Create<ILoggerFactory>(("Get", Serilog.Core.Logger.None));
}
