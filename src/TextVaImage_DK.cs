/*
 * Creates the world-space labels for enemies, namely the name text, health bar and damage numbers.
 * Each is tilted 40 degrees about x and placed under its own container transform. It returns the
 * transform so callers can move or destroy it.
 */
using UnityEngine;
using TMPro;
public class TextVaImage_DK : MonoBehaviour
{
    public Transform trantextten;
    public Transform trantextdame;
    public Transform tranimagemau;
    public GameObject textten;
    public GameObject textdame;
    public GameObject imagemau;

    public Transform TaoTextTen(Transform tranten, string name)
    {

        // Parenting under trantextten means the label doesn't move with the enemy, so Lon_DK
        // repositions it each frame.
        GameObject go = Instantiate(textten, tranten.position, Quaternion.Euler(40, 0, 0), trantextten);
        go.GetComponent<TextMeshPro>().text = name.ToString();

        return go.transform;
    }

    public Transform TaoImageMau(Transform tranmau)
    {
        GameObject go = Instantiate(imagemau, tranmau.position, Quaternion.Euler(40, 0, 0), tranimagemau);
        return go.transform;
    }

    public Transform TaoTextDame(Transform trandame, int dame)
    {
        // Spawns 4 units above the target, matching the name label height used by Lon_DK.
        GameObject go = Instantiate(textdame, trandame.position + new Vector3(0, 4, 0), Quaternion.Euler(40, 0, 0), trantextdame);
        go.GetComponent<TextMeshPro>().text = dame.ToString();

        // Assigned before the new object's Start runs, which reads it.
        go.GetComponent<TextDame_DK>().tranOfTarget = trandame;
        return go.transform;
    }
}
