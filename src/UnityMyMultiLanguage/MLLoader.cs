using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace UnityMyMultiLanguage
{
    /// <summary>
    /// The ML loader: reads the language lists and tables from the Resources text assets named in
    /// MLDefinition.
    /// </summary>
    public class MLLoader
    {
        /// <summary>
        /// The language folder names, one per language.
        /// </summary>
        private readonly List<string> _languagesPathKeyword;

        /// <summary>
        /// The display names, in the same order as the folders.
        /// </summary>
        private readonly List<string> _languagesKeyword;

        /// <summary>
        /// Both lists are read once here; the tables are read on each call.
        /// </summary>
        public MLLoader()
        {
            _languagesPathKeyword = LoadLines(MLDefinition.basePathTextSimple + MLDefinition.pathKeywordFileName);
            _languagesKeyword = LoadLines(MLDefinition.basePathTextSimple + MLDefinition.keywordFileName);
        }

        public List<string> GetLanguagesPathKeyword()
        {
            return _languagesPathKeyword;
        }

        public List<string> GetLanguagesKeyword()
        {
            return _languagesKeyword;
        }

        public Dictionary<string, string> GetLanguageTextData(int languageIndex)
        {
            return LoadTable(languageIndex, MLDefinition.languageTextFileName);
        }

        public Dictionary<string, string> GetLanguageImageData(int languageIndex)
        {
            return LoadTable(languageIndex, MLDefinition.languageImageFileName);
        }

        public Dictionary<string, string> GetLanguageFontData(int languageIndex)
        {
            return LoadTable(languageIndex, MLDefinition.languageFontFileName);
        }

        /// <summary>
        /// Non-empty trimmed lines of a text asset.
        /// </summary>
        private static List<string> LoadLines(string resourcePath)
        {
            return LoadText(resourcePath)
                .Split(MLDefinition.mlSplitPatterns, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim())
                .Where(x => x.Length > 0)
                .ToList();
        }

        /// <summary>
        /// One language's JSON object of key to string. An index outside the folder list throws.
        /// </summary>
        private Dictionary<string, string> LoadTable(int languageIndex, string fileName)
        {
            string resourcePath = String.Format("{0}/{1}{2}", MLDefinition.basePathTextSimple, _languagesPathKeyword[languageIndex], fileName);
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(LoadText(resourcePath));
        }

        /// <summary>
        /// The path is relative to a Resources folder, without extension.
        /// </summary>
        private static string LoadText(string resourcePath)
        {
            TextAsset textAsset = Resources.Load<TextAsset>(resourcePath);
            if (textAsset == null)
            {
                throw new Exception(String.Format("-> Language file \"{0}\" Not Found !", resourcePath));
            }
            return textAsset.text;
        }
    }
}
