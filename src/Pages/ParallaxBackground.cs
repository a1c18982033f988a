using UnityEngine;

namespace Pages
{
    public class ParallaxBackground : MonoBehaviour
    {
        [System.Serializable]
        public class ParallaxBackgroundLayer
        {
            public RectTransform rectTransform;
            public float movementAmount;
            [System.NonSerialized]
            public Vector2 anchoredPosition;
        }

        public ParallaxBackgroundLayer[] layers;

        [Tooltip("Do not edit during play mode")]
        public int accelerationSmoothCount;

        private Vector2[] accelerationValues;
        private Vector2 smoothAcceleration;
        private int currentAccelerationValueIndex;

        private void Awake()
        {
            if (layers == null || layers.Length == 0)
            {
                Debug.LogWarning("Layers must be setup to use ParallaxBackground");
                this.enabled = false;
            }

            accelerationValues = new Vector2[accelerationSmoothCount];
            for (int i = 0; i < accelerationSmoothCount; i++)
            {
                accelerationValues[i] = new Vector2();
            }

            smoothAcceleration = new Vector2();
        }

        private void OnEnable()
        {
            for (int i = 0; i < layers.Length; i++)
            {
                layers[i].anchoredPosition.x = 0f;
                layers[i].anchoredPosition.y = 0f;

                layers[i].rectTransform.anchoredPosition = layers[i].anchoredPosition;
            }
        }

        private void Update()
        {
            accelerationValues[currentAccelerationValueIndex].Set(Input.acceleration.x, Input.acceleration.z);
            currentAccelerationValueIndex = (currentAccelerationValueIndex + 1 + accelerationSmoothCount) % accelerationSmoothCount;

            Vector2 smoothedAcceleration = GetSmoothAcceleration();
            for (int i = 0; i < layers.Length; i++)
            {
                layers[i].anchoredPosition.x = smoothedAcceleration.x * layers[i].movementAmount;
                layers[i].anchoredPosition.y = smoothedAcceleration.y * layers[i].movementAmount;

                layers[i].rectTransform.anchoredPosition = layers[i].anchoredPosition;
            }
        }

        private Vector2 GetSmoothAcceleration()
        {
            smoothAcceleration.x = 0f;
            smoothAcceleration.y = 0f;
            for (int i = 0; i < accelerationSmoothCount; i++)
            {
                smoothAcceleration.x += accelerationValues[i].x;
                smoothAcceleration.y += accelerationValues[i].y;
            }

            smoothAcceleration.x /= accelerationSmoothCount;
            smoothAcceleration.y /= accelerationSmoothCount;

            return smoothAcceleration;
        }
    }
}
