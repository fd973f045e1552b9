// Stand-in for UnityEngine's RectTransform (and RectTransformUtility): a UI transform; anchors sit at the parent's pivot, so
// anchoredPosition is the local x, y.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { m_Pivot = value; }
        }

        // The lower-left corner's offset (from the anchors); setting it moves that corner and keeps the other.
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                anchoredPosition += Scale(offset, Vector2.one - m_Pivot);
            }
        }

        // The upper-right corner's offset (from the anchors); setting it moves that corner and keeps the other.
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                anchoredPosition += Scale(offset, m_Pivot);
            }
        }

        private static Vector2 Scale(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x * b.x, a.y * b.y);
        }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform rt)
            {
                m_Pivot = rt.m_Pivot;
                m_SizeDelta = rt.m_SizeDelta;
            }
        }
    }

    public static class RectTransformUtility
    {
        // A screen point in the rectangle's local space (the screen is the overlay canvas's world space; the camera is not used).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }
}
