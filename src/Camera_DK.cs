/*
 * Keeps the camera following tranTarget by adding the target's movement each frame to its own
 * position, so the starting offset between camera and target never changes.
 */
using UnityEngine;

public class Camera_DK : MonoBehaviour
{
    public Transform tranTarget;
    Vector3 startPos;
    public static Camera CM;

    private void Awake()
    {
        CM = GetComponent<Camera>();
    }

    private void Start()
    {
        startPos = tranTarget.position;
    }


    private void LateUpdate()
    {
        if(tranTarget.position != startPos)
        {           
            transform.position += tranTarget.position - startPos;
            startPos = tranTarget.position;
        }
    }



}
