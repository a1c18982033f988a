using UnityEngine;

namespace Pages.Minigames.Codebreaker
{
    public class CodebreakerBackgroundScroll : MonoBehaviour
        // this component scrolls background of  codebreaker minigam
    {
        public float BorderLimit = 667;

        // smooth scroll between two states
        public void MoveBy(float value, float time)
        {
            LeanTween.moveY(gameObject, transform.position.y + value, time).setEaseInOutSine();
        }

        // After smooth transition check if container with contents are ok
        public void CheckIfAboveLimit()
        {
            // Wraps the content back down by one border length once it passes the limit; for
            // example 700 becomes 33 with the default 667.
            if (this.transform.localPosition.y > BorderLimit)
            {
                this.transform.localPosition = new Vector3(0f, this.transform.localPosition.y - BorderLimit, 0f);
            }
        }
    }
}
