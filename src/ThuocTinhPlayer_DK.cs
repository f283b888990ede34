/*
 * Keeps one character's stats in a ThuocTinh record and mirrors them onto UI text fields and
 * scaled bar images. Public methods for taking damage, spending mana, gaining experience and
 * spending free points each change TT first and then refresh only the displays they affect.
 * Maximum health is always derived as Theluc * 10 and maximum mana as Nangluong * 10 rather than
 * stored. Each frame Update runs timed regeneration, and LateUpdate keeps the name label above the
 * object.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ThuocTinhPlayer_DK : MonoBehaviour
{
    public ThuocTinh TT;
    public Text textSucManh;
    public Text textNhanhNhen;
    public Text textTheLuc;
    public Text textNangLuong;
    public Text textPointDu;
    public GameObject BangThuocTinh;
    public TextVaImage_DK textVaImage;
    public Transform tranOfImageMauTT;
    public Transform tranOfImageManaTT;
    public Transform tranOfImageExpTT;
    public TextMeshProUGUI textMeshLV;
    public TextMeshProUGUI TextImageExp;
    public TextMeshProUGUI TextImageMau;
    public TextMeshProUGUI TextImageMana;
    public TextMeshPro textten;
    /// <summary>
    /// Seconds accumulated since the last regeneration tick; CongMauManaTheoT resets it to 0.
    /// </summary>
    float t;

    void Awake()
    {
        // Gives TT an instance as soon as the component wakes; TaoMoiTT later replaces it with
        // starting values.
        TT = new ThuocTinh();
    }
    void Start()
    {
    }
    void LateUpdate()
    {
        // Running in LateUpdate places the label using this frame's final position, 5 units above
        // the object.
        textten.transform.position = transform.position + new Vector3(0,5f,0);
    }
    // Update is called once per frame
    void Update()
    {
       CongMauManaTheoT();
    }
    public void TaoMoiTT(string ten)
    {
        // The starting values are consistent with the derived rules: Maucurent 600 equals Theluc
        // 60 * 10, Manacurent 400 equals Nangluong 40 * 10, so both bars start full, and Tocdodanh
        // 80 / 150 matches the formula in TangNhanhNhen.
        TT = new ThuocTinh { Name = ten, Level = 1, PointDu = 0, Sucmanh = 100, Nhanhnhen =80, Theluc =60, Nangluong = 40, Expcurent = 0, Expoflevel = 1000, Manacurent = 400, Maucurent = 600, Tocdodanh = 80f/ 150f } ;
    }
    public void OnOff()
    {
        if (BangThuocTinh.activeSelf)
        {
            BangThuocTinh.SetActive(false);
        }
        else
        {
            BangThuocTinh.SetActive(true);
        }
    }
    public void HienThiThongTinTT()
    {
        ThayDoiHienThiExp();
        ThayDoiHienThiMana();
        ThayDoiHienThiMau();
        textMeshLV.text = TT.Level.ToString();
        textSucManh.text= TT.Sucmanh.ToString();
        textNhanhNhen.text = TT.Nhanhnhen.ToString();
        textTheLuc.text = TT.Theluc.ToString();
        textNangLuong.text = TT.Nangluong.ToString();
        textPointDu.text = TT.PointDu.ToString();
        textten.text = TT.Name;
    }

    /// <summary>
    /// TangLV resets Expcurent to 0, so experience beyond the threshold is dropped and one call
    /// gains at most one level.
    /// </summary>
    public void TangEXP(int exp)
    {
        TT.Expcurent += exp;
        if (TT.Expcurent >= TT.Expoflevel)
        {
            TangLV();
        }
        else
        {
            ThayDoiHienThiExp();
        }
    }
    void TangLV()
    {
        TT.Level += 1;
        TT.Expcurent = 0;
        TangPointDu();
        // Empties the bar before the new threshold is computed; with cur = 0 the divisor does not
        // affect the result.
        ThayDoiImageTT(0, TT.Expoflevel, tranOfImageExpTT);
        textMeshLV.text = TT.Level.ToString();
        // The tens digit of the new level picks the multiplier. For example, level 12 falls in
        // case 1, so the threshold becomes 12 * 5000 = 60000. Level 100 and above uses the flat
        // default.
        switch (TT.Level/10)
        {
            case 0: TT.Expoflevel = TT.Level * 1000;break;
            case 1: TT.Expoflevel = TT.Level* 5000;break;
            case 2: TT.Expoflevel = TT.Level * 10000; break;
            case 3: TT.Expoflevel = TT.Level*15000;break;
            case 4: TT.Expoflevel = TT.Level * 20000;break;
            case 5: TT.Expoflevel = TT.Level * 30000; break;
            case 6: TT.Expoflevel = TT.Level * 30000; break;
            case 7: TT.Expoflevel = TT.Level * 35000; break;
            case 8: TT.Expoflevel = TT.Level * 40000; break;
            case 9: TT.Expoflevel = TT.Level * 45000; break;
            default:TT.Expoflevel = 1000000;break;
        }
        ThayDoiTextTM(TT.Expcurent, TT.Expoflevel, TextImageExp);
    }
    void ThayDoiImageTT(int cur, int max, Transform tranOfImage)
    {
        // The float cast avoids integer division, which would give 0 for any partial bar. For
        // example, 300 / 600 scales x to 0.5.
        Vector3 vector3 = tranOfImage.localScale;
        vector3.x = (float)cur / max;
        tranOfImage.localScale = vector3 ;
    }
    void ThayDoiTextTM(int cur, int max ,TextMeshProUGUI tmpro)
    {
        tmpro.text =""+  cur.ToString()+ "/" + max.ToString();
    }
    public void TruMau(int mau)
    {
        TT.Maucurent -= mau;
        // The floating text shows the full amount requested, even when health is later floored at
        // 0.
        textVaImage.TaoTextDame(gameObject.transform, mau);
        ThayDoiHienThiMau();
    }
    public void TruMana(int mana)
    {
        // A cost equal to or greater than the current mana leaves it at exactly 0, never negative.
        if (TT.Manacurent <= mana)
        {
            TT.Manacurent = 0;
        }
        else
        {
            TT.Manacurent -= mana;
        }
        ThayDoiHienThiMana();
    }
    public void TangSucManh()
    {
        if (TT.PointDu > 0)
        {
            TruPointDu();
            TT.Sucmanh += 1;
            ThayDoiText(TT.Sucmanh, textSucManh);
        }
    }
    public void TangNhanhNhen()
    {
        if (TT.PointDu > 0)
        {
            TT.Nhanhnhen += 1;
            TruPointDu();
            ThayDoiText(TT.Nhanhnhen, textNhanhNhen);
            // Attack speed is recomputed from agility. For example, raising Nhanhnhen to 81 gives
            // 81 / 150 = 0.54.
            TT.Tocdodanh = TT.Nhanhnhen / 150f;
        }
    }
    public void TangTheLuc()
    {
        if (TT.PointDu > 0)
        {
            TT.Theluc += 1;
            TruPointDu();
            ThayDoiText(TT.Theluc, textTheLuc);
            // Only the maximum grows, so the bar drops slightly. For example, 600 health against a
            // new maximum of 610 shows 600/610.
            ThayDoiTextTM(TT.Maucurent, TT.Theluc * 10, TextImageMau);
            ThayDoiImageTT(TT.Maucurent, TT.Theluc * 10, tranOfImageMauTT);
        }
    }
    public void TangNangLuong()
    {
        if (TT.PointDu > 0)
        {
            TT.Nangluong += 1;
            TruPointDu();
            ThayDoiText(TT.Nangluong, textNangLuong);
            ThayDoiTextTM(TT.Manacurent, TT.Nangluong * 10, TextImageMana);
            ThayDoiImageTT(TT.Manacurent, TT.Nangluong * 10, tranOfImageManaTT);
        }
    }
    void TruPointDu()
    {
        TT.PointDu -= 1;
        ThayDoiText(TT.PointDu, textPointDu);
    }
    void TangPointDu()
    {
        TT.PointDu += 10;
        ThayDoiText(TT.PointDu, textPointDu);
    }
    void ThayDoiText(int so, Text diachi)
    {
        diachi.text = so.ToString();
    }
    void ThayDoiHienThiMau()
    {
        // Regeneration adds 20 at a time and can push the value above the maximum. For example,
        // 590 becomes 610 against a maximum of 600. The display then caps at full, but the stored
        // value is left as it is.
        if (TT.Maucurent >= TT.Theluc * 10)
        {
            ThayDoiTextTM(TT.Theluc * 10, TT.Theluc * 10, TextImageMau);
            ThayDoiImageTT(TT.Theluc * 10, TT.Theluc * 10, tranOfImageMauTT);
        }
        else
        {
            // This is the only place where health is floored at 0 after TruMau subtracts damage.
            if (TT.Maucurent < 0)
            {
                TT.Maucurent = 0;
            }
            ThayDoiTextTM(TT.Maucurent, TT.Theluc * 10, TextImageMau);
            ThayDoiImageTT(TT.Maucurent, TT.Theluc * 10, tranOfImageMauTT);
        }
    }
    void ThayDoiHienThiMana()
    {
        if (TT.Manacurent >= TT.Nangluong * 10)
        {
            ThayDoiTextTM(TT.Nangluong * 10, TT.Nangluong * 10, TextImageMana);
            ThayDoiImageTT(TT.Nangluong * 10, TT.Nangluong * 10, tranOfImageManaTT);
        }
        else
        {
            ThayDoiTextTM(TT.Manacurent, TT.Nangluong * 10, TextImageMana);
            ThayDoiImageTT(TT.Manacurent, TT.Nangluong * 10, tranOfImageManaTT);
        }
    }
    void ThayDoiHienThiExp()
    {
        ThayDoiTextTM(TT.Expcurent, TT.Expoflevel, TextImageExp);
        ThayDoiImageTT(TT.Expcurent, TT.Expoflevel, tranOfImageExpTT);
    }
    void CongMauManaTheoT()
    {
        // Each tick restores 20 health, or 25 mana only when health is already at its maximum,
        // never both at once. Any time beyond 0.2 s is discarded when t resets.
        if (t >= 0.2f)
        {
            if (TT.Maucurent < TT.Theluc * 10)
            {
                TT.Maucurent += 20;
                ThayDoiHienThiMau();
            }
            else if (TT.Manacurent < TT.Nangluong * 10)
            {
                TT.Manacurent += 25;
                ThayDoiHienThiMana();
            }
            t = 0;
        }
        else
        {
            t += Time.deltaTime;
        }
    }
}
