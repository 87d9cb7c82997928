// Stand-in for Unity's Time: the clock the engine loop advances by a fixed step.
namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get => scale; set => scale = value < 0 ? 0 : value; }
    }
}
