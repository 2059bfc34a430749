using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace UnityMyMultiLanguage
{
    /// <summary>
    /// The ML Font control.
    /// </summary>
    public class MLFonts
    {
        /// <summary>
        /// The data format of json.
        /// </summary>
        private readonly Dictionary<string, string> _data;

        /// <summary>
        /// Holds the font names for one language index. MLManager builds a new instance on every
        /// language change.
        /// </summary>
        public MLFonts(MLLoader loader, int languageIndex)
        {
            _data = loader.GetLanguageFontData(languageIndex);
        }

        /// <summary>
        /// Each value is a font name for GetFont. A key missing from the language data throws
        /// KeyNotFoundException when read.
        /// </summary>
        public string PANEL_COMMENT_TITLE_FONT { get { return _data["PANEL_COMMENT_TITLE_FONT"]; } }
        public string PANEL_COMMENT_CONTENT_FONT { get { return _data["PANEL_COMMENT_CONTENT_FONT"]; } }

        /// <summary>
        /// Get Font from Resources folder by using a name.
        /// </summary>
        /// <param name="key">
        /// The font name.
        /// </param>
        public Font GetFont(string key)
        {
            string resourcePath = String.Format("{0}/{1}", MLDefinition.basePathFontSimple, key);

            // Returns null when no Font exists at UnityMyMultiLanguage/Fonts/key in a Resources
            // folder.
            return Resources.Load<Font>(resourcePath);
        }
    }
}
