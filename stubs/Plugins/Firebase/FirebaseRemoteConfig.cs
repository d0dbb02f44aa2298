// Stand-in for Firebase Remote Config (an outside service, not rebuilt): serves the values of a local JSON file
// (env REMOTE_CONFIG_FILE, default <ProjectRoot>/Assets/Resources/remote_config.json), visible after FetchAsync + ActivateFetched.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    /// <summary>
    /// Static like the SDK's FirebaseRemoteConfig. FetchAsync reads the JSON file into a fetched set;
    /// ActivateFetched makes that set the active one that Keys and GetValue serve. Before that, nothing
    /// is active: Keys is empty and GetValue gives the empty value. Thread-safe, since callers read
    /// it from task continuations that run off the main thread.
    /// </summary>
    public static class FirebaseRemoteConfig
    {
        /// <summary>Environment variable that names the JSON file the stand-in serves.</summary>
        public const string FileSetting = "REMOTE_CONFIG_FILE";

        static readonly object gate = new object();
        static Dictionary<string, string> fetched;
        static Dictionary<string, string> active = new Dictionary<string, string>();

        /// <summary>The file FetchAsync reads: $REMOTE_CONFIG_FILE, else Assets/Resources/remote_config.json under EngineHost.ProjectRoot.</summary>
        public static string ConfigFilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(FileSetting);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Path.Combine(Path.Combine(EngineHost.ProjectRoot, "Assets"), "Resources"), "remote_config.json");
                return Path.GetFullPath(path);
            }
        }

        /// <summary>The keys of the active config.</summary>
        public static IEnumerable<string> Keys
        {
            get
            {
                lock (gate) return new List<string>(active.Keys);
            }
        }

        /// <summary>The active value of the key; a key that is not active gives the empty value.</summary>
        public static ConfigValue GetValue(string key)
        {
            lock (gate)
            {
                string value;
                return key != null && active.TryGetValue(key, out value) ? new ConfigValue(value) : new ConfigValue(string.Empty);
            }
        }

        /// <summary>
        /// Reads the file into the fetched set and returns a completed task. A missing or unreadable file
        /// gives a faulted task and leaves the fetched set as it was, as a failed network fetch would.
        /// </summary>
        public static Task FetchAsync()
        {
            string path = ConfigFilePath;
            try
            {
                Dictionary<string, string> values = Parse(File.ReadAllText(path));
                lock (gate) fetched = values;
                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Remote config stand-in: fetch of " + path + " failed: " + e.Message);
                var failed = new TaskCompletionSource<bool>();
                failed.SetException(e);
                return failed.Task;
            }
        }

        /// <summary>Makes the last fetched set active; false when there is no fetched set that is not active yet.</summary>
        public static bool ActivateFetched()
        {
            lock (gate)
            {
                if (fetched == null) return false;
                active = fetched;
                fetched = null;
                return true;
            }
        }

        /// <summary>A JSON object of key to value; every value is kept as text, as Remote Config keeps it.</summary>
        static Dictionary<string, string> Parse(string json)
        {
            var values = new Dictionary<string, string>();
            if (string.IsNullOrWhiteSpace(json)) return values;
            JsonData data = JsonMapper.ToObject(json);
            if (!data.IsObject) throw new FormatException("the remote config file must hold a JSON object");
            foreach (string key in data.Keys)
                values[key] = AsText(data[key]);
            return values;
        }

        static string AsText(JsonData value)
        {
            if (value == null) return string.Empty;
            if (value.IsString) return (string)value;
            if (value.IsBoolean) return (bool)value ? "true" : "false";
            if (value.IsInt) return ((int)value).ToString(CultureInfo.InvariantCulture);
            if (value.IsLong) return ((long)value).ToString(CultureInfo.InvariantCulture);
            if (value.IsDouble) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            return value.ToJson();
        }
    }

    /// <summary>One remote value, held as text and read as the type the caller asks for.</summary>
    public struct ConfigValue
    {
        readonly string text;

        internal ConfigValue(string text) { this.text = text ?? string.Empty; }

        public string StringValue { get { return text ?? string.Empty; } }

        /// <summary>True for "true", "1", "t", "yes", "y", "on" (any case); false otherwise.</summary>
        public bool BooleanValue
        {
            get
            {
                switch (StringValue.Trim().ToLowerInvariant())
                {
                    case "true": case "1": case "t": case "yes": case "y": case "on": return true;
                    default: return false;
                }
            }
        }

        /// <summary>The text as a whole number; a fractional number is cut toward zero; anything else is 0.</summary>
        public long LongValue
        {
            get
            {
                string s = StringValue.Trim();
                long l;
                if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
                double d;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d > -9.2233720368547758E18 && d < 9.2233720368547758E18)
                    return (long)d;
                return 0;
            }
        }
    }
}
