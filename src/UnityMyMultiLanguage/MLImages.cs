using System.Collections.Generic;

namespace UnityMyMultiLanguage
{
    /// <summary>
    /// The ML image control.
    /// </summary>
    public class MLImages
    {
        /// <summary>
        /// The data format of json: key to image name.
        /// </summary>
        private readonly Dictionary<string, string> _data;

        /// <summary>
        /// Holds the image names for one language index. MLManager builds a new instance on every
        /// language change.
        /// </summary>
        public MLImages(MLLoader loader, int languageIndex)
        {
            _data = loader.GetLanguageImageData(languageIndex);
        }
    }
}
