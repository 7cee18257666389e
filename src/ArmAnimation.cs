/*
 * Serializable description of one sprite-frame animation: its name, frames, playback rate and
 * whether it loops.
 */
using UnityEngine;

[System.Serializable]
public class ArmAnimation
{
    [Tooltip("Название анимации")]
    public string name;

    [Tooltip("Массив спрайтов для анимации")]
    public Sprite[] sprites;

    [Tooltip("Скорость анимации (кадров в секунду)")]
    [Range(1f, 60f)]
    public float frameRate = 12f;

    [Tooltip("Зациклить анимацию")]
    public bool loop = true;

    /// <summary>
    /// Length in seconds: 24 sprites at 12 fps gives 2.
    /// </summary>
    public float Duration => sprites.Length / frameRate;
}
