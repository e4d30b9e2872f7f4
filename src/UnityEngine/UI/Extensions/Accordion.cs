/*
 * Holds a transition mode and duration for an accordion group. It requires a vertical layout, a
 * content size fitter and a toggle group on the same object.
 */
using UnityEngine.Events;

namespace UnityEngine.UI.Extensions
{
    [RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
    [AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
    public class Accordion : MonoBehaviour
    {
        /// <summary>
        /// Instant switches sections at once. Tween animates them.
        /// </summary>
        public enum Transition
        {
            Instant,
            Tween
        }
        [SerializeField]
        private Transition m_Transition;
        [SerializeField]
        private float m_TransitionDuration = 0.3f;

        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
        public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }
    }
}
