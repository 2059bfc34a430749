using UnityEngine;

namespace UnityGame.Obrarex
{
    /// <summary>
    /// Reads the pointer for aiming: dragging while mouse button 0 is held, and the x movement
    /// (in screen pixels) since the previous frame of play.
    /// </summary>
    public class DragHandler : IGameSystem
    {
        public bool isDragging;

        private Vector3 m_LastMousePosition;
        private float m_DistanceX;

        public DragHandler(GameManager gameManager) : base(gameManager)
        {
        }

        public override void Initialize()
        {
            isDragging = false;
            m_DistanceX = 0f;
            m_LastMousePosition = Input.mousePosition;
        }

        public override void SystemUpdate()
        {
            Vector3 mousePosition = Input.mousePosition;
            bool wasDragging = isDragging;

            isDragging = Input.GetMouseButton(0);

            // The frame the press starts gives no movement, so the cannon does not jump by
            // the distance the pointer moved while not held.
            m_DistanceX = (isDragging && wasDragging) ? mousePosition.x - m_LastMousePosition.x : 0f;

            m_LastMousePosition = mousePosition;
        }

        /// <summary>
        /// This frame's mouse x less last frame's: positive when dragging right.
        /// </summary>
        public float DistanceBetweenLastFrameAndNewFrameMousePositionOnXAxis()
        {
            return m_DistanceX;
        }

        public override void Pause()
        {
            isDragging = false;
            m_DistanceX = 0f;
        }

        public override void Resume()
        {
        }
    }
}
