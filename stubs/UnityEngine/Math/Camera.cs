// Stand-in for UnityEngine.Camera (Unity engine): nothing is drawn, but the projection is real.
// A camera looks down its transform's +Z; its view matrix flips Z as Unity's does (OpenGL-style camera
// space) and its projection is Matrix4x4.Perspective/Ortho from fieldOfView, aspect (Screen size unless
// set), near and far planes. Screen points are pixels of pixelRect (rect times Screen size), with z the
// distance along the camera's forward axis. Camera.main is the first enabled camera tagged
// "MainCamera", or, when none is tagged, the first enabled camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Computes Unity-style projections from its own fields and transform without rendering
    /// anything. Only the matrix and point-conversion members act like Unity's, and drawing-only
    /// settings such as clear flags or culling masks are absent.
    /// </summary>
    public class Camera : Behaviour
    {
        private float m_Aspect = -1f;
        private Matrix4x4? m_Projection;
        private Matrix4x4? m_WorldToCamera;

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                float w = Screen.width, h = Screen.height;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
            set
            {
                float w = Screen.width, h = Screen.height;
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;

        public float aspect
        {
            get
            {
                if (m_Aspect > 0f)
                {
                    return m_Aspect;
                }
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set { m_Aspect = value; }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_Projection.HasValue)
                {
                    return m_Projection.Value;
                }
                if (orthographic)
                {
                    float h = orthographicSize, w = orthographicSize * aspect;
                    return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            // Once set, this override stays: Unity has ResetProjectionMatrix,
            // ResetWorldToCameraMatrix and ResetAspect to go back to computed values, and this
            // stub has none of them.
            set { m_Projection = value; }
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                if (m_WorldToCamera.HasValue)
                {
                    return m_WorldToCamera.Value;
                }
                Matrix4x4 world = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * world.inverse;
            }
            set { m_WorldToCamera = value; }
        }

        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                foreach (Camera c in all)
                {
                    if (c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                // Unity returns null when no enabled camera is tagged MainCamera, whereas this
                // stub falls back to the first enabled camera.
                return all.Length > 0 ? all[0] : null;
            }
        }

        /// <summary>
        /// In Unity this is the camera currently rendering, and it is null outside rendering
        /// callbacks; here it always equals main.
        /// </summary>
        public static Camera current => main;

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c != null && c.isActiveAndEnabled)
                    {
                        list.Add(c);
                    }
                }
                return list.ToArray();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(c.x, c.y, c.z, 1f);
            float w = clip.w == 0f ? 1e-7f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Matrix4x4 proj = projectionMatrix;
            float d = -position.z;
            float cz = proj.m22 * d + proj.m23;
            float cw = proj.m32 * d + proj.m33;
            Vector3 ndc = new Vector3(position.x * 2f - 1f, position.y * 2f - 1f, cw == 0f ? cz : cz / cw);
            return (proj * worldToCameraMatrix).inverse.MultiplyPoint(ndc);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
        }

        // The ray starts on the near plane and runs through the point towards the far plane.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(near, far - near);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
    }
}
