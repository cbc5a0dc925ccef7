using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay scene's controller and its energy slider, which runs down once restarted.
/// </summary>
public class Controller : MonoBehaviour
{
    public Image EnergySlider;
    public float SliderSpeed = 0.05f;
    private bool IsEnergy = false;

    private void Start()
    {
        // LoadLevel showed the loading panel before loading this scene.
        UniversalController.Instance.HideLoading();
    }

    private void Update()
    {
        // Image clamps fillAmount, so the slider stops at empty.
        if (IsEnergy)
        {
            EnergySlider.fillAmount -= SliderSpeed * Time.deltaTime;
            IsEnergy = EnergySlider.fillAmount > 0;
        }
    }

    public void ResetAndStartSlider()
    {
        EnergySlider.fillAmount = 1f;
        IsEnergy = true;
    }
}
