// Stand-in for Unity's UnityEngine.SpriteRenderer; engine stand-in, Unity is not rebuilt here. It holds
// the sprite and tint; nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        private Sprite m_Sprite;
        private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
