// Stand-in for the Unity engine: the host's frame loop. Unity itself runs this; here the host
// program (examples/Play, the tests) calls it.
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// As after the first scene loads: runs the assembly's static methods marked
        /// [RuntimeInitializeOnLoadMethod(AfterSceneLoad)].
        /// </summary>
        public static void Load(Assembly game)
        {
            foreach (var method in game.GetTypes().SelectMany(t =>
                         t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                if (method.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType
                    == RuntimeInitializeLoadType.AfterSceneLoad)
                    method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// One frame: pending Starts, FixedUpdate, trigger events, Update, then the frame's
        /// Destroys. A behaviour gets updates only after its Start.
        /// </summary>
        public static void RunFrame()
        {
            Time.frameCount++;
            foreach (var b in Behaviours().Where(b => !b.started && b.isActiveAndEnabled))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in Behaviours().Where(b => b.started)) b.Send("FixedUpdate");
            Physics.Step();
            foreach (var b in Behaviours().Where(b => b.started)) b.Send("Update");
            Object.FlushDestroys();
        }

        static MonoBehaviour[] Behaviours() => Object.FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None);
    }
}
