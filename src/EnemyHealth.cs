/*
 * Holds an enemy's health and handles its trigger contacts. A Weapon-tagged collider costs the
 * enemy health, and a Player-tagged one hurts the PlayerStats on or above it unless that player is
 * blocking. TakeDamage destroys the GameObject once health reaches zero or below.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    [SerializeField] private float _maxHealth = 100f;
    [SerializeField] private float _currentHealth;
    [SerializeField] private float _attackDamage = 25f;

    public float MaxHealth => _maxHealth;
    public float CurrentHealth => _currentHealth;
    public float AttackDamage => _attackDamage;

    private void Awake()
    {
        // The serialized current health is overwritten, so every enemy starts at full health.
        _currentHealth = _maxHealth;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Weapon"))
        {
            // A flat 25 per Weapon-tagged contact, not read from the weapon.
            TakeDamage(25f);
        }
        else if (other.CompareTag("Player"))
        {
            PlayerStats playerStats = other.GetComponentInParent<PlayerStats>();

            if (playerStats != null)
            {
                if (playerStats.IsBlocking)
                {
                    Debug.Log($"{gameObject.name}: Атака заблокирована!");
                }
                else
                {
                    playerStats.TakeDamage(_attackDamage);
                }
            }
        }
    }

    public void TakeDamage(float damage)
    {
        // Hits after death are ignored; with 100 health, four 25-point hits reach 0 and destroy
        // the object.
        if (_currentHealth <= 0) return;

        _currentHealth -= damage;
        Debug.Log($"{gameObject.name} получил урон: {damage}. HP: {_currentHealth}");

        if (_currentHealth <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        Debug.Log($"{gameObject.name} убит!");
        Destroy(gameObject);
    }
}
