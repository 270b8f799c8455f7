// Stand-in for the game engine: time, input, saved values, quitting and scene loading. The host sets
// the input and reads whether the program quit.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => Engine.FrameTime * timeScale;
        public static float fixedDeltaTime => Engine.FrameTime;
    }

    public enum KeyCode { E, Q, Escape, LeftShift }

    /// <summary>What the host sets; key and mouse presses last one frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static bool mouseDown;
        private static bool mouseUp;

        /// <summary>Screen pixels; the host sets it.</summary>
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        /// <summary>Host: the key is down for the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        /// <summary>Host: holds an axis ("Horizontal" or "Vertical") at a value from -1 to 1.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        /// <summary>Host: the left button goes down (true) or up (false) in the next frame.</summary>
        public static void SetMouseButton(bool down)
        {
            mouseDown = down;
            mouseUp = !down;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            mouseDown = mouseUp = false;
        }

        internal static void Clear()
        {
            EndFrame();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Kept in memory for the program's run.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        /// <summary>Host: set once a script asked to quit.</summary>
        public static bool HasQuit;

        public static void Quit() => HasQuit = true;
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
        internal int sceneBuildIndex;
        internal long startFrame;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, or at once when called between frames.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);

        /// <summary>Reaches 0.9 on the next frame and loads once allowSceneActivation is set.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestLoadAsync(sceneBuildIndex);
    }
}
