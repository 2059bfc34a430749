// Stand-in for Unity's UnityEngine.Canvas and UnityEngine.CanvasGroup; engine stand-in, Unity is not
// rebuilt here. They hold their values; nothing is drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    /// <summary>
    /// Fades and locks a group of UI. An enabled group with interactable false makes every
    /// Selectable on its object and below it non-interactable (Selectable.IsInteractable).
    /// </summary>
    public class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        private bool m_Interactable = true;
        private bool m_BlocksRaycasts = true;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }
    }
}
