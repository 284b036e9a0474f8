/*
 * Asset grouping subtitle sets by language. Each set is an array of lines, and each line holds its
 * text with a start and an end value.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Subtitles", menuName = "Subtitles", order = 1)]
public class SubtitleCollection : ScriptableObject
{
    public Subtitles[] subtitles;

    /// <summary>
    /// Matches the language string exactly and returns the first match. A missing language logs a
    /// message and returns null.
    /// </summary>
    public Subtitles GetSubtitles(string language)
    {
        for (int i = 0; i < subtitles.Length; i++)
        {
            if (subtitles[i].language == language)
            {
                return subtitles[i];
            }
        }

        Debug.Log("Language not found");
        return null;
    }

    [System.Serializable]
    public class Subtitles
    {
        public string language;
        public Line[] line;

        /// <summary>
        /// Allocates numberOfLines default lines, each with null text and zero start and end, to be
        /// filled in afterward.
        /// </summary>
        public Subtitles(string language, int numberOfLines)
        {
            this.language = language;
            this.line = new Line[numberOfLines];
        }
    }

    [System.Serializable]
    public struct Line
    {
        public string subtitle;
        public float start;
        public float end;

        public Line(string subtitle, float start, float end)
        {
            this.subtitle = subtitle;
            this.start = start;
            this.end = end;
        }
    }
}
