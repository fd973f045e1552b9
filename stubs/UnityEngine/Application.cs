// Stand-in for UnityEngine's Application (and RuntimePlatform): a Linux player build, not an editor, not a mobile device.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public static class Application
    {
        public static RuntimePlatform platform
        {
            // Always LinuxPlayer here; Unity reports the platform it runs on.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isMobilePlatform
        {
            get { return false; }
        }

        // Where PlayerPrefs.json lives: EngineLoop.SaveDirectory if set, else $GAME_SAVE_DIR, else ./save.
        public static string persistentDataPath
        {
            get
            {
                if (!string.IsNullOrEmpty(EngineLoop.saveDirectory))
                {
                    return EngineLoop.saveDirectory;
                }
                string fromEnvironment = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (!string.IsNullOrEmpty(fromEnvironment))
                {
                    return fromEnvironment;
                }
                return Path.Combine(Directory.GetCurrentDirectory(), "save");
            }
        }
    }
}
