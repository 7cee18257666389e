/*
 * Switches the player between a sword object and an animated bare hand, driven by the
 * Player/SwitchWeapon input or by public calls. One flag records which of the two is equipped.
 * UpdateWeapons activates the sword object when the flag is set and passes the opposite value to
 * the ArmAnimator, so both follow the flag in step.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public sealed class WeaponSwitcher : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private InputActionAsset _inputActions;
    [SerializeField] private ArmAnimator _armAnimator;
    [SerializeField] private GameObject _swordObject;
    [SerializeField] private Animator _swordAnimator;

    private InputAction _switchAction;
    /// <summary>
    /// Starts true, so the sword is the default weapon.
    /// </summary>
    private bool _isSwordEquipped = true;

    public bool IsSwordEquipped => _isSwordEquipped;

    private void Awake()
    {
        if (_inputActions != null)
        {
            _switchAction = _inputActions.FindAction("Player/SwitchWeapon");
        }
    }

    private void OnEnable()
    {
        _inputActions?.Enable();

        if (_switchAction != null)
        {
            _switchAction.performed += OnSwitchPerformed;
        }
    }

    private void OnDisable()
    {
        if (_switchAction != null)
        {
            _switchAction.Disable();
            _switchAction.performed -= OnSwitchPerformed;
        }
    }

    private void Start()
    {
        // The initial sync happens only when both references are set; otherwise the scene stays as
        // authored until the first switch.
        if (_armAnimator != null && _swordObject != null)
        {
            UpdateWeapons();
        }
    }

    private void OnSwitchPerformed(InputAction.CallbackContext context)
    {
        ToggleWeapon();
    }

    public void ToggleWeapon()
    {
        _isSwordEquipped = !_isSwordEquipped;
        UpdateWeapons();
    }

    public void EquipSword()
    {
        // The equip calls do nothing when that weapon is already equipped, unlike ToggleWeapon.
        if (!_isSwordEquipped)
        {
            _isSwordEquipped = true;
            UpdateWeapons();
        }
    }

    public void EquipHand()
    {
        if (_isSwordEquipped)
        {
            _isSwordEquipped = false;
            UpdateWeapons();
        }
    }

    private void UpdateWeapons()
    {
        if (_swordObject != null)
        {
            _swordObject.SetActive(_isSwordEquipped);
        }

        if (_armAnimator != null)
        {
            _armAnimator.SetActive(!_isSwordEquipped);
        }
    }
}
