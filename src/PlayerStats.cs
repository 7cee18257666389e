/*
 * Keeps the player's health and stamina. Every stamina change goes through SetStamina, which
 * clamps to 0..max and raises OnStaminaChanged; health changes clamp without an event.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The player's health and stamina: stamina comes back over time while not blocking and drains while
/// blocking and on attacks; every stamina change raises OnStaminaChanged.
/// </summary>
public class PlayerStats : MonoBehaviour
{
    [Header("Health")]
    [SerializeField] private float _maxHealth = 100f;

    [Header("Stamina")]
    [SerializeField] private float _maxStamina = 100f;
    [SerializeField] private float _staminaRegenPerSecond = 10f;
    [SerializeField] private float _blockDrainPerSecond = 20f;
    [Tooltip("Должна совпадать с SimpleCombat._staminaCostPerAttack")]
    [SerializeField] private float _attackStaminaCost = 5f;

    [Header("Events")]
    public UnityEvent OnStaminaChanged = new UnityEvent();
    public UnityEvent OnBlocked = new UnityEvent();

    private float _currentHealth;
    private float _currentStamina;
    private bool _isBlocking;

    public float CurrentHealth => _currentHealth;
    public float CurrentStamina => _currentStamina;
    public float MaxStamina => _maxStamina;
    public float StaminaNormalized => _currentStamina / _maxStamina;
    public bool IsBlocking => _isBlocking;

    private void Awake()
    {
        _currentHealth = _maxHealth;
        _currentStamina = _maxStamina;
    }

    private void Update()
    {
        // Each frame adds 10 × deltaTime, so 60 frames at 1/60 s add about 10; the clamp stops it
        // at the maximum.
        if (!_isBlocking && _currentStamina < _maxStamina)
        {
            SetStamina(_currentStamina + _staminaRegenPerSecond * Time.deltaTime);
        }
    }

    public void TakeDamage(float damage)
    {
        // Clamped to 0..max, so health never drops below 0.
        _currentHealth = Mathf.Clamp(_currentHealth - damage, 0f, _maxHealth);
        Debug.Log($"{gameObject.name} получил урон: {damage}. HP: {_currentHealth}");
    }

    public bool HasEnoughStamina(float amount)
    {
        return _currentStamina >= amount;
    }

    public void StartBlocking()
    {
        _isBlocking = true;
        // OnBlocked fires on every StartBlocking call, even if already blocking.
        OnBlocked.Invoke();
    }

    public void StopBlocking()
    {
        _isBlocking = false;
    }

    public void DrainStaminaWhileBlocking()
    {
        // Scaled by deltaTime, so 60 calls at 1/60 s take 20. Reaching 0 ends blocking, which lets
        // Update's regeneration resume.
        SetStamina(_currentStamina - _blockDrainPerSecond * Time.deltaTime);

        if (_currentStamina <= 0f)
        {
            StopBlocking();
        }
    }

    public void DrainStaminaOnAttack()
    {
        // A flat cost of 5 per attack, not scaled by time. It does not check HasEnoughStamina
        // itself; the clamp keeps stamina at 0 or above.
        SetStamina(_currentStamina - _attackStaminaCost);
    }

    private void SetStamina(float value)
    {
        _currentStamina = Mathf.Clamp(value, 0f, _maxStamina);
        OnStaminaChanged.Invoke();
    }
}
