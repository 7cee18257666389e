/*
 * A serializable UnityEvent carrying one string, so inspectors can wire string-argument listeners.
 */
using UnityEngine.Events;

[System.Serializable]
public class ArmAnimationEvent : UnityEvent<string> { }
