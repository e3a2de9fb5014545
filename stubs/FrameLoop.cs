// Stand-in for the Unity engine's frame loop: the host calls Frame once a frame. Each frame sets Time.deltaTime,
// calls Start once on each script of an active object before that script's first Update, then Update, then
// resumes the coroutines whose wait is over. Exceptions from the scripts go through to the host.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class FrameLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public double resumeAt;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static double now;

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            foreach (MonoBehaviour script in Scripts())
            {
                if (Live(script) && started.Add(script))
                {
                    script.Call("Start");
                }
            }
            foreach (MonoBehaviour script in Scripts())
            {
                if (Live(script) && started.Contains(script))
                {
                    script.Call("Update");
                }
            }
            foreach (Routine routine in routines.ToList())
            {
                if (routines.Contains(routine) && Live(routine.owner) && routine.resumeAt <= now)
                {
                    Step(routine);
                }
            }
        }

        // As in the engine, a new coroutine runs at once up to its first yield.
        internal static void Start(MonoBehaviour owner, IEnumerator body, string name)
        {
            var routine = new Routine { owner = owner, body = body, name = name };
            routines.Add(routine);
            Step(routine);
        }

        internal static void Stop(MonoBehaviour owner, string name) =>
            routines.RemoveAll(r => r.owner == owner && r.name == name);

        static void Step(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                routine.resumeAt = now + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            }
            else
            {
                routines.Remove(routine);
            }
        }

        static List<MonoBehaviour> Scripts() =>
            SceneManager.Objects().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static bool Live(MonoBehaviour script) => script.gameObject.sceneName != null && script.gameObject.activeInHierarchy;
    }
}
