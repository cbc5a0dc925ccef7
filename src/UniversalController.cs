using UnityEngine;

/// <summary>
/// The one object that lives across scenes; it owns the loading panel.
/// </summary>
public class UniversalController : MonoBehaviour
{
    public static UniversalController Instance;
    public GameObject LoadingPanel;

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ShowLoading()
    {
        LoadingPanel.SetActive(true);
    }

    public void HideLoading()
    {
        LoadingPanel.SetActive(false);
    }
}
