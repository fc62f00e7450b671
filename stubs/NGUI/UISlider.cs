// Stand-in for NGUI's UISlider: holds a value kept within 0..1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    float mValue = 1.0f;

    public float sliderValue
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}
