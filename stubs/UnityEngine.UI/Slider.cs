// Stand-in for UnityEngine.UI.Slider (Unity engine): a value kept within minValue..maxValue; a change fires onValueChanged;
// a press or drag sets the value from where the pointer is along the slider (left to right).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float m_MinValue = 0f;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged ?? (m_OnValueChanged = new SliderEvent()); }
            set { m_OnValueChanged = value; }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value)
                    return;
                m_MinValue = value;
                Set(m_Value, true);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value)
                    return;
                m_MaxValue = value;
                Set(m_Value, true);
            }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set
            {
                if (m_WholeNumbers == value)
                    return;
                m_WholeNumbers = value;
                Set(m_Value, true);
            }
        }

        public virtual float value
        {
            get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value, true); }
        }

        private float ClampValue(float input)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers)
                newValue = Mathf.Round(newValue);
            return newValue;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            UpdateDrag(eventData);
        }

        /// <summary>
        /// Unity drags only with the left button on an active, interactable slider; this stub drags
        /// with any button and checks only interactable.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            UpdateDrag(eventData);
        }

        private void UpdateDrag(PointerEventData eventData)
        {
            var rect = transform as RectTransform;
            Vector2 local;
            // Unity maps the point with the press camera over the fill or handle area in the
            // slider's direction; this stub passes no camera and measures left to right across its
            // own rectangle.
            if (!IsInteractable() || rect == null || rect.rect.width <= 0f ||
                !RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, eventData.position, null, out local))
                return;
            value = Mathf.Lerp(minValue, maxValue, Mathf.Clamp01((local.x - rect.rect.x) / rect.rect.width));
        }

        protected virtual void Set(float input, bool sendCallback)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue)
                return;
            m_Value = newValue;
            if (sendCallback)
                onValueChanged.Invoke(newValue);
        }
    }
}
