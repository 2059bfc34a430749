/*
 * Exposes one language's localized strings as read-only properties over a key-to-text dictionary
 * that MLLoader builds for a language index. MLManager.LoadLanguage creates a new instance
 * whenever the language changes, so an MLTexts kept by a caller keeps serving the old language.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UnityMyMultiLanguage
{
    /// <summary>
    /// The ML text control.
    /// </summary>
    public class MLTexts
    {
        /// <summary>
        /// The data format of json.
        /// </summary>
        private readonly Dictionary<string, string> _data;
        
        public MLTexts(MLLoader loader, int languageIndex)
        {
            // The dictionary is fetched once here, and the instance is tied to this one
            // languageIndex.
            _data = loader.GetLanguageTextData(languageIndex);
        }

        /// <summary>
        /// Each property reads the dictionary directly with its indexer, so a key missing from the
        /// language data throws KeyNotFoundException when it is read, rather than returning null.
        /// </summary>
        public string COMMENT_TITLE_IS_FUN { get { return _data["COMMENT_TITLE_IS_FUN"]; } }
        public string COMMENT_TITLE_OPNION { get { return _data["COMMENT_TITLE_OPNION"]; } }
        public string COMMENT_TITLE_TO_STORE_COMMENT { get { return _data["COMMENT_TITLE_TO_STORE_COMMENT"]; } }
        public string COMMENT_FUN { get { return _data["COMMENT_FUN"]; } }
        public string COMMENT_ORDINARY { get { return _data["COMMENT_ORDINARY"]; } }
        public string COMMENT_BORING { get { return _data["COMMENT_BORING"]; } }
        public string COMMENT_TO_OPNION { get { return _data["COMMENT_TO_OPNION"]; } }
        public string COMMENT_TO_COMMENT { get { return _data["COMMENT_TO_COMMENT"]; } }
        public string COMMENT_BACK_TO_GAME { get { return _data["COMMENT_BACK_TO_GAME"]; } }
        public string COMMENT_LOCALNOTIFICATION { get { return _data["COMMENT_LOCALNOTIFICATION"]; } }
        /// <summary>
        /// The size and line-height entries are returned as raw strings, so any number parsing is
        /// left to the caller.
        /// </summary>
        public string PANEL_COMMENT_FEEL_TITLE_SIZE { get { return _data["PANEL_COMMENT_FEEL_TITLE_SIZE"]; } }
        public string PANEL_COMMENT_FEEL_CONTENT_SIZE { get { return _data["PANEL_COMMENT_FEEL_CONTENT_SIZE"]; } }
        public string PANEL_COMMENT_REVIEW_TITLE_SIZE { get { return _data["PANEL_COMMENT_REVIEW_TITLE_SIZE"]; } }
        public string PANEL_COMMENT_REVIEW_CONTENT_SIZE { get { return _data["PANEL_COMMENT_REVIEW_CONTENT_SIZE"]; } }
        public string PANEL_COMMENT_IMPROVE_TITLE_SIZE { get { return _data["PANEL_COMMENT_IMPROVE_TITLE_SIZE"]; } }
        public string PANEL_COMMENT_IMPROVE_CONTENT_SIZE { get { return _data["PANEL_COMMENT_IMPROVE_CONTENT_SIZE"]; } }
        public string PANEL_COMMENT_TITLE_LINE_HEIGHT { get { return _data["PANEL_COMMENT_TITLE_LINE_HEIGHT"]; } }
    }
}
