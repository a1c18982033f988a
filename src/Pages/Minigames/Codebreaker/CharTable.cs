using System;                             
using System.Linq;
using UnityEngine;

namespace Pages.Minigames.Codebreaker
   
{                                         
    /// <summary>
    /// Character sources for the password-cracking round: dictionary words, and keyboard sets built
    /// from the active modifiers.
    /// </summary>
    public class CharTable                                                         
    {                                     
        public static string NumericTable = "3216549870";
        public static string AlfabeticTable = "abcdefghijklmnopqrstuvwxyz";
        public static string SignsTable = "!@#$%^&*()_+-=\\][;'/.,`~<>?:";

        static WordsDictionary wDictionary;

        private static void LoadFromJSON()
        {
            // Reloads and reparses the dictionary asset on every call.
            wDictionary = WordsDictionary.CreateFromJSON(Resources.Load<TextAsset>("codebreakerDictionary").text);
        }
        
        /// <summary>
        /// Selects random word from database
        /// </summary>
        /// <param name="passwordSize">Size of the returned password</param>
        /// <returns>Password of a given size</returns>
        public static char[] SelectPassword(int passwordSize)
        {
            LoadFromJSON();

            // Take a word of a given size, make it lower and convert to char

            return wDictionary.GetPasswordOfSize(passwordSize).ToLower().ToCharArray();
        }

        /// <summary>
        /// Returns string of characters based on minigame difficulty and codebreaker modifieres
        /// </summary>
        public static char[] GetKeyboardSignsForDifficulty(MinigameDifficulty difficulty)
        {
            string returnString = string.Empty;

            if (CodebreakerGameModifier.UseNumbers)
            {
                returnString += NumericTable;
            }

            if (CodebreakerGameModifier.UseWords)
            {
                returnString += AlfabeticTable;
            }

            if (CodebreakerGameModifier.UseSigns)
            {
                returnString += SignsTable;
            }

            if (!CodebreakerGameModifier.UseNumbers && !CodebreakerGameModifier.UseWords && !CodebreakerGameModifier.UseSigns)
                Debug.LogError("Codebreaker, can not spawn characters, no table is chosen");
  
            return returnString.ToCharArray();
        }

        /// <summary>
        /// Returns new pass code of selected size
        /// </summary>        
        public static char[] GenerateNewPassCode(char[] signsOnKeyboard, int passwordSize)
        {
            char[] returnPassword = new char[passwordSize];

            for (int i = 0; i < passwordSize; ++i)
            {
                returnPassword[i] = signsOnKeyboard[UnityEngine.Random.Range(0, signsOnKeyboard.Length)];
            }

            return returnPassword;
        }

    }
}
