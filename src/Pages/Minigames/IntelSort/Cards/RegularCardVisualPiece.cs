/*
 * One fragment of a regular card, carrying its own symbol image and scatter direction.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.IntelSort.Cards
{
    public class RegularCardVisualPiece : MonoBehaviour {
        public Vector2 ExplodeDirection;
        public Image Symbol;
        
        void Awake() {
            
        }
    }
}
