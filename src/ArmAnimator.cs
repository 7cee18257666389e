using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays ArmAnimation sprite clips on the bare-hand arm's Image and shows or hides the arm.
/// </summary>
public class ArmAnimator : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private Image _armImage;

    [Header("Animations")]
    [SerializeField] private ArmAnimation[] _animations = new ArmAnimation[0];

    [Header("Events")]
    [Tooltip("Срабатывает с именем анимации, когда незацикленная анимация заканчивается")]
    public ArmAnimationEvent OnAnimationFinished = new ArmAnimationEvent();

    private ArmAnimation _currentAnimation;
    private float _animationTime;
    private bool _isFinished;

    private void OnEnable()
    {
        if (_animations.Length > 0)
        {
            Play(_animations[0].name);
        }
    }

    private void Update()
    {
        if (_currentAnimation == null || _isFinished) return;

        _animationTime += Time.deltaTime;

        if (_animationTime >= _currentAnimation.Duration)
        {
            if (!_currentAnimation.loop)
            {
                // A clip that does not loop stays on its last frame.
                _isFinished = true;
                ShowFrame(_currentAnimation.sprites.Length - 1);
                OnAnimationFinished.Invoke(_currentAnimation.name);
                return;
            }

            _animationTime %= _currentAnimation.Duration;
        }

        ShowFrame((int)(_animationTime * _currentAnimation.frameRate));
    }

    /// <summary>
    /// Plays the named clip from its first frame; an unknown name is ignored.
    /// </summary>
    public void Play(string animationName)
    {
        ArmAnimation animation = System.Array.Find(_animations, a => a.name == animationName);
        if (animation == null) return;

        _currentAnimation = animation;
        _animationTime = 0f;
        _isFinished = false;
        ShowFrame(0);
    }

    private void ShowFrame(int index)
    {
        if (_armImage != null)
        {
            _armImage.sprite = _currentAnimation.sprites[System.Math.Min(index, _currentAnimation.sprites.Length - 1)];
        }
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
