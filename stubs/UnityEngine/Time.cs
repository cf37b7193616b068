// Part of the stand-in for the Unity engine: Time and Screen (fixed 0.02 s frames, a 720x1280 portrait screen),
// the yield instructions, Coroutine and AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.deltaTime; } }

        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }

        public static float fixedDeltaTime { get { return Engine.FrameTime; } }

        public static float time { get { return (float)Engine.time; } }

        public static float unscaledTime { get { return (float)Engine.realtime; } }

        // Advances by the frame, not by the wall clock, so that runs repeat.
        public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }

        public static int frameCount { get { return Engine.frame; } }

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = value < 0f ? 0f : value; }
        }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }

        public static int height { get { return 1280; } }
    }

    public class YieldInstruction
    {
    }

    // Scaled time: it does not end while Time.timeScale is 0.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSecondsRealtime(float time) { m_Seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_Frame;
        internal double m_Until;
        internal Engine.Phase m_Phase;
        internal bool m_Done;

        internal Coroutine() { }
    }

    // Made with new, it is done at once (AssetBundleRequest); a scene load rises over a few frames
    // (progress up to 0.9), then loads the scene and is done.
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_Done = true;
        internal float m_Progress = 1f;
        string m_Scene;
        int m_Frames;

        public AsyncOperation() { }

        internal AsyncOperation(string scene)
        {
            m_Scene = scene;
            m_Done = false;
            m_Progress = 0f;
            Engine.operations.Add(this);
        }

        public bool isDone { get { return m_Done; } }

        public float progress { get { return m_Progress; } }

        internal void Tick()
        {
            if (m_Done)
                return;
            m_Frames++;
            if (m_Frames <= 5)
            {
                m_Progress = 0.9f * m_Frames / 5;
                return;
            }
            Engine.operations.Remove(this);
            Engine.LoadNow(m_Scene);
            m_Progress = 1f;
            m_Done = true;
        }
    }
}
