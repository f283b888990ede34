/*
 * Holds one enemy's health and its floating labels. Start builds the name text and health bar
 * through TextVaImage_DK. LateUpdate keeps those labels above the enemy. TruMau shows a damage
 * number, lowers health and either shrinks the bar or, at zero or below, gives ExpOfLon to the
 * object named "Luc si2" and removes this enemy.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class Lon_DK : MonoBehaviour
{
    Transform tranImageMau;
    Transform tranTexten;
    public int mauMax;
    public int ExpOfLon;
    int mauHientai;
    public string ten;
    TextVaImage_DK textVaImage;
    // Start is called before the first frame update
    void Start()
    {
        textVaImage = GameObject.Find("TextVaImage").GetComponent<TextVaImage_DK>();
        tranImageMau = textVaImage.TaoImageMau(transform);
        tranTexten = textVaImage.TaoTextTen(transform, ten);
        // Starts at full health, which CheckMau divides by.
        mauHientai = mauMax;
    }

    private void LateUpdate()
    {
        UpdatePoitOnScreen();
    }

    public void TruMau(int mauTru)
    {
        textVaImage.TaoTextDame(transform, mauTru);      
        mauHientai -= mauTru; 

        CheckMau();     
    }

    void CheckMau()
    {
        // The health ratio sets the bar's x scale. With mauMax 100, a hit of 30 leaves 70, so the
        // bar scale becomes 0.7.
        float ptM = (float)mauHientai / mauMax;
        if(ptM <= 0)
        {     

            GameObject.Find("Luc si2").GetComponent<ThuocTinhPlayer_DK>().TangEXP(ExpOfLon);


            DesTroyNhungGameObject();
        }
        else
        {
            ThayDoiImage(ptM,tranImageMau);
        }
    }

    void ThayDoiImage(float so,Transform tranOfImage)
    {
        Vector3 x = tranOfImage.localScale;
        x.x = so;
        tranOfImage.localScale = x;
    }

    void UpdatePoitOnScreen()
    {
        // Runs in LateUpdate, after movement, so the labels follow this frame's position.
        tranTexten.position = transform .position +new Vector3(0,4f,0);

        tranImageMau.position = transform.position + new Vector3(-1.5f, 3, 0);
    }

    void DesTroyNhungGameObject()
    {
        // Removing the entry first means target searches that read tranOfLon don't pick this enemy
        // again.
        transform.GetComponentInParent<BoLon_DK>().tranOfLon.Remove(transform);
        // The labels are parented under TextVaImage_DK containers, not under this object, so they
        // must be destroyed separately.
        Destroy(tranTexten.gameObject);
        Destroy(tranImageMau.gameObject);
        Destroy(gameObject);
    }

}
