/*
 * Moves a floating damage number upward 0.3 units per LateUpdate above tranOfTarget. It follows
 * the target's x and z and destroys itself after rising 6 units above its starting height.
 */
using UnityEngine;
using TMPro;
public class TextDame_DK : MonoBehaviour
{
    Vector3 pos;
    Vector3 posTarget;
    public Transform tranOfTarget;

    // Start is called before the first frame update
    void Start()
    {
        pos = transform.position;
        // tranOfTarget must be set before Start runs, which TextVaImage_DK.TaoTextDame does right
        // after instantiating.
        posTarget = tranOfTarget.position;
        transform.rotation = Quaternion.Euler(40, 0, 0);
    }



    private void LateUpdate()
    {
        // Unity reports a destroyed target as null, so the text keeps rising at the last stored x
        // and z. From a start height of 4, it is removed at 10, after 20 frames.
        if (tranOfTarget == null)
        {
            transform.position = new Vector3(posTarget.x, transform.position.y + 0.3f, posTarget.z);
            if (transform.position.y - pos.y >= 6)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            posTarget = tranOfTarget.position;
            pos = new Vector3(posTarget.x, pos.y, posTarget.z);
            transform.position = new Vector3(pos.x, transform.position.y + 0.3f, pos.z);
            if (transform.position.y - pos.y >= 6)
            {
                Destroy(gameObject);
            }
        }

    }

}
