// Stand-in for TextMesh Pro's TMPro namespace (TMP_Text, TextMeshPro, TMP_FontAsset); engine stand-in,
// Unity is not rebuilt here. The text components hold their values; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Placeholder font asset; whoever makes one sets its name.
    /// </summary>
    public class TMP_FontAsset : Object
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class TMP_Text : Graphic
    {
        private string m_Text = "";
        private TMP_FontAsset m_FontAsset;
        private float m_FontSize = 36f;

        /// <summary>
        /// Never null: null is kept as "".
        /// </summary>
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public TMP_FontAsset font
        {
            get { return m_FontAsset; }
            set { m_FontAsset = value; }
        }

        public float fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }

    /// <summary>
    /// Text in the world (not on a canvas), as the blocks' HP labels.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class TextMeshPro : TMP_Text
    {
    }
}
