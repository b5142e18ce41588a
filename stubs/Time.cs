// Stand-in for Unity's Time, Input, KeyCode and Screen: a plain, headless replacement written for
// this project. Time is simulated by the Player (frames of 1/60 s, no wall clock); keys are
// pressed by the Player for one frame; the screen is 1080 x 1920.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>
        /// Scaled seconds since the start.
        /// </summary>
        internal static float time { get; set; }
        public static float timeScale { get; set; }
        public static float fixedDeltaTime { get; set; }

        internal static void Reset()
        {
            deltaTime = 0;
            unscaledDeltaTime = 0;
            realtimeSinceStartup = 0;
            time = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Space = 32,
        Escape = 27,
        F = 102,
        J = 106,
        N = 110,
        V = 118
    }

    public static class Input
    {
        /// <summary>
        /// True during the frame for which the Player pressed the key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Player.keysDown.Contains(key);
        }

        /// <summary>
        /// No pointer moves here: the centre of the screen.
        /// </summary>
        public static Vector3 mousePosition
        {
            get { return new Vector3(Screen.width / 2, Screen.height / 2, 0); }
        }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Profiler
    {
        public static int maxNumberOfSamplesPerFrame { get; set; }
    }
}
