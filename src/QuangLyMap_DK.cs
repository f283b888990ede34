/*
 * Manages map switching from a dropdown. ChuyenMap destroys the current map, clears the name and
 * health label containers, spawns the chosen map prefab, and points the player at the new map's
 * BoLon_DK. Afterwards it hides the dropdown through a coroutine and shows an interstitial ad.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;
public class QuangLyMap_DK : MonoBehaviour
{
    public Admob_DK admod;
    public TextMeshProUGUI textnameMap;
    public GameObject[] maps;
    public GameObject maphientai;
    public GameObject DropList;
    public GameObject textTen;
    public GameObject imageMau;
    public LucSi_DK lucSi_DK;


    // Start is called before the first frame update
    void Start()
    {
        textnameMap.text = maphientai.name;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnOff()
    {
        if (DropList.activeInHierarchy == false)
        {
            DropList.SetActive(true);
        }
        else
        {
            DropList.SetActive(false);
        }
    }

    public void ChuyenMap()
    {
        Dropdown x = DropList.GetComponent<Dropdown>();
        // Dropdown entry 0 does nothing. Entry n loads maps[n-1], so value 2 loads maps[1].
        if (x.value > 0)
        {
            Time.timeScale = 0;
            Destroy(maphientai);   
            XoaGOcon(textTen);
            XoaGOcon(imageMau);
            GameObject go = Instantiate(maps[x.value - 1], Vector3.zero, Quaternion.identity);
            // Copying the prefab name drops the "(Clone)" suffix that Instantiate adds, so the
            // label matches the dropdown.
            go.name = maps[x.value - 1].name;
            maphientai = go;
            textnameMap.text = maphientai.name;
            // Without this, target searches would still read the destroyed map's list.
            lucSi_DK.boLon_DK = go.GetComponentInChildren<BoLon_DK>();
            // Time is restored before the coroutine starts, since WaitForSeconds uses scaled time
            // and would not advance at timeScale 0.
            Time.timeScale = 1;
            StartCoroutine("TatDrop");
            admod.ShowInterstitial();
        }
    }

    void XoaGOcon(GameObject go)
    {
        Transform[] trans = go.GetComponentsInChildren<Transform>();
        // Starts at 1 because GetComponentsInChildren returns the container's own transform first,
        // so the container is kept.
        for (int i = 1; i < trans.Length; i++)
        {
            Destroy(trans[i].gameObject);
        }

    }

    IEnumerator TatDrop()
    {
        while (DropList.activeSelf == true)
        {
            // Hides the dropdown 0.3 seconds later.
            yield return new WaitForSeconds(0.3f);
            DropList.SetActive(false);
        }
    }
}
