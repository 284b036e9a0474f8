// Stand-in for the ISI Localization plug-in (InfinityEngine): the current language, the language
// list and one translated text. The host sets ISILocalization.CurrentLanguage.
using System;

namespace InfinityEngine.Localization
{
    public enum Language
    {
        English,
        French,
        German,
        Spanish,
        Italian,
        Portuguese,
        Russian,
        Chinese,
        Japanese
    }

    public static class ISILocalization
    {
        /// <summary>
        /// English until the host changes it.
        /// </summary>
        public static Language CurrentLanguage { get; set; }
    }

    [Serializable]
    public class Translation
    {
        public Language language;
        public string text;
    }
}
