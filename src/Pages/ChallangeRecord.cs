/*
 * Holds an icon Image and a title Text for one listed record.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
    public class ChallangeRecord : MonoBehaviour
    {
        public Image Icon;
        public Text Title;
    }
}
