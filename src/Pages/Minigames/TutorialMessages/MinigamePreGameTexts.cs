/*
 * Loads pre-game tip messages for each minigame from the MinigamesPreGamesMessages JSON resource
 * into a lazily created static instance and indexes them by MinigameID. GetTutMessageForMinigame
 * returns the next message for a difficulty, cycling through that difficulty's list.
 * IsCurrentMessageInstructional tells whether the cursor sits on the first message. Each
 * PreMinigameMessages keeps one cursor and the last difficulty it served, so changing difficulty
 * starts again at the first message. Both lookups ignore the level argument, and a TutorialMessage
 * titled POSTER counts as a poster.
 */
using System.Collections.Generic;
using UnityEngine;
using Pages.Minigames.TutorialMessages.TutHelperClasses;

namespace Pages.Minigames.TutorialMessages
{
    [System.Serializable]
	public class MinigamePreGameTexts
	{
        static MinigamePreGameTexts _instance;
        public PreMinigameMessages[] MinigameMessages;

        /// <summary>
        /// Filled by LoadInstance after deserialization, since this private dictionary is not part
        /// of the JSON.
        /// </summary>
        Dictionary<string, PreMinigameMessages> _messagesByMinigameId;

        public static void LoadInstance()
        {
            if (_instance == null)
            {
                Debug.Log("Loading Text to instance");

                _instance = JsonUtility.FromJson<MinigamePreGameTexts>(
                    Resources.Load<TextAsset>("MinigamesPreGamesMessages").text
                    );

                _instance._messagesByMinigameId = new Dictionary<string, PreMinigameMessages>(3);
                for(int i = 0; i < _instance.MinigameMessages.Length; i++)
                {
                    // A repeated MinigameID makes Add throw; as _instance is already set by then,
                    // later calls skip loading and use the map filled so far.
                    _instance._messagesByMinigameId.Add(_instance.MinigameMessages[i].MinigameID, _instance.MinigameMessages[i]);
                }
            }
        }

        public static TutorialMessage GetTutMessageForMinigame(string minigameId, MinigameDifficulty difficulty, int level)
        {
            LoadInstance();
            // An unknown id logs an error and returns null, so callers must handle a null message.
            if (!_instance._messagesByMinigameId.ContainsKey(minigameId))
            {
                Debug.LogErrorFormat("minigameId: '{0}' was not found, check if MinigamesPreGamesMessages.json have correct minigame id ", minigameId);
                return null;
            }

            // This call advances the message cursor, so IsCurrentMessageInstructional should be
            // checked after it for the same tip.
            return _instance._messagesByMinigameId[minigameId].GetMessage(difficulty);
        }

        public static bool IsCurrentMessageInstructional(string minigameId, MinigameDifficulty difficulty, int level)
        {
            LoadInstance();
            if (!_instance._messagesByMinigameId.ContainsKey(minigameId))
            {
                return false;
            }

            return _instance._messagesByMinigameId[minigameId].IsCurrentMessageInstructional(difficulty);


        }
    }     
}

namespace Pages.Minigames.TutorialMessages.TutHelperClasses
{
    [System.Serializable]
    public class PreMinigameMessages
    {
        public string MinigameID;
        public TutorialMessage[] MessagesBeginner;
        public TutorialMessage[] MessagesIntermediate;
        public TutorialMessage[] MessagesAdvanced;
        public TutorialMessage[] MessagesVeteran;

        /// <summary>
        /// Starts at -1 so that a first call with the default difficulty increments it to 0; any
        /// other first difficulty resets it to 0.
        /// </summary>
        private int _messageIndex = -1;
        private MinigameDifficulty _lastDifficulty;

        public bool IsCurrentMessageInstructional(MinigameDifficulty difficulty)
        {
            // Changing difficulty resets the cursor but not _lastDifficulty, so this returns true,
            // and the following GetMessage resets to 0 again and returns that first message.
            if(_lastDifficulty != difficulty)
            {
                _messageIndex = 0;
            }
            return _messageIndex == 0;
        }

        public TutorialMessage GetMessage(MinigameDifficulty difficulty)
        {
            // The same difficulty advances the cursor and a new one restarts it. With three
            // Beginner messages, successive calls return indexes 0, 1, 2, 0.
            if(_lastDifficulty != difficulty)
            {
                _messageIndex = 0;
            }
            else
            {
                _messageIndex++;
            }

            _lastDifficulty = difficulty;

            switch (difficulty)
            {
                case MinigameDifficulty.Beginner:
                    // Past the end the cursor wraps to 0; an empty array throws
                    // IndexOutOfRangeException.
                    if (_messageIndex >= this.MessagesBeginner.Length)
                    {
                        _messageIndex = 0;
                    }
                    return this.MessagesBeginner[_messageIndex];
                case MinigameDifficulty.Intermediate:
                    if (_messageIndex >= this.MessagesIntermediate.Length)
                    {
                        _messageIndex = 0;
                    }
                    return this.MessagesIntermediate[_messageIndex];
                // Hard reads from MessagesAdvanced.
                case MinigameDifficulty.Hard:
                    if (_messageIndex >= this.MessagesAdvanced.Length)
                    {
                        _messageIndex = 0;
                    }
                    return this.MessagesAdvanced[_messageIndex];
                case MinigameDifficulty.Veteran:
                    if (_messageIndex >= this.MessagesVeteran.Length)
                    {
                        _messageIndex = 0;
                    }
                    return this.MessagesVeteran[_messageIndex];
                default:
                    throw new System.ArgumentOutOfRangeException("difficulty");
            }
        }
    }

    [System.Serializable]
    public class TutorialMessage
    {
        public string PathToImage;
        public string TutorialString;
        public string Title;

        public string DebugString()
        {
            return string.Format("{0} {1} {2}", PathToImage, TutorialString, Title);
        }

        public bool IsPoster()
        {
            // Case-sensitive exact match; a null Title throws NullReferenceException.
            return Title.Equals("POSTER");
        }
    }
}
