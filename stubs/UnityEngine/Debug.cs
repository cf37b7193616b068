// Part of the stand-in for the Unity engine: Debug.Log* print one line through Engine.Log.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Engine.Log(message == null ? "Null" : message.ToString());
        }
    }
}
