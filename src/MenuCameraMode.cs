using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Leans the camera toward the cursor: the screen centre maps to zero rotation and each edge to at
/// most _maxCursorLookAngle * _cursorFollowStrength degrees, 4.5 with the defaults.
/// </summary>
public class MenuCameraMode : MonoBehaviour
{
    [Header("Настройки вращения")]
    [SerializeField] private float _cursorFollowStrength = 0.3f;
    [SerializeField] private float _maxCursorLookAngle = 15f;

    [Header("Ограничения углов")]
    [SerializeField] private float _minHorizontalAngle = -45f;
    [SerializeField] private float _maxHorizontalAngle = 45f;
    [SerializeField] private float _minVerticalAngle = -30f;
    [SerializeField] private float _maxVerticalAngle = 30f;
    [SerializeField] private float _minRollAngle = -15f;
    [SerializeField] private float _maxRollAngle = 15f;

    private InputAction _mousePositionAction;
    private float _verticalRotation;
    private float _horizontalRotation;
    private float _rollRotation;
    private Quaternion _targetRotation;

    void Awake()
    {
        // A standalone action bound to the mouse position; Update reads Mouse.current directly
        // instead, so this action only stays enabled until OnDestroy.
        _mousePositionAction = new InputAction(type: InputActionType.Value, binding: "<Mouse>/position");
        _mousePositionAction.Enable();
    }

    void Start()
    {
        _targetRotation = transform.rotation;

        // Seeds the smoothed angles from the starting pose, but Update lerps them toward cursor
        // targets near zero, so the camera eases away from that pose. Euler angles run 0 to 360, so
        // they are taken as signed: a slight negative tilt stays near zero.
        Vector3 euler = transform.rotation.eulerAngles;
        _horizontalRotation = Mathf.DeltaAngle(0f, euler.y);
        _verticalRotation = Mathf.DeltaAngle(0f, euler.x);
        _rollRotation = Mathf.DeltaAngle(0f, euler.z);
    }

    void Update()
    {
        if (Mouse.current == null)
            return;

        Vector2 mousePosition = Mouse.current.position.ReadValue();
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        float normalizedX = (mousePosition.x / screenWidth) * 2f - 1f;
        // Y is flipped so a cursor near the top gives -1; as pitch this tilts the camera up.
        // Example: on a 1080 px screen y = 1080 gives -1, y = 540 gives 0.
        float normalizedY = ((screenHeight - mousePosition.y) / screenHeight) * 2f - 1f;

        float cursorInfluenceX = normalizedY * _maxCursorLookAngle * _cursorFollowStrength;
        float cursorInfluenceY = normalizedX * _maxCursorLookAngle * _cursorFollowStrength;
        // Roll follows horizontal cursor position at half the yaw strength.
        float cursorInfluenceZ = normalizedX * _maxCursorLookAngle * _cursorFollowStrength * 0.5f;

        // A lerp factor of 10 * deltaTime makes the follow rate roughly frame-rate independent; at
        // 60 fps each frame closes about a sixth of the gap.
        _horizontalRotation = Mathf.Lerp(_horizontalRotation, cursorInfluenceY, 10f * Time.deltaTime);
        _verticalRotation = Mathf.Lerp(_verticalRotation, cursorInfluenceX, 10f * Time.deltaTime);
        _rollRotation = Mathf.Lerp(_rollRotation, cursorInfluenceZ, 10f * Time.deltaTime);

        // Clamping runs after smoothing, so the limits bind only when they are tighter than the
        // cursor range.
        _horizontalRotation = Mathf.Clamp(_horizontalRotation, _minHorizontalAngle, _maxHorizontalAngle);
        _verticalRotation = Mathf.Clamp(_verticalRotation, _minVerticalAngle, _maxVerticalAngle);
        _rollRotation = Mathf.Clamp(_rollRotation, _minRollAngle, _maxRollAngle);

        _targetRotation = Quaternion.Euler(_verticalRotation, _horizontalRotation, _rollRotation);
        transform.rotation = _targetRotation;
    }

    void OnDestroy()
    {
        _mousePositionAction?.Disable();
    }
}
