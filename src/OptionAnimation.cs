/*
 * Flashes an answer button to show right or wrong. SetAnswer records correctness and restores the
 * normal sprite. Play must be run as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionAnimation : MonoBehaviour {
    public Sprite normal,error,corrent;

    private Image image;
    private bool isAnswer;



    void Awake()
    {
        image = this.gameObject.GetComponent<Image>();
    }

	void Start () {
        
 
    }
	
    public void SetAnswer(bool answer)
    {
        isAnswer = answer;
        image.sprite = normal;
    }

    /// <summary>
    /// Alternates the error or correct sprite with normal twice, for 0.1 seconds each, so about 0.4
    /// seconds in all, ending on normal.
    /// </summary>
    public IEnumerator Play()
    {
        for (int times = 0; times < 2; times++)
        {
            if (isAnswer == false)
            {
                image.sprite = error;
            }
            else
            {
                image.sprite = corrent;
            }
		yield return new WaitForSeconds(0.1f);
		image.sprite =normal;
		yield return new WaitForSeconds(0.1f);
		}
		image.sprite = normal;
    }
	// Update is called once per frame
	void Update () {
		
	}
}
