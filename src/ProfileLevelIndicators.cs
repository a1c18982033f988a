/*
 * Builds one mission element per entry in MissionNames, pairs each with the sprite at the same
 * index in MissionSprites, and labels it with the level stored in PlayerPrefs.
 */
using UnityEngine;
using Profile;

public class ProfileLevelIndicators : MonoBehaviour 
{
    public ProfileMissionElement ProfileMissionElement;
    public RectTransform MissionLayout;

    public Sprite[] MissionSprites;
    public string[] MissionNames;

    public void SetUpMissions()
    {
        for (int i = 0; i < MissionNames.Length; i++)
        {
            CreateMissionProgressElement(MissionNames[i], MissionSprites[i]);
        }
    }

    private void CreateMissionProgressElement(string missionName, Sprite missionIcon)
    {
        var missionInfo = Instantiate(ProfileMissionElement, MissionLayout);
        missionInfo.SetUp(GetMissionCompletion(missionName), missionIcon);
    }

    private string GetMissionCompletion(string missionName)
    {
        // The key is the mission name followed by "Level", so "X" reads "XLevel"; a missing key
        // shows 0.
        string levelKey = string.Format("{0}Level", missionName);
        return PlayerPrefs.GetInt(levelKey, 0).ToString();
    }
}
