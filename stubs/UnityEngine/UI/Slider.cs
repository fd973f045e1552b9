// Stand-in for UnityEngine.UI's Slider: a value kept between 0 (the minValue the game never changes) and maxValue.
using System;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        private float m_MaxValue = 1f;
        private float m_Value;

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                this.value = m_Value;
            }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = Math.Clamp(value, 0f, Math.Max(0f, m_MaxValue)); }
        }
    }
}
