using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityMyMultiLanguage
{
    /// <summary>
    /// The ML manager control.
    /// </summary>
    public class MLManager
    {
        /// <summary>
        /// The ML loader.
        /// </summary>
        private MLLoader _loader;

        /// <summary>
        /// The ML texts data.
        /// </summary>
        private MLTexts _datasText;

        /// <summary>
        /// The ML images data.
        /// </summary>
        private MLImages _datasImage;

        /// <summary>
        /// The ML fonts data.
        /// </summary>
        private MLFonts _datasFont;

        /// <summary>
        /// The current using language.
        /// </summary>
        private string _language;

        /// <summary>
        /// The singleton instance.
        /// </summary>
        private static MLManager _Instance;

        /// <summary>
        /// Private constructor.
        /// </summary>
        private MLManager()
        {
        }

        /// <summary>
        /// The ML texts.
        /// </summary>
        public static MLTexts Texts
        {
            // Every static accessor needs Init first. Before that _Instance is null and access
            // throws.
            get { return _Instance._datasText; }
        }

        /// <summary>
        /// The ML images.
        /// </summary>
        public static MLImages Images
        {
            get { return _Instance._datasImage; }
        }

        /// <summary>
        /// The ML fonts.
        /// </summary>
        public static MLFonts Fonts
        {
            get { return _Instance._datasFont; }
        }

        /// <summary>
        /// Get the current language keyword.
        /// </summary>
        public static string Language
        {
            get { return _Instance._language; }
        }

        /// <summary>
        /// Get the list of language keyword.
        /// </summary>
        public static List<string> GetLanguagesType()
        {
            return _Instance._loader.GetLanguagesKeyword();
        }

        /// <summary>
        /// Load the language.
        /// </summary>
        /// <param name="languageIndex">
        /// The language index.
        /// </param>
        /// <param name="isReloadScene">
        /// true if reload scene by using new language.
        /// </param>
        public static void LoadLanguageAtCurrentScene(int languageIndex, bool isReloadScene = false)
        {
            // The index is saved and applied before the reload, so the reloaded scene reads the
            // new language.
            LoadLanguage(languageIndex);

            if (isReloadScene)
            {
                // Auto reload scene.
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
        }

        /// <summary>
        /// Load the language and restart game.
        /// </summary>
        /// <param name="languageIndex">
        /// The language index.
        /// </param>
        public static void LoadLanguageByRestartGame(int languageIndex)
        {
            // This only stores the index and loads build scene 0. The stored value is used by
            // LoadLanguage(string) only while IsAutoDetectLanguageEveryOnAppStart is false.
            PlayerPrefs.SetInt("MLLoadLanguageRecord", languageIndex);
            SceneManager.LoadScene(0);
        }

        /// <summary>
        /// Private method of load the language.
        /// </summary>
        /// <param name="languageIndex">
        /// The language index.
        /// </param>
        private static void LoadLanguage(int languageIndex)
        {
            PlayerPrefs.SetInt("MLLoadLanguageRecord", languageIndex);
            // An index outside the keyword list throws here, after the PlayerPrefs record is
            // already written.
            _Instance._language = _Instance._loader.GetLanguagesPathKeyword()[languageIndex];
            // Texts, images and fonts are all built from the same index, so they always switch
            // together.
            _Instance._datasText = new MLTexts(_Instance._loader, languageIndex);
            _Instance._datasImage = new MLImages(_Instance._loader, languageIndex);
            _Instance._datasFont = new MLFonts(_Instance._loader, languageIndex);
        }

        /// <summary>
        /// Load the language by details.
        /// </summary>
        /// <param name="name">
        /// The language keyword what you named.
        /// </param>
        public static void LoadLanguage(string name)
        {
            // Only the exact string "Chinese" is remapped. Other names must match a keyword
            // exactly, case included.
            if (name == "Chinese")
            {
                // auto convert "Chinese" to "ChineseTraditional" Language.
                name = "ChineseTraditional";
                Debug.Log("-> Found \"Chinese\" Keyword. Convert to \"ChineseTraditional\" Language.");
            }

            int languageIndex;

            // With the default flag true, the saved record is ignored and name decides. Set the
            // flag to false to keep the player's last choice across starts.
            if (PlayerPrefs.HasKey("MLLoadLanguageRecord") && !IsAutoDetectLanguageEveryOnAppStart)
            {
                languageIndex = PlayerPrefs.GetInt("MLLoadLanguageRecord");
            }
            else
            {
                languageIndex = _Instance.FindLanguageIndex(name);
            }

            // Fallback order is the requested language, then English. If neither is present,
            // loading throws.
            if (languageIndex == -1)
            {
                Debug.LogWarning(String.Format("-> \"{0}\" Language Support Not Found !", name));
                languageIndex = _Instance.FindLanguageIndex("English");

                if (languageIndex == -1)
                {
                    throw new Exception("-> \"English\" Language Support Not Found !");
                }
            }

            LoadLanguage(languageIndex);
        }

        /// <summary>
        /// Init the ML.
        /// </summary>
        public static void Init()
        {
            // Repeated calls keep the first instance and loader, and the current language is not
            // reset.
            if (_Instance == null)
            {
                _Instance = new MLManager();
                _Instance._loader = new MLLoader();
                Debug.Log("-> My Multi-Language Ready !!");
            }
        }

        /// <summary>
        /// Find the language index in ML.
        /// </summary>
        /// <returns>
        /// The language index.If not support return -1.
        /// </returns>
        private int FindLanguageIndex(string name)
        {
            var path = _loader.GetLanguagesPathKeyword();

            // The first exact match wins. The method returns -1 when no keyword matches.
            for (int i = 0; i < path.Count; i++)
            {
                if (path[i] == name)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// When true, the language follows the requested name on every start instead of the saved
        /// record.
        /// </summary>
        public static bool IsAutoDetectLanguageEveryOnAppStart = true;
    }
}
