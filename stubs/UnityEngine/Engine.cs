// Stand-in for the Unity engine's player loop: the frames, the messages to scripts, coroutines,
// Invoke, and the input entry points that the start program calls. Nothing is rendered.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour Owner;
            public string Name;
            public IEnumerator Routine;
            public float At;
            public int Frame;
        }

        internal static readonly List<Pending> Coroutines = new List<Pending>();
        internal static readonly List<Pending> Invokes = new List<Pending>();
        internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();
        internal static string GuiClick;
        private static int _frame;
        private static GameObject _pressed;

        /// <summary>
        /// True once a script has called Application.Quit.
        /// </summary>
        public static bool HasQuit { get; internal set; }

        /// <summary>
        /// Destroys every object and starts time and PlayerPrefs anew, so that a new scene can be built.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in Roots().ToList())
            {
                Object.Destroy(root);
            }
            Coroutines.Clear();
            Invokes.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            PlayerPrefs.Reload();
            HasQuit = false;
        }

        public static void KeyDown(KeyCode key)
        {
            KeysDown.Add(key);
        }

        public static void KeyUp(KeyCode key)
        {
            KeysUp.Add(key);
        }

        /// <summary>
        /// The OnGUI button with this label is clicked in the next frame.
        /// </summary>
        public static void ClickGui(string label)
        {
            GuiClick = label;
        }

        /// <summary>
        /// Runs one frame: Update, coroutines, Invoke and OnGUI, with time scaled by Time.timeScale.
        /// Sound plays on in unscaled time.
        /// </summary>
        public static void Frame(float seconds)
        {
            _frame++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var source in All<AudioSource>())
            {
                source.Advance(seconds);
            }
            var running = All<MonoBehaviour>().Where(b => b.Running).ToList();
            Send(running, "Update");
            foreach (var routine in Coroutines.Where(r => r.Frame < _frame && r.At <= Time.time).ToList())
            {
                if (Coroutines.Contains(routine))
                    Step(routine);
            }
            foreach (var invoke in Invokes.Where(i => i.At <= Time.time).OrderBy(i => i.At).ToList())
            {
                if (Invokes.Remove(invoke))
                    invoke.Owner.Send(invoke.Name);
            }
            Send(running, "OnGUI");
            KeysDown.Clear();
            KeysUp.Clear();
            GuiClick = null;
        }

        /// <summary>
        /// A pointer down goes to the first handler up the tree from the topmost shown image that
        /// holds the point.
        /// </summary>
        public static void PointerDown(Vector2 point)
        {
            var hit = Roots().SelectMany(Tree).LastOrDefault(g => g.activeInHierarchy && g.GetComponent<Image>() is not null &&
                RectTransformUtility.RectangleContainsScreenPoint((RectTransform)g.transform, point));
            _pressed = null;
            for (var transform = hit?.transform; transform is not null; transform = transform.parent)
            {
                var handler = transform.gameObject.GetComponent<IPointerDownHandler>();
                if (handler is not null)
                {
                    _pressed = transform.gameObject;
                    handler.OnPointerDown(new PointerEventData { position = point });
                    return;
                }
            }
        }

        /// <summary>
        /// The pointer up goes to the object that took the pointer down.
        /// </summary>
        public static void PointerUp(Vector2 point)
        {
            var handler = _pressed == null ? null : _pressed.GetComponent<IPointerUpHandler>();
            _pressed = null;
            if (handler is not null)
                handler.OnPointerUp(new PointerEventData { position = point });
        }

        /// <summary>
        /// The objects with no parent, in the order they were made.
        /// </summary>
        public static IEnumerable<GameObject> Roots()
        {
            return GameObject.All.Where(g => g.transform.parent is null);
        }

        /// <summary>
        /// The object and all below it, parents before children, in drawing order.
        /// </summary>
        public static IEnumerable<GameObject> Tree(GameObject gameObject)
        {
            return new[] { gameObject }.Concat(Children(gameObject).SelectMany(Tree));
        }

        public static List<GameObject> Children(GameObject gameObject)
        {
            return gameObject.transform.Children.Select(c => c.gameObject).ToList();
        }

        private static List<T> All<T>()
        {
            return GameObject.All.ToList().SelectMany(g => g.Components).OfType<T>().ToList();
        }

        private static void Send(List<MonoBehaviour> behaviours, string message)
        {
            foreach (var behaviour in behaviours)
            {
                if (behaviour.Running)
                    behaviour.Send(message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var pending = new Pending { Owner = owner, Routine = routine };
            Coroutines.Add(pending);
            Step(pending);
        }

        private static void Step(Pending pending)
        {
            if (!pending.Routine.MoveNext())
            {
                Coroutines.Remove(pending);
                return;
            }
            var wait = pending.Routine.Current as WaitForSeconds;
            pending.At = Time.time + (wait is null ? 0 : wait.Seconds);
            pending.Frame = _frame;
        }

        internal static void Forget(Component component)
        {
            Coroutines.RemoveAll(r => r.Owner == component);
            Invokes.RemoveAll(i => i.Owner == component);
        }

        /// <summary>
        /// Brings the scripts of the object and all below it in line with whether they are active:
        /// Awake the first time, then OnEnable or OnDisable each time that changes.
        /// </summary>
        internal static void Refresh(GameObject gameObject)
        {
            if (gameObject.IsDestroyed)
                return;
            foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                if (gameObject.activeInHierarchy && !behaviour.Awoken)
                {
                    behaviour.Awoken = true;
                    behaviour.Send("Awake");
                }
                bool running = gameObject.activeInHierarchy && behaviour.enabled && !behaviour.IsDestroyed;
                if (running != behaviour.Running)
                {
                    behaviour.Running = running;
                    behaviour.Send(running ? "OnEnable" : "OnDisable");
                }
            }
            foreach (var child in gameObject.transform.Children.ToList())
            {
                Refresh(child.gameObject);
            }
        }
    }
}
