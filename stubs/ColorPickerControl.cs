// Stand-in for the one class of the UI Extensions library that ColorImage uses: a picker whose
// colour, when set, raises onValueChanged. Nothing is drawn.
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions.ColorPicker
{
    public class ColorChangedEvent : UnityEvent<Color>
    {
    }

    public class ColorPickerControl : MonoBehaviour
    {
        Color currentColor;

        public ColorChangedEvent onValueChanged = new ColorChangedEvent();

        public Color CurrentColor
        {
            get => currentColor;
            set
            {
                currentColor = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
