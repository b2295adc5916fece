// Stand-in for FastLineRenderer (DigitalRuby.FastLineRenderer, Digital Ruby): keeps the lines it is
// given as their vertex colours (four per line, in lists of at most 65000 entries, as the plug-in's
// mesh buffers are laid out) so callers can recolour them; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.FastLineRenderer
{
    public class FastLineRendererProperties
    {
        public Vector3 Start;
        public Vector3 End;
        public Color32 Color = new Color32(255, 255, 255, 255);
        public float Radius = 4f;
    }

    public class FastLineRenderer : MonoBehaviour
    {
        private const int MaxVerticesPerMesh = 65000;

        public Material Material;
        public float ScreenRadiusMultiplier;
        public readonly List<List<Color32>> colorsLists = new List<List<Color32>>();

        public bool AddLine(FastLineRendererProperties props, bool startCap, bool endCap)
        {
            if (colorsLists.Count == 0 || colorsLists[colorsLists.Count - 1].Count + 4 > MaxVerticesPerMesh)
            {
                colorsLists.Add(new List<Color32>());
            }
            var colors = colorsLists[colorsLists.Count - 1];
            for (int i = 0; i < 4; i++)
            {
                colors.Add(props.Color);
            }
            return true;
        }

        /// <summary>Would upload the lines to the meshes; nothing to draw here.</summary>
        public void Apply() { }

        public void Reset()
        {
            colorsLists.Clear();
        }
    }
}
