/*
 * Moves the player from a UI joystick and attack button, with an auto-attack mode that can be
 * switched on. Each FixedUpdate runs auto-attack if it is on, then joystick movement, then button
 * attacks. Every branch picks its animation through SetAnim. Attacks aim at tranOfTargetQV, which
 * is filled from the nearest entry in boLon_DK.tranOfLon, and a new attack starts only while
 * isChem and isChemNgang are both 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LucSi_DK : MonoBehaviour
{
    public ThuocTinhPlayer_DK thuocTinh;
    public Image imageButTon;
    public BoLon_DK boLon_DK;
    public VongTron_DK vongTron_DK;
    Animator anim;
    Rigidbody rig;
    int isAttact;
    int isChem;
    int isChemNgang;
    bool isTuTanCong;
    public GameObject chuong;
    public GameObject BoChuong;
    public Transform tranOfTargetQV;
    public Joystick_DK joystick;
    public bool buttonAttack;
    public Transform tranOfTextTen;

    // Start is called before the first frame update
    void Start()
    {
        // Keeps the screen on during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Found by object name. QuangLyMap_DK replaces this reference when the map changes.
        boLon_DK = GameObject.Find("BoLon").GetComponent<BoLon_DK>();
        rig = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void LateUpdate()
    {
        
    }


    private void FixedUpdate()
    {
        // The order matters: auto-attack may move toward or hit a target first, then joystick
        // input can override facing and movement in the same step.
        if (isTuTanCong)
        {
            TuTanCongJoystick();
        }

        DiChuyenJoystick();

        TanCongKhiKickButton();

       
    }

    void DiChuyenDenQuaiVatJoystick()
    {
        // Chases only when no attack is running and the joystick is idle. Outside 5 units it runs
        // toward the target; within 5 it stands idle.
        if (isAttact == 0 && joystick.huong == Vector3.zero)
        {
            if (Vector3.Distance(transform.position, tranOfTargetQV.position) > 5)
            {
                SetAnim("Chay", 1.5f);

                // The target's height is replaced with this object's own y, so it turns only about
                // the vertical axis.
                transform.LookAt(new Vector3(tranOfTargetQV.position.x, transform.position.y, tranOfTargetQV.position.z));
                // Moves 0.5 units per physics step along the new facing.
                rig.MovePosition(transform.position + transform.forward * 0.5f);
            }

        }
        else if (Vector3.Distance(transform.position, tranOfTargetQV.position) <= 5 && joystick.huong == Vector3.zero && isAttact == 0)
        {
            SetAnim("DungIm", 1f);
        }
    }

    void DiChuyenJoystick()
    {
        if (joystick.huong != Vector3.zero)
        {
            if (isAttact == 0)
            {
                // Manual movement drops the current target, so the next attack searches for the
                // nearest one again.
                tranOfTargetQV = null;
                SetAnim("Chay", 1.5f);               
                // huong has y 0, so looking at position plus huong turns the character flat in the
                // joystick direction.
                transform.LookAt((transform.position + joystick.huong));

                rig.MovePosition(transform.position + transform.forward * 0.5f);
            }

        }
        else if (isAttact == 0 && isTuTanCong == false)
        {
            SetAnim("DungIm", 1f);
        }
    }


    public void TanCongKhiKickButton()
    {
        // Random.Range with ints excludes the maximum, so so is 1 or 2, which gives an even chance
        // of Chem or ChemNgang.
        int so = Random.Range(1, 3);

        // buttonAttack stays true while the button is held, so an attack is tried on every physics
        // step until one of the flags blocks it.
        if (buttonAttack)
        {

            if (joystick.huong != Vector3.zero)
            {
                // While attacking, the joystick only turns the character. Movement is blocked by
                // isAttact.
                transform.LookAt((transform.position + joystick.huong));
            }

            if (so == 1 && isChem == 0 && isChemNgang == 0)
            {
                if (tranOfTargetQV == null)
                {
                    tranOfTargetQV = TimQuaiVatGanNhat();                   
                }
                isAttact = isChem = 1;

                // The animation speed grows with Tocdodanh. For example, 0.5 plays the swing at
                // 1.5 times speed.
                SetAnim("Chem", 1f + thuocTinh.TT.Tocdodanh);

                // Every swing costs 35 through TruMana.
                thuocTinh.TruMana(35);
            }
            else if (so > 1 && isChemNgang == 0 && isChem == 0)
            {
                if (tranOfTargetQV == null)
                {
                    tranOfTargetQV = TimQuaiVatGanNhat();                   
                }
                
                
                isAttact = isChemNgang = 1;
                SetAnim("ChemNgang", 1f + thuocTinh.TT.Tocdodanh);
                thuocTinh.TruMana(35);
            }
        }
    }   

    /// <summary>
    /// Same random swing choice as the button, but it walks to the target first. Beyond 5 units it
    /// chases, within 5 it faces the target and swings, and with no target it idles.
    /// </summary>
    void TuTanCongJoystick()
    {
        int so = Random.Range(1, 3);

        if (so == 1 && isChem == 0 && isChemNgang == 0)
        {
            if (tranOfTargetQV == null)
                tranOfTargetQV = TimQuaiVatGanNhat();

            if (tranOfTargetQV != null)
            {
                
                // Stays within the 5-unit range also used by DiChuyenDenQuaiVatJoystick, so it
                // chases until close enough to swing.
                if (Vector3.Distance(transform.position, tranOfTargetQV.position) > 5)
                {
                    DiChuyenDenQuaiVatJoystick();
                }
                else
                {
                    transform.LookAt(new Vector3(tranOfTargetQV.position.x, transform.position.y, tranOfTargetQV.position.z));
                    isAttact = isChem = 1;
                    SetAnim("Chem", 1f + thuocTinh.TT.Tocdodanh);

                    thuocTinh.TruMana(35);
                }
            }
            else
            {
                SetAnim("DungIm", 1f);
            }
          
        }
        else if (so > 1 && isChemNgang == 0 && isChem == 0)
        {
            if (tranOfTargetQV == null)
                tranOfTargetQV = TimQuaiVatGanNhat();

            if (tranOfTargetQV != null)
            {              

                if (Vector3.Distance(transform.position, tranOfTargetQV.position) > 5)
                {
                    DiChuyenDenQuaiVatJoystick();
                }
                else
                {
                    transform.LookAt(new Vector3(tranOfTargetQV.position.x, transform.position.y, tranOfTargetQV.position.z));
                    isAttact = isChemNgang = 1;
                    SetAnim("ChemNgang", 1f + thuocTinh.TT.Tocdodanh);

                    thuocTinh.TruMana(35);
                }         

            }
            else
            {
                SetAnim("DungIm", 1f);
            }
      
        }

    }

    /// <summary>
    /// Every animation parameter is zeroed first, so only the named one is non-zero at a time.
    /// </summary>
    private void SetAnim(string ten, float speed)
    {
        anim.SetFloat("Chay", 0);
        anim.SetFloat("Chem", 0);
        anim.SetFloat("DungIm", 0);
        anim.SetFloat("ChemNgang", 0);

        anim.SetFloat(ten, speed);
    }

    void TaoChuong()
    {
        // Spawns chuong 1.5 units up, facing the player's direction, under BoChuong, and passes on
        // this object's ThuocTinhPlayer_DK.
        var go = Instantiate(chuong, transform.position + new Vector3(0, 1.5f, 0), transform.rotation, BoChuong.transform);
        go.GetComponent<MatTrang_DK>().thuoctinh = transform.GetComponent<ThuocTinhPlayer_DK>();
    }

    private void SetAttack()
    {
        // Space marks an attack as running. Both swing flags are cleared in either branch.
        if (Input.GetKey(KeyCode.Space))
        {
            isAttact = 1;
            isChem = 0;
            isChemNgang = 0;
        }
        else
        {
            isAttact = 0;
            isChem = 0;
            isChemNgang = 0;
        }
    }

    private void SetAttackButton()
    {
        if (buttonAttack)
        {
            isAttact = 1;
            isChem = 0;
            isChemNgang = 0;
        }
        else
        {
            isAttact = 0;
            isChem = 0;
            isChemNgang = 0;
        }
    }

    /// <summary>
    /// Linear scan for the closest entry. Returns null on an empty list. Strict less-than keeps the
    /// first of equal distances, so distances 8, 3, 3 give index 1.
    /// </summary>
    Transform TimQuaiVatGanNhat()
    {     
        if (boLon_DK.tranOfLon.Count == 0)
        {
            return null;
        }
        
        int so = 0;
        float kc = Vector3.Distance(transform.position, boLon_DK.tranOfLon[0].position);
        for (int i = 1; i < boLon_DK.tranOfLon.Count; i++)
        {
            if (Vector3.Distance(transform.position, boLon_DK.tranOfLon[i].position) < kc)
            {
                so = i;
                kc = Vector3.Distance(transform.position, boLon_DK.tranOfLon[i].position);
            }
            
        }      
         return boLon_DK.tranOfLon[so];
    }  

    /// <summary>
    /// Toggles auto-attack and tints the button green while it is on.
    /// </summary>
    public void KickHoatTuTanCong()
    {
        if (isTuTanCong == false)
        {
            imageButTon.color = Color.green;
            isTuTanCong = true;
        }
        else
        {
            imageButTon.color = Color.white;
            isTuTanCong = false;
        }
    }

    /// <summary>
    /// Wired to press and release of the attack button, so buttonAttack reflects whether it is
    /// held.
    /// </summary>
    public void DownAttackButton()
    {
        buttonAttack = true;
    }

    public void UpAttackButton()
    {
        buttonAttack = false;
    }

    
}
