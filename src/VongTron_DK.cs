using TMPro;
using UnityEngine;

public class VongTron_DK : MonoBehaviour
{
    public LucSi_DK lucSi_DK;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (lucSi_DK.tranOfTargetQV != null)
        { 
            // The ring sits under the target at height 0.1, keeping only the target's x and z.
            transform.position = new Vector3( lucSi_DK.tranOfTargetQV.position.x, 0.1f, lucSi_DK.tranOfTargetQV.position.z);
        }
        else
        {
            // With no target, the ring is moved to a fixed distant point rather than disabled.
            transform.position = new Vector3(100f, 100f, 100f);
        }
    }
}
