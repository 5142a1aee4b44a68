/*
 * Binds a slider to the stored sensitivity: enabling loads the saved value, and each change is
 * broadcast, shown as a percentage and saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class SensivitySlider : MonoBehaviour
{
    Slider _sliderSensivity;
    Text _textSensitivity;


    void Awake()
    {
        _sliderSensivity = GameUtility.FindDeepChild<Slider>(gameObject, "Slider");
        _textSensitivity = GameUtility.FindDeepChild<Text>(gameObject, "Text_SetValue");
        _sliderSensivity.onValueChanged.AddListener(OnSliderValueChanged);
    }

    void OnEnable()
    {
        _sliderSensivity.value = ArchiveData.GetInstance().GetSensivityValue();
    }


    void OnSliderValueChanged(float value)
    {
        // Only the broadcast value is floored at 0.05; the label and saved value use the raw
        // value, so 0.02 sends 0.05 but shows "2" and saves 0.02.
        var setSensitivityValue = value < 0.05f ? 0.05f : value;
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent("ON_SENSITIVITY_VALUE_CHANGED_EVENT",
            setSensitivityValue);
        _textSensitivity.text = (int) (value * 100) + string.Empty;
        ArchiveData.GetInstance().SetSensivityValue(value);
    }

    void Update()
    {
    }
}
