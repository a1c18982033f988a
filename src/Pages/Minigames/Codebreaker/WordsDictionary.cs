/*
 * Holds candidate passwords grouped by length, loaded from JSON, and returns a random one of a
 * requested length.
 */
namespace Pages.Minigames.Codebreaker
{
    using UnityEngine;

    [System.Serializable]
    public class WordsDictionary
    {
        public string[] words4;
        public string[] words5;
        public string[] words6;
        public string[] words7;
        public string[] words8;
        public string[] words9;

        public const int MIN_WORD_SIZE = 4;
        public const int MAX_WORD_SIZE = 9;

        /// <summary>
        /// JsonUtility fills the words4 to words9 fields from JSON keys with those same names.
        /// </summary>
        public static WordsDictionary CreateFromJSON(string jsonString)
        {
            return JsonUtility.FromJson<WordsDictionary>(jsonString);
        }

        /// <summary>
        /// Sizes 4 to 9 pick from the matching array. Any other size, such as 3 or 12, falls back
        /// to a four-letter word.
        /// </summary>
        public string GetPasswordOfSize(int size)
        {
            switch (size)
            {
                case 4: return words4[Random.Range(0, words4.Length)];
                case 5: return words5[Random.Range(0, words5.Length)];
                case 6: return words6[Random.Range(0, words6.Length)];
                case 7: return words7[Random.Range(0, words7.Length)];
                case 8: return words8[Random.Range(0, words8.Length)];
                case 9: return words9[Random.Range(0, words9.Length)];
                default:
                    return words4[Random.Range(0, words4.Length)];
            }
        }
    }
}
