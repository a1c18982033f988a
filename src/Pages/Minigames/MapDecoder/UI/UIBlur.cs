using UnityEngine;
using UnityEngine.UI;

namespace Pages.Minigames.MapDecoder.UI
{
    /**
     * Helper controller that allows to blur any UI graphic.
     * Should be attached to a gameobject with Image component!
     */
    [RequireComponent(typeof (Image))]
    public class UIBlur : MonoBehaviour
    {

        private Image _image;
        public float BlurAmount = 1f;


        void Awake()
        {
            _image = GetComponent<Image>();
            // Each UIBlur gets its own material instance, so each image can have a different blur
            // amount.
            _image.material = new Material(Shader.Find("UI/Default Blur"));
            // Applies BlurAmount at once so the first frame is not drawn with the shader's default
            // value.
            Update();
        }

        void Update()
        {
            _image.material.SetFloat("_BlurAmount", BlurAmount);
        }

        void OnDestroy()
        {
            // The material instance made in Awake belongs to this component alone.
            Destroy(_image.material);
        }
    }
}
