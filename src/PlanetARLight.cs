/*
 * Each frame sends the sun's world position to the planet's first shared material as _KeyLightDir;
 * because the material is shared, every renderer using it sees the change.
 */
using UnityEngine;

public class PlanetARLight : MonoBehaviour
{
    private Material planetMat
    {
        get
        {
            return this.GetComponent<Renderer>().sharedMaterials[0];
        }
    }
    public void SetSunPosition(Vector3 pos)
    {
        this.planetMat.SetVector("_KeyLightDir", pos);
    }
    // Update is called once per frame
    void Update()
    {
        Vector3 pos = PlanetManager.Default.OtherPlanets.SunTrans.transform.position;
        SetSunPosition(pos);
    }
}
