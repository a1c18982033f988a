/*
 * Builds the codebreaker keyboard by instantiating keypad prefabs under a grid parent and choosing
 * the sign each key shows. It returns those signs in key order. Both spawn methods fill the grid
 * to at least MAX_NUMBER_OF_KEYS slots, so the layout has a steady minimum size. The extra slots
 * get unlabeled keys that are not kept in Keypads. Each spawn call stores the minigame for
 * CreateKeyPad to hand to every labelled key, and replaces Keypads, which MakeAllKeypadsActive
 * then walks.
 */
namespace Pages.Minigames.Codebreaker
{
    using System.Collections.Generic;
    using UnityEngine;

    public class KeypadSpawner : MonoBehaviour
    {
        /// <summary>
        /// Smallest number of key slots the grid is filled to; also the starting capacity of the
        /// list of password signs.
        /// </summary>
        public const int MAX_NUMBER_OF_KEYS = 8;

        [SerializeField]
        private GameObject KeypadPrefab;

        [SerializeField]
        private Transform KeypadGridParent;

        private CodebreakerMinigame _minigame;

        public Keypad[] Keypads { get; private set; }

        void Awake()
        {
            Utilities.IsNotNull(KeypadPrefab, "KeypadPrefab is needed");
            Utilities.IsNotNull(KeypadGridParent, "KeypadGridParent is needed");
        }

        /// <summary>
        /// Labels numberOfKeyToSpawn keys either in array order or in random order. The result at
        /// index i is the sign shown on Keypads[i].
        /// </summary>
        public char[] SpawnKeyboard(char[] allSignsWeCanSpawnOnKeyboard, int numberOfKeyToSpawn, bool shuffleKeys, CodebreakerMinigame minigame)
        {
            _minigame = minigame;
            char[] charSetOnKeyboard = new char[numberOfKeyToSpawn];
            Keypads = new Keypad[numberOfKeyToSpawn];

            if (shuffleKeys)
            {
                List<char> allChars = new List<char>(allSignsWeCanSpawnOnKeyboard);
                // Runs to the larger of 8 and the requested count: with 5 requested, indices 5 to
                // 7 become blank padding keys and only 0 to 4 get signs.
                for (int i = 0; i < Mathf.Max(MAX_NUMBER_OF_KEYS, numberOfKeyToSpawn); i++)
                {
                    if (i >= numberOfKeyToSpawn)
                    {
                        CreateKeyPad();
                        continue;
                    }

                    // Picks a random remaining sign. Removing it below means each drawn entry is
                    // used at most once per keyboard.
                    char randomSignToSpawn = allChars.Count > 1 ? allChars[Random.Range(0, allChars.Count)] : allChars[0];

                    charSetOnKeyboard[i] = randomSignToSpawn;
                    // Remove drops only the first matching entry, so a sign listed twice in the
                    // input can still be drawn twice.
                    allChars.Remove(randomSignToSpawn);
                    Keypads[i] = CreateKeyPad(randomSignToSpawn);
                }
            }
            else
            {
                for (int i = 0; i < Mathf.Max(MAX_NUMBER_OF_KEYS, numberOfKeyToSpawn); i++)
                {
                    if (i >= numberOfKeyToSpawn)
                    {
                        CreateKeyPad();
                        continue;
                    }

                    // In order mode key i shows input sign i, so the input must hold at least
                    // numberOfKeyToSpawn signs.
                    Keypads[i] = CreateKeyPad(allSignsWeCanSpawnOnKeyboard[i]);
                    charSetOnKeyboard[i] = allSignsWeCanSpawnOnKeyboard[i];
                }
            }

            return charSetOnKeyboard;
        }

        /// <summary>
        /// Builds a keyboard that contains every distinct sign of the password, padded with random
        /// distinct letters from CharTable.AlfabeticTable, then lays them out in random order.
        /// Example: password "LEVEL" with 6 keys gives L, E and V plus three other letters, then
        /// two blank keys to reach 8.
        /// </summary>
        public char[] SpawnKeyboardForPassword(char[] password, int numberOfKeyToSpawn, CodebreakerMinigame minigame)
        {
            _minigame = minigame;
            List<char> charsToSpawn = new List<char>(MAX_NUMBER_OF_KEYS);
            // Collects each distinct password sign once, in first-seen order.
            for (int i = 0; i < password.Length; i++)
            {
                if (!charsToSpawn.Contains(password[i]))
                {
                    charsToSpawn.Add(password[i]);
                }
            }

            char[] alphabet = CharTable.AlfabeticTable.ToCharArray();
            int numberOfCharToSpawn = charsToSpawn.Count;
            // The key count is raised rather than dropping signs, so every password sign gets a
            // key; the returned array is then longer than asked.
            if (numberOfCharToSpawn > numberOfKeyToSpawn)
            {
                Debug.LogWarning("Not enought keys to spawn keyboard to type correct password");
                numberOfKeyToSpawn = numberOfCharToSpawn;
            }

            char[] charSetOnKeyboard = new char[numberOfKeyToSpawn];
            Keypads = new Keypad[numberOfKeyToSpawn];

            // Adds random alphabet letters not already present until the sign count equals the key
            // count.
            while (numberOfCharToSpawn < numberOfKeyToSpawn)
            {
                char randomChar = alphabet[Random.Range(0, alphabet.Length)];
                if (!charsToSpawn.Contains(randomChar))
                {
                    charsToSpawn.Add(randomChar);
                    numberOfCharToSpawn++;
                }
            }

            for (int i = 0; i < Mathf.Max(MAX_NUMBER_OF_KEYS, numberOfKeyToSpawn); i++)
            {
                if (i >= numberOfKeyToSpawn)
                {
                    CreateKeyPad();
                    continue;
                }

                // Drawing and removing a random entry on each step places the signs in shuffled
                // order with none repeated.
                int randomIndex = Random.Range(0, charsToSpawn.Count);
                Keypads[i] = CreateKeyPad(charsToSpawn[randomIndex]);
                charSetOnKeyboard[i] = charsToSpawn[randomIndex];
                charsToSpawn.RemoveAt(randomIndex);
            }

            return charSetOnKeyboard;
        }

        /// <summary>
        /// Instantiates one labelled key wired to the stored minigame and leaves it inactive.
        /// </summary>
        private Keypad CreateKeyPad(char sign)
        {
            GameObject keyInstance = Instantiate(KeypadPrefab);
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position.
            keyInstance.transform.SetParent(KeypadGridParent, false);

            Keypad keypadComponent = keyInstance.GetComponent<Keypad>();
            keypadComponent.SetUpKeyPad(sign, _minigame);
            keypadComponent.MakeActive(false);

            return keypadComponent;
        }

        /// <summary>
        /// Builds a padding key from the same prefab, with its label hidden, left inactive, and
        /// never given a sign or minigame.
        /// </summary>
        private Keypad CreateKeyPad()
        {
            GameObject keyInstance = Instantiate(KeypadPrefab);
            keyInstance.transform.SetParent(KeypadGridParent, false);

            Keypad keypadComponent = keyInstance.GetComponent<Keypad>();
            keypadComponent.KeypadLable.gameObject.SetActive(false);
            keypadComponent.MakeActive(false);

            return keypadComponent;
        }

        /// <summary>
        /// Toggles only the keys recorded in Keypads; blank padding keys stay inactive.
        /// </summary>
        public void MakeAllKeypadsActive(bool value = true)
        {
            for (int i = 0; i < this.Keypads.Length; i++)
            {
                this.Keypads[i].MakeActive(value);
            }
        }
    }
}
