// Stands in for the Unity engine's clock, screen, log, physics, animator, UI group, sprites, gizmos
// and inspector attributes so that the game's scripts build and run here. It is not Unity's code:
// only the members the scripts and the example call. There is no renderer and no physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
    }

    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum ForceMode { Force }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        /// <summary>
        /// ForceMode.Force: forces gather until the next physics step and each acts over that step's
        /// fixedDeltaTime, however many frames ran since.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass * Time.fixedDeltaTime;
    }

    public class Collider : Component { }

    public static class Physics
    {
        /// <summary>The colliders of active objects whose position lies within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            StandIn.objects.Where(g => g.activeInHierarchy && (g.transform.position - position).magnitude <= radius)
                .SelectMany(g => g.components).OfType<Collider>().ToArray();
    }

    /// <summary>Holds its parameters only; triggers stay set, as nothing here consumes them.</summary>
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetTrigger(string name) => _parameters[name] = true;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out bool value) && value;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    /// <summary>A blank placeholder: there is no art here.</summary>
    public sealed class Sprite : Object { }

    /// <summary>Nothing is drawn: there is no renderer.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
