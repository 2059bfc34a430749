/*
 * Holds the path and file-name constants shared by the multi-language code. The Simple paths are
 * relative to a Resources folder, as MLFonts shows when it joins basePathFontSimple and a font
 * name with a slash before calling Resources.Load.
 */
namespace UnityMyMultiLanguage
{
    /// <summary>
    /// Define string.
    /// </summary>
    public static class MLDefinition
    {
        public const string basePathTextFull = "/UnityMyMultiLanguage/Resources/UnityMyMultiLanguage/Languages";
        public const string basePathTextSimple = "UnityMyMultiLanguage/Languages";
        /// <summary>
        /// MLFonts.GetFont loads "UnityMyMultiLanguage/Fonts/{key}", so font assets must sit in
        /// that Resources subfolder.
        /// </summary>
        public const string basePathFontSimple = "UnityMyMultiLanguage/Fonts";
        public const string basePathImageSimple = "Images";

        public const string basePathMLText = "/UnityMyMultiLanguage/Scripts/Main/MLTexts.cs";
        public const string basePathMLImage = "/UnityMyMultiLanguage/Scripts/Main/MLImages.cs";
        public const string basePathMLFont = "/UnityMyMultiLanguage/Scripts/Main/MLFonts.cs";

        public const string languageTextFileName = "/LanguageText";
        public const string languageImageFileName = "/LanguageImage";
        public const string languageFontFileName = "/LanguageFont";

        public const string pathKeywordFileName = "/LanguagesPathKeyword";
        public const string keywordFileName = "/LanguageKeyword";

        public const string fileTextType = ".txt";

        /// <summary>
        /// Separators covering both Unix and Windows line endings.
        /// </summary>
        public static readonly string[] mlSplitPatterns = { "\n", "\r\n" };
    }
}
