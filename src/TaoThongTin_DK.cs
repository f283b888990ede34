/*
 * Loads, lists, creates and saves player profiles. Awake reads ThongTin.txt from
 * persistentDataPath as JSON into listTT and builds one button per profile. Choosing a button
 * loads that profile into thuocTinhPlayer. TaoMoi validates a new name, creates and saves a
 * profile, then hides the TaoThongTin panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
public class TaoThongTin_DK : MonoBehaviour
{
    public ListThuocTinh listTT;
    public Text textthongbao;
    public InputField infield;
    public GameObject button;
    public RectTransform rectranConten;
    public ThuocTinhPlayer_DK thuocTinhPlayer;
    public GameObject TaoThongTin;

    /// <summary>
    /// Runs in Awake so the list and buttons exist before any Start method runs.
    /// </summary>
    private void Awake()
    {
        KhoiTaoList();
        TaoButTon();
    }


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void TaoMoi()
    {
        // Names need at least two characters. Duplicates are checked with exact, case-sensitive
        // equality.
        if (infield.text.Length < 2)
        {
            textthongbao.text = "Ten phai tu 2 ky tu tro nen" ;
            return;
        }
        else
        {
            for (int i = 0; i < listTT.listthuoctinh.Count; i++)
            {
                if (infield.text == listTT.listthuoctinh[i].Name)
                {
                    textthongbao.text = "Ten da ton tai";
                    return;
                }
            }
        }

        thuocTinhPlayer.TaoMoiTT(infield.text);
        // The new profile is added to listTT and written straight to disk by LuuThongTin.
        listTT.listthuoctinh.Add(thuocTinhPlayer.TT);
        thuocTinhPlayer.HienThiThongTinTT();
        LuuThongTin();
        OffTTT();
    }

    private void KhoiTaoList()
    {

        if (File.Exists(Application.persistentDataPath + "/ThongTin.txt"))
        {
            string x = File.ReadAllText(Application.persistentDataPath + "/ThongTin.txt");
            listTT = JsonUtility.FromJson<ListThuocTinh>(x);
        }
        else
        {
            listTT = new ListThuocTinh();
            // With no save file, the list starts empty.
            thuocTinhPlayer.HienThiThongTinTT();
        }

    }

    private void AddOnClick(int chiso)
    {
        // Uses the stored profile object from listTT directly.
        thuocTinhPlayer.TT = listTT.listthuoctinh[chiso];
        thuocTinhPlayer.HienThiThongTinTT();
        OffTTT();
    }

    private void TaoButTon()
    {
        if (rectranConten.childCount > 0)
        {
            Transform[] trans = rectranConten.GetComponentsInChildren<Transform>();
            for (int i = 1; i < trans.Length - 1; i++)
            {
                Destroy(trans[i].gameObject);
            }
        }
        if (listTT != null)
        {


            if (listTT.listthuoctinh.Count > 0)
            {
                // Each entry gets 35 units of height, so 4 profiles make a 140-unit scroll area.
                rectranConten.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, listTT.listthuoctinh.Count * 35);
                for (int i = 0; i < listTT.listthuoctinh.Count; i++)
                {
                    GameObject go = Instantiate(button, rectranConten);
                    go.name = i.ToString();
                    go.GetComponentInChildren<Text>().text = i.ToString() + "       " + listTT.listthuoctinh[i].Name + "\nLV:  " + listTT.listthuoctinh[i].Level;

                    // A fresh copy per iteration is needed: the lambda would otherwise capture the
                    // shared loop variable and every button would use its final value.
                    int chiso = i;
                    go.GetComponent<Button>().onClick.AddListener(() => AddOnClick(chiso));
                }
            }
        }
    }

    public void LuuThongTin()
    {
        // Overwrites the whole file with the full list each time.
        File.WriteAllText(Application.persistentDataPath + "/ThongTin.txt", JsonUtility.ToJson(listTT));

    }

    void OffTTT()
    {
        TaoThongTin.SetActive(false);
    }


}
