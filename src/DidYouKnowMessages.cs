/*
 * Keeps a list of tip messages, each with text and an image, and decides when the next one is due,
 * storing progress in ObscuredPrefs under an index key and a counter key. CanShowMessage needs the
 * index in range and the counter a multiple of messageFrequency. MarkCurrentMessage moves to the
 * next message and resets the counter to 1, while IncremenetMessageCounter adds one per call.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;
using Pages.Minigames;

[CreateAssetMenu(fileName = "DidYouKnowMessages", menuName = "Code Strike/DYK Messages")]
public class DidYouKnowMessages : ScriptableObject
{
    [System.Serializable]
    public class Message
    {
        [TextArea]
        public string message;
        public Sprite image;
    }
    public Message[] messages;

    public int messageFrequency = 3;

    const string kMessageCounter = "DYK_MessageCounter";
    const string kMessageIndex = "DYK_MessageIndex";

    public bool CanShowMessage()
    {
        int messageIndex = ObscuredPrefs.GetInt(key: kMessageIndex, defaultValue: 0);

        bool canShow = (messageIndex >= 0 && messageIndex < messages.Length);

        if (canShow)
        {
            int messageCounter = ObscuredPrefs.GetInt(key: kMessageCounter, defaultValue: 1);

            // With messageFrequency 3 the counter starts at 1, so two increments bring it to 3 and
            // the message becomes due.
            canShow = (messageCounter % messageFrequency == 0);
        }
        return canShow;
    }

    public Message GetMessage()
    {
        int messageIndex = ObscuredPrefs.GetInt(key: kMessageIndex, defaultValue: 0);

        return messages[messageIndex];
    }

    public void MarkCurrentMessage()
    {
        int messageIndex = ObscuredPrefs.GetInt(key: kMessageIndex, defaultValue: 0);

        ++messageIndex;
        ObscuredPrefs.SetInt(kMessageIndex, messageIndex);
        ObscuredPrefs.SetInt(kMessageCounter, 1);
    }

    public void IncremenetMessageCounter()
    {
        int messageCounter = ObscuredPrefs.GetInt(key: kMessageCounter, defaultValue: 1);

        ++messageCounter;

        ObscuredPrefs.SetInt(kMessageCounter, messageCounter);
    }
}
