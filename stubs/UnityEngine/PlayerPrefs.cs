// Part of the stand-in for the Unity engine: PlayerPrefs, kept in playerprefs.json under persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> strings;

        static string FilePath { get { return Path.Combine(Engine.PersistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, string> Strings
        {
            get
            {
                if (strings == null)
                {
                    strings = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return strings;
            }
        }

        public static string GetString(string key)
        {
            string value;
            return Strings.TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Strings[key] = value;
            Directory.CreateDirectory(Engine.PersistentDataPath);
            // The file is rewritten on every set, whereas Unity keeps changes in memory until
            // PlayerPrefs.Save or quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(strings));
        }

        // Forgets the cache: the next call reads the file again.
        public static void Reset()
        {
            strings = null;
        }
    }
}
