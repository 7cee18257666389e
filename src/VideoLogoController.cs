/*
 * Keeps a logo canvas visible while a VideoPlayer runs. When the clip reaches its end, it asks a
 * DisclaimerManager to show its disclaimer and raises OnVideoFinished. References left empty fall
 * back to components on the same GameObject, found in Awake. The end handler is attached in Start
 * and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Events;

public class VideoLogoController : MonoBehaviour
{
    [Header("References")]
    [Tooltip("VideoPlayer для воспроизведения ролика")]
    public VideoPlayer VideoPlayer;
    [Tooltip("CanvasGroup с логотипом (видео)")]
    public CanvasGroup LogoCanvasGroup;
    [Tooltip("DisclaimerManager для показа дисклеймера после видео")]
    public DisclaimerManager DisclaimerManager;

    [Header("Unity Events")]
    [Tooltip("Срабатывает после завершения видео (для совместимости)")]
    public UnityEvent OnVideoFinished = new UnityEvent();

    private void Awake()
    {
        if (VideoPlayer == null)
        {
            VideoPlayer = GetComponent<VideoPlayer>();
        }

        if (LogoCanvasGroup == null)
        {
            LogoCanvasGroup = GetComponent<CanvasGroup>();
        }
    }

    private void Start()
    {
        if (VideoPlayer != null)
        {
            // If the player loops, this handler runs again on every pass through the end.
            VideoPlayer.loopPointReached += OnVideoEnd;
        }

        if (LogoCanvasGroup != null)
        {
            // The logo is shown fully opaque but ignores clicks and lets raycasts pass to UI
            // beneath it.
            LogoCanvasGroup.alpha = 1f;
            LogoCanvasGroup.interactable = false;
            LogoCanvasGroup.blocksRaycasts = false;
            LogoCanvasGroup.gameObject.SetActive(true);
        }
    }

    private void OnVideoEnd(VideoPlayer source)
    {
        if (DisclaimerManager != null)
        {
            DisclaimerManager.ShowDisclaimer();
        }

        OnVideoFinished?.Invoke();
    }

    private void OnDestroy()
    {
        if (VideoPlayer != null)
        {
            VideoPlayer.loopPointReached -= OnVideoEnd;
        }
    }
}
