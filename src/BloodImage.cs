/*
 * Crops this RawImage horizontally to the value of the Slider two levels up, each time its
 * RectTransform changes size.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 血量
/// 用一个RawImage与Slider的Handle绑定
/// </summary>
public class BloodImage : RawImage
{
    private Slider _BloodSlider;

    protected override void OnRectTransformDimensionsChange()
    {
        base.OnRectTransformDimensionsChange();
        if (_BloodSlider == null)
        {
            _BloodSlider = transform.parent.parent.GetComponent<Slider>();
        }
        if (_BloodSlider != null)
        {
            var value = _BloodSlider.value;
            // A slider value of 0.4 keeps the left 40% of the texture.
            uvRect = new Rect(0f, 0f, value, 1);
        }
    }
}
