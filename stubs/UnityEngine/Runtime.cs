// Stand-in for the Unity engine, written for this project's scripts: the rest of what they call.
// Nothing is drawn: sprites are blank placeholders and renderers only keep their settings.
using System;

namespace UnityEngine
{
    public class Sprite
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
        public bool enabled = true;
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
    }

    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawRay(Vector3 start, Vector3 direction, Color color, float duration)
        {
        }
    }

    public static class Application
    {
        public static void Quit() => Engine.Ended = true;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the start of the next frame, as in the engine.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
