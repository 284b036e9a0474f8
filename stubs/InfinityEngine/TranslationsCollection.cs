// Stand-in for the ISI Localization plug-in (InfinityEngine): a set of translations of one text,
// as PassengerDatabase.cs holds them (namespace InfinityEngine.UI).
using System;
using InfinityEngine.Localization;

namespace InfinityEngine.UI
{
    [Serializable]
    public class TranslationsCollection
    {
        public Translation[] translations = new Translation[0];

        /// <summary>
        /// The text of the first translation in that language, or null when there is none.
        /// </summary>
        public string GetTranslation(Language language)
        {
            if (translations == null)
            {
                return null;
            }
            foreach (Translation translation in translations)
            {
                if (translation != null && translation.language == language)
                {
                    return translation.text;
                }
            }
            return null;
        }
    }
}
