/*
 * Shows the player's stamina as an image fill with a low-stamina colour and an optional rounded
 * number, and can hide its container while stamina stays full. Awake finds the PlayerStats,
 * subscribes UpdateStaminaUI to stamina changes and OnBlocked to block events, and OnDestroy
 * removes both listeners. Each frame, Update runs the hide timer. OnBlocked makes the bar visible
 * again and restarts that timer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Худ стамины
/// Вертикальная полоса или круг
/// </summary>
public class StaminaUI : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Image _staminaFillImage;
    [SerializeField] private TextMeshProUGUI _staminaText;
    [SerializeField] private GameObject _staminaContainer;

    [Header("Settings")]
    [SerializeField] private bool _showText = true;
    [SerializeField] private bool _hideWhenFull = false;
    [SerializeField] private float _hideDelay = 2f;

    [Header("Colors")]
    [SerializeField] private Color _normalColor = new Color(0.2f, 0.8f, 0.4f);
    [SerializeField] private Color _lowColor = new Color(0.9f, 0.3f, 0.2f);
    /// <summary>
    /// The bar turns _lowColor at or below this fraction of max. For example, with 0.25, a stamina
    /// of 25 out of 100 counts as low.
    /// </summary>
    [SerializeField] private float _lowThreshold = 0.25f;

    private PlayerStats _playerStats;
    private float _hideTimer;
    /// <summary>
    /// Only HideStaminaBar and ShowStaminaBar change this flag, and only when a container is
    /// assigned.
    /// </summary>
    private bool _isHidden;

    private void Awake()
    {
        _playerStats = FindObjectOfType<PlayerStats>();

        if (_playerStats != null)
        {
            _playerStats.OnStaminaChanged.AddListener(UpdateStaminaUI);
            _playerStats.OnBlocked.AddListener(OnBlocked);
        }

        if (_staminaFillImage != null)
        {
            _staminaFillImage.color = _normalColor;
        }
    }

    private void OnDestroy()
    {
        if (_playerStats != null)
        {
            _playerStats.OnStaminaChanged.RemoveListener(UpdateStaminaUI);
            _playerStats.OnBlocked.RemoveListener(OnBlocked);
        }
    }

    private void Start()
    {
        // Draws the initial state before any stamina event arrives. With _hideWhenFull set, the
        // bar starts hidden even if stamina is not full, and Update shows it again on the first
        // frame below max.
        UpdateStaminaUI();

        if (_hideWhenFull)
        {
            HideStaminaBar();
        }
    }

    private void Update()
    {
        if (_playerStats == null) return;

        // Таймер скрытия при полной стамине
        if (_hideWhenFull && _playerStats.CurrentStamina >= _playerStats.MaxStamina)
        {
            // The timer grows only while stamina is at max. With _hideDelay 2 at 60 fps, about 120
            // full frames pass before the bar hides.
            _hideTimer += Time.deltaTime;
            if (_hideTimer >= _hideDelay && !_isHidden)
            {
                HideStaminaBar();
            }
        }
        else
        {
            // Any frame below max resets the timer, so the whole delay starts over after each use.
            _hideTimer = 0f;
            if (_isHidden)
            {
                ShowStaminaBar();
            }
        }
    }

    private void UpdateStaminaUI()
    {
        if (_playerStats == null) return;

        float normalized = _playerStats.StaminaNormalized;

        // Обнова
        if (_staminaFillImage != null)
        {
            _staminaFillImage.fillAmount = normalized;

            // красный при усталости
            if (normalized <= _lowThreshold)
            {
                _staminaFillImage.color = _lowColor;
            }
            else
            {
                _staminaFillImage.color = _normalColor;
            }
        }

        // показать оставшуюся стамину
        if (_staminaText != null && _showText)
        {
            // Rounds the raw current stamina, not the normalized value, so 37.6 shows as "38".
            _staminaText.text = Mathf.RoundToInt(_playerStats.CurrentStamina).ToString();
        }
    }

    private void OnBlocked()
    {
        // показать стамину если она заблокирована
        if (_staminaContainer != null && _isHidden)
        {
            ShowStaminaBar();
        }
        // Resetting here means a block while stamina is full delays hiding by another full
        // _hideDelay.
        _hideTimer = 0f;
    }

    private void HideStaminaBar()
    {
        if (_staminaContainer != null)
        {
            _staminaContainer.SetActive(false);
            _isHidden = true;
        }
    }

    private void ShowStaminaBar()
    {
        if (_staminaContainer != null)
        {
            _staminaContainer.SetActive(true);
            _isHidden = false;
        }
    }

    public void SetVisibility(bool visible)
    {
        if (_staminaContainer != null)
        {
            _staminaContainer.SetActive(visible);
        }
    }

    public bool HideWhenFull
    {
        get => _hideWhenFull;
        set => _hideWhenFull = value;
    }
}
