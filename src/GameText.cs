/*
 * Localized text asset that holds a source string and per-language translations. Text returns the
 * translation for the current ISILocalization language.
 */
using InfinityEngine.Localization;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Text", menuName = "GameText", order = 1)]
public class GameText : ScriptableObject
{
    [TextArea]
    public string sourceText;
    public Translation[] translations;

    public string Text
    {
        get { return GetTranslation(ISILocalization.CurrentLanguage); }
    }

    /// <summary>
    /// Scans the array in order and returns the first entry whose language matches. It returns null
    /// when none matches, including when the array is empty.
    /// </summary>
    string GetTranslation(Language language)
    {
        for (int i = 0; i < translations.Length; i++)
        {
            if (translations[i].language == language)
            {
                return translations[i].text;
            }
        }
        return null;
    }
}
