/*
 * Looks up how many intel points a minigame pays for a mission level, using one serialized array
 * per supported minigame.
 */
namespace Rewards
{
    using System;
    using Pages.Minigames;
    using UnityEngine;

    public class IntelRewardData : ScriptableObject
    {
        [Header("Codebreaker")]
        [SerializeField]
        int[] CodebreakerIntelPointsRewards;

        [Space]
        [Header("IntelSort")]
        [SerializeField]
        int[] IntelSortIntelPointsRewards;

        [Space]
        [Header("MapDecoder")]
        [SerializeField]
        int[] MapDecoderIntelPointsRewards;

        public int GetIntelRewardValue(int missionLevel, Minigame minigame)
        {
            // Only levels 3, 5, 7, 9, 10, 13 and 14 map to indices 0 through 6, so each array
            // needs seven entries to cover level 14. Any other level leaves -1, and the array
            // access below throws IndexOutOfRangeException.
            int index = -1;
            switch (missionLevel)
            {
                case 3:
                    index = 0;
                    break;
                case 5:
                    index = 1;
                    break;
                case 7:
                    index = 2;
                    break;
                case 9:
                    index = 3;
                    break;
                case 10:
                    index = 4;
                    break;
                case 13:
                    index = 5;
                    break;
                case 14:
                    index = 6;
                    break;
            }

            // Compares exact runtime types, so a subclass of a listed minigame falls through to
            // the exception. For example, level 9 in IntelSortMinigame returns
            // IntelSortIntelPointsRewards[3].
            if (minigame.GetType() == typeof(Pages.Minigames.Codebreaker.CodebreakerMinigame))
            {
                return CodebreakerIntelPointsRewards[index];
            }

            if (minigame.GetType() == typeof(Pages.Minigames.IntelSort.IntelSortMinigame))
            {
                return IntelSortIntelPointsRewards[index];
            }


            if (minigame.GetType() == typeof(Pages.Minigames.MapDecoder.MapDecoderMinigame))
            {
                return MapDecoderIntelPointsRewards[index];
            }

            throw new NotSupportedException(string.Format("Unsupported minigame / mission level ({0}, {1})",
            minigame.name, missionLevel));
        }
    }
}
