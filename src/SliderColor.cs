/*
 * Tints a slider's fill image between EmptyColor and FullColor by the value passed to ChangeColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderColor : MonoBehaviour {

    public Color EmptyColor, FullColor;

    private Image renderImage;
    private Color currentColor;
    private Slider LocalSlider;
    private float alpha = 1;

    private void Start() {
        LocalSlider = GetComponent<Slider>();
        renderImage = LocalSlider.fillRect.GetComponent<Image>();
    }

    /// <summary>
    /// Color.Lerp clamps to 0..1, so values outside that give the end colours; calls before Start,
    /// while renderImage is unset, are ignored.
    /// </summary>
    public void ChangeColor(float _value) {
        if(renderImage) {
            renderImage.color = Color.Lerp(EmptyColor, FullColor, _value);
        }
    }
}
