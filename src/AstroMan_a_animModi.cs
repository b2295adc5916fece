using UnityEngine;

public class AstroMan_a_animModi : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AstroMan_a_animAToanimB_Modi()
    {
        transform.localPosition = transform.localPosition + new Vector3(0.003020f, 0.010670f, -0.151f);
    }
    
    public void AstroMan_a_animBToanimC_Modi()
    {
        // Not the exact inverse of the A-to-B shift: after both calls y ends 0.00167 higher and x
        // and z are unchanged.
        transform.localPosition = transform.localPosition - new Vector3(0.003020f, 0.009000f, -0.151f);
    }    
}
