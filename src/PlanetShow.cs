/*
 * Puts the product list at the layout's anchor position once on Start; layout must be set before
 * Start runs.
 */
using UnityEngine;

public class PlanetShow : MonoBehaviour
{
    public ProductList productList;
    public PlanetInfoLayout layout;

    void Start()
    {
        var pos = layout.SceneAnchorPos;
        productList.RefreshPosition(pos);
    }

    void Update()
    {

    }
}
