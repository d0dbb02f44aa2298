// Stand-in for Unity's Camera, Light and their enums (engine API), written for headless runs; not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds a camera's settings and projects points with a plain perspective (or orthographic)
    /// projection from its transform: screen x right, y up from the bottom, z the distance along
    /// the camera's forward. The screen is Screen.width x Screen.height pixels (or the target texture).
    /// </summary>
    public sealed class Camera : Behaviour
    {
        Rect viewport = new Rect(0f, 0f, 1f, 1f);
        float? fixedAspect;

        public float fieldOfView { get; set; } = 60f;
        [Obsolete("use Camera.fieldOfView")] public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public RenderTexture targetTexture { get; set; }
        public bool useOcclusionCulling { get; set; } = true;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.SceneObjects())
                {
                    if (!g.activeInHierarchy || !g.CompareTag("MainCamera")) continue;
                    foreach (Camera c in g.GetComponents<Camera>()) if (c.enabled) return c;
                }
                return null;
            }
        }
        /// <summary>
        /// Always null in this stub. In Unity it gives the camera being rendered while rendering is
        /// under way, and nothing is rendered here.
        /// </summary>
        public static Camera current { get { return null; } }

        float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        /// <summary>The viewport, 0..1 of the screen.</summary>
        public Rect rect
        {
            get { return viewport; }
            set
            {
                float xMin = Mathf.Clamp01(value.xMin), yMin = Mathf.Clamp01(value.yMin);
                float xMax = Mathf.Clamp01(value.xMax), yMax = Mathf.Clamp01(value.yMax);
                viewport = new Rect(xMin, yMin, Mathf.Max(0f, xMax - xMin), Mathf.Max(0f, yMax - yMin));
            }
        }
        /// <summary>The viewport in pixels, origin bottom-left.</summary>
        public Rect pixelRect
        {
            get { return new Rect(viewport.x * TargetWidth, viewport.y * TargetHeight, viewport.width * TargetWidth, viewport.height * TargetHeight); }
            set { rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight); }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public float aspect
        {
            get
            {
                if (fixedAspect.HasValue) return fixedAspect.Value;
                Rect p = pixelRect;
                return p.height > 0f ? p.width / p.height : 1f;
            }
            set { fixedAspect = value; }
        }

        // Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
        float HalfHeight { get { return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hh = HalfHeight, hw = hh * aspect;
            float scale = orthographic ? 1f : p.z;
            if (scale == 0f) scale = 1e-6f;
            return new Vector3(0.5f + p.x / (2f * hw * scale), 0.5f + p.y / (2f * hh * scale), p.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeight, hw = hh * aspect;
            float scale = orthographic ? 1f : position.z;
            var p = new Vector3((position.x - 0.5f) * 2f * hw * scale, (position.y - 0.5f) * 2f * hh * scale, position.z);
            return transform.position + transform.rotation * p;
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public LightShadows shadows { get; set; } = LightShadows.None;
        public float shadowBias { get; set; } = 0.05f;
        public Flare flare { get; set; }
        public int cullingMask { get; set; } = -1;
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }
}
