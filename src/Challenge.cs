/*
 * Holds one challenge's display data as a Unity asset that can be made from the editor's asset
 * menu: its texts plus a locked and an unlocked sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Challenge",menuName ="New Challenge")]
public class Challenge : ScriptableObject
{
    [Tooltip("Challenge's title(not used by all challenges")]
    public string Title;
    [Tooltip("Challenge's cool title")]
    public string CoolTitle;
    [Tooltip("Challenge's description")]
    public string Description;


    [Tooltip("Challenge's locked icon")]
    public Sprite ChallengeLockedIcon;
    [Tooltip("Challenge's unlocked icon")]
    public Sprite ChallengeUnlockedIcon;

    
}
