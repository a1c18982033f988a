/*
 * Shows one rank's icon and upper-case name, and turns on the unlocked marker for unlocked ranks;
 * locked ranks leave the marker as the prefab set it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankElement : MonoBehaviour
{
    public Image RankIcon;
    public Text RankName;
    public GameObject UnlockedHolder;

    public void SetUpElement(Rank rank)
    {
        this.RankIcon.sprite = rank.Icon;
        this.RankName.text = rank.displayName.ToUpper();

        if (rank.Unlocked)
        {
            this.UnlockedHolder.SetActive(true);
        }
    }
}
