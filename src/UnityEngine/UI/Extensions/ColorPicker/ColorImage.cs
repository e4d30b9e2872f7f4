/*
 * Keeps an Image's color matching the linked color picker by listening to its value changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions.ColorPicker
{
    [RequireComponent(typeof (Image))]
    public class ColorImage : MonoBehaviour {

        public ColorPickerControl picker;
        Image image;

        void Awake()
        {
            image = GetComponent<Image>();
            // picker must be assigned before Awake runs. The listener added here is removed in
            // OnDestroy, so a destroyed image is not updated.
            picker.onValueChanged.AddListener (ColorChanged);
        }
        void OnDestroy()
        {
            picker.onValueChanged.RemoveListener(ColorChanged);
        }
        void ColorChanged(Color newColor)
        {
            image.color = newColor;
        }
    }
}
