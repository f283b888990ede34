/*
 * Moves one enemy toward the object named "Luc si2" and makes it attack. Within 3 units it faces
 * the player and plays Danh. Within 25 units, when not engaged, it walks toward the player.
 * Otherwise it idles and clears isTiepCan. OnOff toggles boxAttack.
 */
using UnityEngine;

public class MoveAttack_DK : MonoBehaviour
{
    public GameObject boxAttack;
    bool isTiepCan;
    public Animator anim;
    Transform tranOfLucsi2;
    // Start is called before the first frame update
    void Start()
    {
        tranOfLucsi2 =  GameObject.Find("Luc si2").GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (tranOfLucsi2 != null)
        {
            if (Vector3.Distance(transform.position, tranOfLucsi2.position) <= 3)
            {               
                transform.LookAt(new Vector3(tranOfLucsi2.position.x, transform.position.y, tranOfLucsi2.position.z));
                SetAnimLon("Danh",1);
                // Once engaged, a player who moves 3 to 25 units away falls to the else branch:
                // one idle frame clears this flag, and the chase resumes on the next frame.
                isTiepCan = true;
                
            }
            else if (Vector3.Distance(transform.position, tranOfLucsi2.position) <= 25 && isTiepCan == false)
            {
                SetAnimLon("DiBo", 1);
                transform.LookAt(new Vector3(tranOfLucsi2.position.x,transform .position .y,tranOfLucsi2 .position .z));
                // Moves 0.2 units each Update call.
                transform.position = transform.position + transform.forward * 0.2f;
            }
            else
            {
                isTiepCan = false;
                SetAnimLon("DungIm", 1);
            }
        }
    }

    

    public void OnOff()
    {
        if (boxAttack.activeSelf == false)
        {
            boxAttack.SetActive(true);
        }
        else
        {
            boxAttack.SetActive(false);
        }
    }


    /// <summary>
    /// Zeroes all three float parameters, then sets one, so a single state is active.
    /// </summary>
    private void SetAnimLon(string ten,float valua)
    {
        anim.SetFloat("DungIm", 0);
        anim.SetFloat("DiBo",0);
        anim.SetFloat("Danh",0);

        anim.SetFloat(ten, valua);
    }



}
