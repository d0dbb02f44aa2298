// Stand-in for Unity's Renderer, MeshRenderer, SpriteRenderer, MeshFilter and TextMesh (engine API), written for headless runs; not the engine.
namespace UnityEngine
{
    public class Renderer : Component
    {
        bool enabledFlag = true;
        Material[] mats = new Material[0];

        /// <summary>Unity's Renderer has its own enabled flag (it is not a Behaviour); nothing is drawn either way.</summary>
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>As in Unity, reading material gives this renderer its own copy of the shared material, once.</summary>
        public Material material
        {
            get
            {
                if (mats.Length == 0 || mats[0] == null) return null;
                mats[0] = Own(mats[0]);
                return mats[0];
            }
            set { sharedMaterial = value; }
        }
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < mats.Length; i++) if (mats[i] != null) mats[i] = Own(mats[i]);
                return (Material[])mats.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material Own(Material m)
        {
            if (m.owner == (object)this) return m;
            var copy = new Material(m) { name = m.name + " (Instance)" };
            copy.owner = this;
            return copy;
        }

        /// <summary>World bounds: the mesh's bounds (if a MeshFilter has one) moved to this object, else a point at its position.</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter mf = go.GetComponent<MeshFilter>();
                Mesh mesh = mf != null ? mf.sharedMesh : null;
                if (mesh == null) return new Bounds(transform.position, Vector3.zero);
                Bounds local = mesh.bounds;
                var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                Vector3 e = local.extents;
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class MeshFilter : Component
    {
        Mesh shared;

        public Mesh sharedMesh { get { return shared; } set { shared = value; } }

        /// <summary>As in Unity, reading mesh gives this filter its own copy of the shared mesh (or a new empty mesh).</summary>
        public Mesh mesh
        {
            get
            {
                if (shared == null) shared = new Mesh { owner = this };
                else if (shared.owner != (object)this)
                {
                    Mesh copy = shared.Copy();
                    copy.name = shared.name + " Instance";
                    copy.owner = this;
                    shared = copy;
                }
                return shared;
            }
            set { shared = value; }
        }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public TextAlignment alignment { get; set; }
        public bool richText { get; set; } = true;
        public Color color { get; set; } = Color.white;
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextAlignment { Left = 0, Center = 1, Right = 2 }
}
