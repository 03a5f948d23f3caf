// Stand-in for the SVG Importer vector-art renderer: an SVGRenderer shows an SVGAsset through the
// mesh renderer beside it and holds its colour and sorting; nothing is drawn. Missing art is a
// blank asset of a given size.
using UnityEngine;

namespace SVGImporter {
    public class SVGAsset : ScriptableObject {
        [SerializeField] private Bounds m_Bounds;

        /// <summary>Local bounds of the art, centred as the importer centres it.</summary>
        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }
    }

    public class SVGRenderer : MonoBehaviour {
        [SerializeField] private SVGAsset m_VectorGraphics;
        [SerializeField] private Color m_Color = Color.white;

        public MeshRenderer meshRenderer {
            get {
                MeshRenderer mesh = GetComponent<MeshRenderer>();
                return mesh != null ? mesh : gameObject.AddComponent<MeshRenderer>();
            }
        }

        public SVGAsset vectorGraphics {
            get => m_VectorGraphics;
            set {
                m_VectorGraphics = value;
                meshRenderer.localMeshBounds = value != null ? value.bounds : new Bounds();
            }
        }

        public Color color { get => m_Color; set => m_Color = value; }
        public int sortingLayerID { get => meshRenderer.sortingLayerID; set => meshRenderer.sortingLayerID = value; }
        public int sortingOrder { get => meshRenderer.sortingOrder; set => meshRenderer.sortingOrder = value; }
        public bool isVisible => enabled && meshRenderer.isVisible;

        private void Awake() {
            vectorGraphics = m_VectorGraphics;
        }

        private void OnEnable() {
            meshRenderer.enabled = true;
        }

        private void OnDisable() {
            meshRenderer.enabled = false;
        }
    }

    /// <summary>Shows one of its frames on the SVGRenderer beside it.</summary>
    public class SVGFrameAnimator : MonoBehaviour {
        [SerializeField] private SVGAsset[] m_Frames = new SVGAsset[0];
        [SerializeField] private int m_FrameIndex;

        public int frameIndex {
            get => m_FrameIndex;
            set {
                m_FrameIndex = value;
                GetComponent<SVGRenderer>().vectorGraphics = m_Frames[value];
            }
        }
    }
}
