/*
 * Each frame sets the render queues of the renderer's materials from m_queues by index, stopping
 * at the shorter array; extra materials keep their own queues.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
    [SerializeField]
    protected int[] m_queues = new int[] { 3000 };
    void Update()
    {
        Material[] materials = GetComponent<Renderer>().materials;
        for (int i = 0; i < materials.Length && i < m_queues.Length; i++)
        {
            materials[i].renderQueue = m_queues[i];
        }
    }
}
