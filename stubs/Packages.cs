// Stands in for Unity's events and its packages (Input System, Video, UI, TextMeshPro) so that the
// game's scripts build and run here. It is not Unity's code: only the members the scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase<TAction> where TAction : Delegate
    {
        protected readonly List<TAction> _listeners = new List<TAction>();

        public void AddListener(TAction call) => _listeners.Add(call);
        public void RemoveListener(TAction call) => _listeners.Remove(call);
    }

    public class UnityEvent : UnityEventBase<UnityAction>
    {
        public void Invoke() => _listeners.ToList().ForEach(call => call());
    }

    public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) => _listeners.ToList().ForEach(call => call(arg0));
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    public sealed class InputAction
    {
        internal static readonly List<InputAction> all = new List<InputAction>();
        private readonly List<string> _bindings = new List<string>();
        private bool _enabled;

        public struct CallbackContext { }

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        /// <summary>
        /// The name and type are dropped here: the Input System keeps an action's name and makes
        /// its type decide when performed and canceled fire.
        /// </summary>
        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            if (binding != null) _bindings.Add(binding);
            all.Add(this);
        }

        public void Enable() => _enabled = true;
        public void Disable() => _enabled = false;

        internal void AddBinding(string path) => _bindings.Add(path);

        internal static void Trigger(string path, bool pressed)
        {
            // Every matching enabled action gets performed on a press and canceled on a release,
            // whatever its type, and the context passed carries no control or value, unlike the
            // Input System's.
            foreach (InputAction action in all.Where(a => a._enabled && a._bindings.Contains(path)).ToArray())
            {
                (pressed ? action.performed : action.canceled)?.Invoke(default);
            }
        }
    }

    /// <summary>Reads the plainest form of an .inputactions file: maps with their actions and bindings.</summary>
    public sealed class InputActionAsset : Object
    {
        private readonly Dictionary<string, InputAction> _actions = new Dictionary<string, InputAction>();

        public static InputActionAsset FromJson(string json)
        {
            var asset = new InputActionAsset();
            using JsonDocument document = JsonDocument.Parse(json);
            asset.name = document.RootElement.GetProperty("name").GetString();
            foreach (JsonElement map in document.RootElement.GetProperty("maps").EnumerateArray())
            {
                string mapName = map.GetProperty("name").GetString();
                foreach (JsonElement action in map.GetProperty("actions").EnumerateArray())
                {
                    string actionName = action.GetProperty("name").GetString();
                    asset._actions[mapName + "/" + actionName] = new InputAction(actionName, Enum.Parse<InputActionType>(action.GetProperty("type").GetString()));
                }
                foreach (JsonElement binding in map.GetProperty("bindings").EnumerateArray())
                {
                    asset._actions[mapName + "/" + binding.GetProperty("action").GetString()].AddBinding(binding.GetProperty("path").GetString());
                }
            }
            return asset;
        }

        /// <summary>Takes "Map/Action"; null when there is none.</summary>
        public InputAction FindAction(string actionPath) => _actions.TryGetValue(actionPath, out InputAction action) ? action : null;

        public void Enable() => _actions.Values.ToList().ForEach(a => a.Enable());
    }

    public sealed class Mouse
    {
        /// <summary>
        /// Always set here; in the Input System Mouse.current is null when no mouse is present.
        /// </summary>
        public static Mouse current { get; } = new Mouse();
        public Vector2Control position { get; } = new Vector2Control();
    }

    public sealed class Vector2Control
    {
        internal Vector2 value;
        public Vector2 ReadValue() => value;
    }
}

namespace UnityEngine.Video
{
    /// <summary>The host's placeholder clip: only its length, in seconds.</summary>
    public sealed class VideoClip : Object
    {
        public VideoClip(double length) => this.length = length;
        public double length { get; }
    }

    /// <summary>Plays its clip from the start; its time runs with the frames. No picture is decoded.</summary>
    public sealed class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        public bool isLooping;
        public double time { get; private set; }
        public bool isPlaying { get; private set; } = true;

        public event Action<VideoPlayer> loopPointReached;

        private void Update()
        {
            if (!isPlaying || clip == null) return;
            time += Time.deltaTime;
            if (time < clip.length) return;
            loopPointReached?.Invoke(this);
            if (isLooping) time -= clip.length;
            else isPlaying = false;
        }
    }
}

namespace UnityEngine.UI
{
    public sealed class Image : Behaviour
    {
        public float fillAmount = 1f;
        public Color color = new Color(1f, 1f, 1f);
        public Sprite sprite;
    }
}

namespace TMPro
{
    public sealed class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
