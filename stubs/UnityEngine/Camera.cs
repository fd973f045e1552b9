// Stand-in for UnityEngine's Camera: Camera.main is the first enabled camera of an active object tagged MainCamera;
// WorldToScreenPoint is a plain projection onto a 1080 x 1920 (portrait) screen.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private const float ScreenWidth = 1080f;
        private const float ScreenHeight = 1920f;
        // Perspective, 60 degrees high, as Unity's default camera (no layout makes one orthographic).
        private const float FieldOfView = 60f;

        /// <summary>
        /// Only stored and never read: this stub has no orthographic mode or fieldOfView property,
        /// both of which Unity's Camera has.
        /// </summary>
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject root in EngineLoop.roots.ToArray())
                {
                    Camera found = Find(root);
                    if (!(found is null))
                    {
                        return found;
                    }
                }
                return null;
            }
        }

        private static Camera Find(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return null;
            }
            if (go.tag == "MainCamera")
            {
                foreach (Component c in go.components)
                {
                    if (c is Camera camera && camera.enabled && !camera.destroyed)
                    {
                        return camera;
                    }
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Camera found = Find(child.gameObject);
                if (!(found is null))
                {
                    return found;
                }
            }
            return null;
        }

        // Screen pixels (0,0 bottom left), z = distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float aspect = ScreenWidth / ScreenHeight;
            float halfHeight = Math.Max(p.z, 1e-5f) * MathF.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (p.x / (halfHeight * aspect) * 0.5f + 0.5f) * ScreenWidth;
            float y = (p.y / halfHeight * 0.5f + 0.5f) * ScreenHeight;
            return new Vector3(x, y, p.z);
        }
    }

    public class Canvas : Behaviour
    {
    }
}
