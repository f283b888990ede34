using UnityEngine;

public class CameraMiniMap_DK : MonoBehaviour
{
    public Transform tran;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void LateUpdate()
    {
        // Only x and z follow the target; the minimap camera keeps its own height.
        transform.position = new Vector3(tran.position.x,transform.position.y,tran.position.z);
    }

}
