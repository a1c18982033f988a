/*
 * Every frame, shows on a Text label either the signed-in social user's name or a not-logged-in
 * message. When no label is assigned, it falls back to a Text on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DebugHelpers
{   
    public class DebugShowLoginName : MonoBehaviour
    {
        public Text debug;

        private void Awake()
        {
            if(debug == null)
            {
                debug = GetComponent<Text>();
            }
        }

        private void Update()
        {
           debug.text = Social.localUser.authenticated ? "Login: " + Social.localUser.userName : "User is not logged in";
        }
    }
}
