/*
 * Turns presses of Player/MainAttack into an Attack trigger on the weapon Animator. A press is
 * dropped while the player blocks, within the cooldown of the last accepted attack, or when
 * PlayerStats reports too little stamina. An accepted press records its time and asks PlayerStats
 * to drain stamina before firing the trigger.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class SimpleCombat : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private InputActionAsset _inputActions;
    [SerializeField] private Animator _weaponAnimator;
    [SerializeField] private PlayerStats _playerStats;

    [Header("Settings")]
    [SerializeField] private float _damage = 25f;
    [SerializeField] private float _attackCooldown = 0.5f;
    [SerializeField] private float _staminaCostPerAttack = 5f;

    private InputAction _attackAction;
    private float _lastAttackTime;

    public float Damage => _damage;

    private void Awake()
    {
        if (_playerStats == null)
        {
            _playerStats = GetComponent<PlayerStats>();
        }

        if (_inputActions != null)
        {
            _attackAction = _inputActions.FindAction("Player/MainAttack");
        }
    }

    private void OnEnable()
    {
        _inputActions?.Enable();

        if (_attackAction != null)
        {
            _attackAction.performed += OnAttack;
        }
    }

    private void OnDisable()
    {
        if (_attackAction != null)
        {
            _attackAction.Disable();
            _attackAction.performed -= OnAttack;
        }
    }

    private void OnAttack(InputAction.CallbackContext context)
    {
        if (_playerStats != null && _playerStats.IsBlocking)
            return;

        // With a 0.5 s cooldown, a press 0.4 s after the last attack is refused; since the stored
        // time starts at 0, presses in the first 0.5 s of play are refused too.
        if (Time.time - _lastAttackTime < _attackCooldown)
            return;

        // Without PlayerStats, only the cooldown gates attacks.
        if (_playerStats != null && !_playerStats.HasEnoughStamina(_staminaCostPerAttack))
            return;

        _lastAttackTime = Time.time;

        if (_playerStats != null)
        {
            // The stamina check uses this component's cost, while the drain call passes no amount.
            _playerStats.DrainStaminaOnAttack();
        }

        if (_weaponAnimator != null)
        {
            _weaponAnimator.SetTrigger("Attack");
        }
    }
}
