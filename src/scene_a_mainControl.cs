/*
 * Shows or hides the standby loading image at start with even odds from one random draw; Update
 * does nothing.
 */
using UnityEngine;

public class scene_a_mainControl : MonoBehaviour
{
    public GameObject loadingImageStandby;
    private int timeCount = 0;

    void Start()
    {
        float randomValue = Random.value;
        if(randomValue >= 0.5f)
        {
            loadingImageStandby.SetActive(false);
        }
        else
        {
            loadingImageStandby.SetActive(true);
        }

    }

    
    void Update()
    {
    }
}
