namespace Profile
{
    using UnityEngine;

    /// <summary>
    /// The mission-level shield sprites, one per minigame level starting at level 1.
    /// </summary>
    [CreateAssetMenu(fileName = "MissionLevelShields", menuName = "Code Strike/Mission Level Shields")]
    public class MissionLevelShields : ScriptableObject
    {
        public Sprite[] shields;

        /// <summary>
        /// The shield of a level; levels past the end of the array get the last shield. Null when
        /// there are no shields.
        /// </summary>
        public Sprite GetShieldWithLevel(int level)
        {
            if (shields == null || shields.Length == 0)
            {
                return null;
            }
            return shields[Mathf.Clamp(level - 1, 0, shields.Length - 1)];
        }
    }
}
