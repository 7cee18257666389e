/*
 * Turns the Player/Block input action into blocking state kept on a sibling PlayerStats component,
 * and mirrors that state onto a bool on the sword Animator. The press and release handlers only
 * start or stop blocking on PlayerStats. Update polls PlayerStats every frame, drains stamina
 * while a block lasts, and sends the bool to the animator only when the state has changed.
 * Disabling the component ends any block and clears the bool at once.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public sealed class BlockingSystem : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private InputActionAsset _inputActions;
    [SerializeField] private Animator _swordAnimator;

    [Header("Block Animation")]
    [SerializeField] private string _blockAnimatorBool = "IsBlocking";
    [SerializeField] private string _blockAnimationState = "Block";

    [Header("Settings")]
    [SerializeField] private bool _blockEnabled = true;

    private InputAction _blockAction;
    private PlayerStats _playerStats;
    private bool _wasBlocking;

    /// <summary>
    /// Reads PlayerStats directly, so it is false whenever that component is missing.
    /// </summary>
    public bool IsBlocking => _playerStats != null && _playerStats.IsBlocking;

    private void Awake()
    {
        _playerStats = GetComponent<PlayerStats>();

        if (_inputActions != null)
        {
            _blockAction = _inputActions.FindAction("Player/Block");
        }
    }

    private void OnEnable()
    {
        _inputActions?.Enable();

        // Handlers are attached on each enable, as OnDisable detaches them.
        if (_blockAction != null)
        {
            _blockAction.performed += OnBlockStarted;
            _blockAction.canceled += OnBlockCanceled;
        }
    }

    private void OnDisable()
    {
        // Only this component's own action is disabled; other components share the asset.
        if (_blockAction != null)
        {
            _blockAction.Disable();
            _blockAction.performed -= OnBlockStarted;
            _blockAction.canceled -= OnBlockCanceled;
        }

        // Update does not run while disabled, so the animator bool is cleared here rather than
        // left showing a block.
        if (_playerStats != null && _playerStats.IsBlocking)
        {
            _playerStats.StopBlocking();
            UpdateAnimator(false);
        }
    }

    private void Start()
    {
        // Repeats the Awake lookup and only acts if Awake found no PlayerStats.
        if (_playerStats == null)
        {
            _playerStats = GetComponent<PlayerStats>();
        }
    }

    private void Update()
    {
        // With health at zero or below, stamina drain and animator sync both stop, so the bool
        // stays as last set.
        if (!_blockEnabled || _playerStats == null || _playerStats.CurrentHealth <= 0) return;

        if (_playerStats.IsBlocking)
        {
            _playerStats.DrainStaminaWhileBlocking();
        }

        // _wasBlocking holds the value last sent to the animator, so SetBool runs only on a
        // change, whatever changed the PlayerStats state.
        if (_wasBlocking != _playerStats.IsBlocking)
        {
            _wasBlocking = _playerStats.IsBlocking;
            UpdateAnimator(_wasBlocking);
        }
    }

    private void OnBlockStarted(InputAction.CallbackContext context)
    {
        if (!_blockEnabled || _playerStats == null) return;

        // A block starts only if PlayerStats reports at least 1 stamina.
        if (_playerStats.HasEnoughStamina(1f))
        {
            _playerStats.StartBlocking();
        }
    }

    private void OnBlockCanceled(InputAction.CallbackContext context)
    {
        if (_playerStats != null && _playerStats.IsBlocking)
        {
            _playerStats.StopBlocking();
        }
    }

    private void UpdateAnimator(bool blocking)
    {
        if (_swordAnimator != null)
        {
            _swordAnimator.SetBool(_blockAnimatorBool, blocking);
        }
    }

    public void SetBlockEnabled(bool enabled)
    {
        _blockEnabled = enabled;

        if (!enabled && _playerStats != null && _playerStats.IsBlocking)
        {
            _playerStats.StopBlocking();
        }
    }
}
