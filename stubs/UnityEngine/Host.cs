// A stand-in for the Unity engine, not Unity: the frame loop. Host is not a Unity name: the host
// (example/) runs one frame at a time with the keys held, and reads whether the game was quit.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float waited;
        }

        internal static readonly List<Routine> routines = new List<Routine>();

        public static bool quit { get; internal set; }

        public static void RunFrame(params KeyCode[] keys)
        {
            SceneManager.LoadAsked();
            Input.before = Input.held;
            Input.held = new HashSet<KeyCode>(keys);

            foreach (MonoBehaviour script in All<MonoBehaviour>())
            {
                if (!script.enabled) continue;
                // Awake and Start run together on the first frame the script is enabled, whereas
                // Unity calls Awake when the object loads even if the script is disabled.
                if (!script.started)
                {
                    script.started = true;
                    script.Call("Awake");
                    script.Call("Start");
                }
                script.Call("Update");
            }

            foreach (Routine r in routines.ToList())
            {
                if (Ready(r) && !r.steps.MoveNext())
                {
                    routines.Remove(r);
                }
            }

            foreach (Rigidbody2D body in All<Rigidbody2D>())
            {
                body.velocity += Physics2D.gravity * body.gravityScale * Time.deltaTime;
                Vector3 to = body.transform.position + (Vector3)(body.velocity * Time.deltaTime);
                Collider2D own = body.GetComponent<Collider2D>();
                if (own != null && own.enabled && !own.isTrigger &&
                    Physics2D.Colliders().Any(c => c.gameObject != body.gameObject && !c.isTrigger && own.Overlaps(c, to)))
                {
                    // A blocked body keeps its place and loses all its velocity, whereas Unity
                    // keeps the part of the velocity that runs along the contact.
                    body.velocity = new Vector2(0f, 0f);
                }
                else
                {
                    body.transform.position = to;
                }
            }

            var colliders = Physics2D.Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider2D other in colliders.Where(c => c.gameObject != trigger.gameObject && c.GetComponent<Rigidbody2D>() != null))
                {
                    if (trigger.Overlaps(other, trigger.transform.position)) now.Add((trigger, other));
                }
            }
            // Only OnTriggerEnter2D is sent here; Unity also sends OnTriggerStay2D and
            // OnTriggerExit2D.
            foreach (var (trigger, other) in now.Where(pair => !Physics2D.touching.Contains(pair)).ToList())
            {
                Enter(trigger.gameObject, other);
                Enter(other.gameObject, trigger);
            }
            Physics2D.touching = new HashSet<(Collider2D, Collider2D)>(now.Where(pair => pair.Item1.enabled && pair.Item2.enabled));

            foreach (AudioSource source in All<AudioSource>().Where(s => s.isPlaying && !s.loop))
            {
                source.time += Time.deltaTime;
                if (source.time >= source.clip.length) source.Stop();
            }
        }

        private static IEnumerable<T> All<T>() => GameObject.scene.SelectMany(o => o.components.OfType<T>()).ToList();

        private static void Enter(GameObject target, Collider2D other)
        {
            foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().Where(s => s.enabled).ToList())
            {
                script.Call("OnTriggerEnter2D", other);
            }
        }

        private static bool Ready(Routine r)
        {
            r.waited += Time.deltaTime;
            bool ready = r.steps.Current switch
            {
                WaitForSeconds w => r.waited >= w.seconds,
                WaitWhile w => !w.predicate(),
                _ => true,
            };
            if (ready) r.waited = 0f;
            return ready;
        }
    }
}
