/*
 * Inspector entry that pairs a symbol sprite with the drag direction it requires.
 */
using System;
using UnityEngine;

namespace Pages.Minigames.IntelSort.Cards
{
    [Serializable]
    public class RegularCardType
    {
        public Sprite Image;
        public RegularCardAction RequiredAction;
    }
}
