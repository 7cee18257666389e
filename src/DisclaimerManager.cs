using UnityEngine;

/// <summary>
/// Keeps the disclaimer panel hidden until ShowDisclaimer is called once the logo video ends.
/// </summary>
public class DisclaimerManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private GameObject _disclaimerPanel;

    private void Awake()
    {
        if (_disclaimerPanel != null)
        {
            _disclaimerPanel.SetActive(false);
        }
    }

    public void ShowDisclaimer()
    {
        if (_disclaimerPanel != null)
        {
            _disclaimerPanel.SetActive(true);
        }
    }
}
