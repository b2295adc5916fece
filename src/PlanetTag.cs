/*
 * Shows the given name in the first Text component found under this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetTag : MonoBehaviour
{
    
    public void SetName(string name)
    {
        Text text = GetComponentInChildren<Text>();

        text.text = name;
    }
}
