using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using Profile;

/// <summary>
/// One asset per rank. Unlock state is kept in ObscuredPrefs under the asset's name, so renaming
/// the asset loses saved progress.
/// </summary>
[CreateAssetMenu(fileName = "Rank", menuName = "New Rank")]
public class Rank : ScriptableObject
{
    [Tooltip("Rank's index")]
    public int Index;

    [Tooltip("XP Required to level up")]
    public float RequiredExperience;

    [Tooltip("Time that indicates how long will the double xp last")]
    public int RewardTime;

    [Tooltip("Rank's icon")]
    public Sprite Icon;

    [Tooltip("Indicates if rank has been obtained by the player")]
    public bool Unlocked;

    // Note: This is the name that will be displayed in the game, replace it if needed.
    public string displayName;

    /// <summary>
    /// The display name doubles as the ID, so changing it changes the ID.
    /// </summary>
    public string UniqueID
    {
        get
        {
            return displayName;
        }
    }

    /// <summary>
    /// A one-based ID derived from the zero-based Index.
    /// </summary>
    public int GetRankID
    {
        get
        {
            return Index + 1;
        }
    }

    // Unlocks the rank
    public void UnlockRank()
    {
        Unlocked = true;
        ObscuredPrefs.SetBool(name, Unlocked);
    }

    // Use this to load the rank's info
    public void LoadRank()
    {
        Unlocked = ObscuredPrefs.GetBool(name,false);
    }
}
