using UnityEngine;

public class LonAttack_DK : MonoBehaviour
{
    public int Dame;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Damages only colliders tagged "Player"; that object must carry ThuocTinhPlayer_DK.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            other.GetComponent<ThuocTinhPlayer_DK>().TruMau(Dame);
        }
    }
}
