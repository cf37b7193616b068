// Part of the stand-in for the Unity engine: Application (paths set by the host, Quit ends its loop).
namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get { return Engine.PersistentDataPath; } }

        public static string streamingAssetsPath { get { return Engine.StreamingAssetsPath; } }

        public static void Quit()
        {
            Engine.QuitRequested = true;
            Engine.Log("[application] Quit");
        }
    }
}
