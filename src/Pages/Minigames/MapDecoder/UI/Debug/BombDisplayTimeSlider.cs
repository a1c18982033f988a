/*
 * Debug slider that shows and edits the round prefab's ShowingMapDuration in milliseconds, so 1.5
 * s reads as 1500. Edits change the prefab, so they reach rounds spawned afterwards.
 */
using Pages.Minigames.MapDecoder.UI.Debug;
using UnityEngine;

namespace Pages.Minigames.MapDecoder.UI.Debug
{
    public class BombDisplayTimeSlider : DebugValueSlider
    {
        protected override string ValueTextFormat { get { return "Bomb display time {0}ms"; } }
        protected override float Value
        {
            get { return Mathf.RoundToInt(MapDecoderMinigame.RoundsManager.RoundPrefab.ShowingMapDuration * 1000f); }
            set { MapDecoderMinigame.RoundsManager.RoundPrefab.ShowingMapDuration = value / 1000f; }
        }
    }
}
