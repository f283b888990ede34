/*
 * Builds a playable scene in code: the hero with his stats and labels, the joystick, the cameras,
 * the profile panel, and two monster maps of which one is placed. It then turns each typed command
 * into the call that a tap or drag on that scene would make. The constructor must finish before
 * Lenh is used, because EngineHost.Load runs last and only then do Awake and Start run on the
 * finished scene. Lenh keeps one flag across calls to tell a drag's first touch from its later
 * moves, and it advances time by ticking fixed 0.02-second frames. Show reads back the texts,
 * positions and visibility that the behaviours have written.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code with each field set as the inspector would, and the typed
/// commands that stand for the player's taps.
/// </summary>
public class Canh_DK
{
    public LucSi_DK lucSi;
    public ThuocTinhPlayer_DK thuocTinh;
    public TaoThongTin_DK taoThongTin;
    public TextVaImage_DK textVaImage;
    public QuangLyMap_DK quangLyMap;
    public Joystick_DK joystick;
    public VongTron_DK vongTron;
    public Transform camera;
    public Transform cameraMiniMap;
    /// <summary>
    /// Stays true from a drag until the next release. The first drag after a release therefore goes
    /// to OnPointerDown and each later one to OnDrag.
    /// </summary>
    bool dangKeo;

    /// <summary>
    /// Builds and loads a fresh scene; profiles are kept in thuMuc.
    /// </summary>
    public Canh_DK(string thuMuc)
    {
        // Empties the engine host's object and behaviour lists, so a second Canh_DK built in the
        // same run starts with nothing left from the first.
        EngineHost.Reset();
        // This has to be set before Load wakes the behaviours at the end of the constructor, so
        // that anything read or written under persistentDataPath uses thuMuc.
        Application.persistentDataPath = thuMuc;

        // The hero: its swings send TaoChuong midway and SetAttackButton at the end.
        GameObject lucSi2 = new GameObject("Luc si2") { tag = "Player" };
        lucSi2.AddComponent<Rigidbody>();
        lucSi2.AddComponent<Collider>();
        Animator anim = lucSi2.AddComponent<Animator>();
        // Each clip is 1 long. While its parameter is 1, TaoChuong fires half a second into a
        // swing, and SetAttackButton fires as the clip time reaches 1 and wraps to 0.
        anim.AddClip("Chem", 1, (0.5f, "TaoChuong"), (1, "SetAttackButton"));
        anim.AddClip("ChemNgang", 1, (0.5f, "TaoChuong"), (1, "SetAttackButton"));

        thuocTinh = lucSi2.AddComponent<ThuocTinhPlayer_DK>();
        thuocTinh.BangThuocTinh = new GameObject("BangThuocTinh");
        Transform bang = thuocTinh.BangThuocTinh.transform;
        thuocTinh.textSucManh = Tao<Text>("Suc manh", bang);
        thuocTinh.textNhanhNhen = Tao<Text>("Nhanh nhen", bang);
        thuocTinh.textTheLuc = Tao<Text>("The luc", bang);
        thuocTinh.textNangLuong = Tao<Text>("Nang luong", bang);
        thuocTinh.textPointDu = Tao<Text>("Point du", bang);
        // Starts hidden. Show tests activeInHierarchy, so the five stat texts parented under it
        // count as hidden as well.
        thuocTinh.BangThuocTinh.SetActive(false);
        thuocTinh.tranOfImageMauTT = new GameObject("Thanh mau").transform;
        thuocTinh.tranOfImageManaTT = new GameObject("Thanh mana").transform;
        thuocTinh.tranOfImageExpTT = new GameObject("Thanh exp").transform;
        thuocTinh.textMeshLV = Tao<TextMeshProUGUI>("LV");
        thuocTinh.TextImageExp = Tao<TextMeshProUGUI>("Exp");
        thuocTinh.TextImageMau = Tao<TextMeshProUGUI>("Mau");
        thuocTinh.TextImageMana = Tao<TextMeshProUGUI>("Mana");
        thuocTinh.textten = Tao<TextMeshPro>("Ten Luc si");

        // Name labels, damage numbers and health bars, each under its own parent.
        textVaImage = Tao<TextVaImage_DK>("TextVaImage");
        textVaImage.trantextten = new GameObject("TextTen").transform;
        textVaImage.trantextdame = new GameObject("TextDame").transform;
        textVaImage.tranimagemau = new GameObject("ImageMau").transform;
        // Prefab templates stay out of the scene, so they are never woken, updated or found. The
        // TextDame_DK on the damage template therefore runs only in copies made from it.
        textVaImage.textten = EngineHost.Prefab("TextTen");
        textVaImage.textten.AddComponent<TextMeshPro>();
        textVaImage.textdame = EngineHost.Prefab("TextDame");
        textVaImage.textdame.AddComponent<TextMeshPro>();
        textVaImage.textdame.AddComponent<TextDame_DK>();
        textVaImage.imagemau = EngineHost.Prefab("ImageMau");
        thuocTinh.textVaImage = textVaImage;

        joystick = Tao<Joystick_DK>("Joystick");
        joystick.bg = (RectTransform)new GameObject("bg", typeof(RectTransform)).transform;
        joystick.bg.sizeDelta = new Vector2(200, 200);
        joystick.bg.position = new Vector3(50, 50, 0);
        joystick.js = (RectTransform)new GameObject("js", typeof(RectTransform)).transform;
        // With js parented to bg, the knob's world position follows bg's (50, 50). Show prints
        // anchoredPosition instead, which is a separate field.
        joystick.js.parent = joystick.bg;

        lucSi = lucSi2.AddComponent<LucSi_DK>();
        lucSi.thuocTinh = thuocTinh;
        lucSi.joystick = joystick;
        lucSi.imageButTon = Tao<Image>("Nut tu tan cong");
        lucSi.chuong = EngineHost.Prefab("chuong");
        // Monsters get radius 1.5, so a projectile touches one once their centres are within 0.5 +
        // 1.5 = 2 units.
        lucSi.chuong.AddComponent<Collider>().radius = 0.5f;
        lucSi.chuong.AddComponent<MatTrang_DK>();
        lucSi.BoChuong = new GameObject("BoChuong");
        vongTron = Tao<VongTron_DK>("VongTron");
        vongTron.lucSi_DK = lucSi;
        lucSi.vongTron_DK = vongTron;

        // The cameras: the main one above and behind the hero, the minimap high above him.
        camera = Tao<Camera>("Main Camera").transform;
        camera.position = new Vector3(0, 12, -10);
        // Pitched 45 degrees down, its forward is (0, -0.71, 0.71). From (0, 12, -10) that line
        // meets the ground at (0, 0, 2).
        camera.rotation = Quaternion.Euler(45, 0, 0);
        camera.gameObject.AddComponent<Camera_DK>().tranTarget = lucSi2.transform;
        cameraMiniMap = Tao<Camera>("MiniMap Camera").transform;
        // No rotation is set, so this camera keeps the identity rotation.
        cameraMiniMap.position = new Vector3(0, 60, 0);
        cameraMiniMap.gameObject.AddComponent<CameraMiniMap_DK>().tran = lucSi2.transform;

        GameObject bangTaoThongTin = new GameObject("TaoThongTin");
        taoThongTin = bangTaoThongTin.AddComponent<TaoThongTin_DK>();
        // Points the component at its own GameObject, which is the panel Show reports as the
        // profile panel.
        taoThongTin.TaoThongTin = bangTaoThongTin;
        taoThongTin.thuocTinhPlayer = thuocTinh;
        taoThongTin.infield = Tao<InputField>("InputField", bangTaoThongTin.transform);
        taoThongTin.textthongbao = Tao<Text>("Thong bao", bangTaoThongTin.transform);
        // The "pick N" command indexes the Buttons under this Content in the order
        // GetComponentsInChildren lists them.
        taoThongTin.rectranConten = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
        taoThongTin.rectranConten.parent = bangTaoThongTin.transform;
        taoThongTin.button = EngineHost.Prefab("Button");
        taoThongTin.button.AddComponent<Button>();
        // The template gets a child Text, so each copy carries the label that Show prints as a
        // profile button.
        Tao<Text>("Text", taoThongTin.button.transform);

        // Each entry is name, maximum HP, experience and position.
        GameObject map1 = TaoMap("Dong co", ("Lon vua", 500, 500, new Vector3(40, 0, 40)),
            ("Lon rung", 300, 400, new Vector3(0, 0, 10)), ("Lon xam", 400, 600, new Vector3(-12, 0, -10)));
        GameObject map2 = TaoMap("Rung thong", ("Soi", 200, 350, new Vector3(0, 0, 12)),
            ("Gau", 600, 650, new Vector3(15, 0, -5)), ("Ho", 800, 900, new Vector3(-30, 0, 30)));
        quangLyMap = Tao<QuangLyMap_DK>("QuangLyMap");
        quangLyMap.admod = Tao<Admob_DK>("Admob");
        quangLyMap.textnameMap = Tao<TextMeshProUGUI>("Ten map");
        quangLyMap.maps = new[] { map1, map2 };
        // Only this copy of map1 enters the scene; the two prefabs in maps stay outside it.
        quangLyMap.maphientai = GameObject.Instantiate(map1, Vector3.zero, Quaternion.identity);
        // Instantiate names the copy "Dong co(Clone)", so this line restores "Dong co".
        quangLyMap.maphientai.name = map1.name;
        // The dropdown's entry 0 is not a map.
        quangLyMap.DropList = Tao<Dropdown>("DropList").gameObject;
        quangLyMap.DropList.SetActive(false);
        // QuangLyMap_DK gets the parents of the name labels and health bars, not single labels.
        quangLyMap.textTen = textVaImage.trantextten.gameObject;
        quangLyMap.imageMau = textVaImage.tranimagemau.gameObject;
        quangLyMap.lucSi_DK = lucSi;

        // Wakes every behaviour now in the scene, in the order it was added, and then starts each
        // one.
        EngineHost.Load();
    }

    /// <summary>
    /// Creates a GameObject named ten, optionally under cha, and returns the single component added
    /// to it.
    /// </summary>
    static T Tao<T>(string ten, Transform cha = null) where T : Component, new()
    {
        GameObject go = new GameObject(ten);
        go.transform.parent = cha;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A map prefab whose BoLon holds monsters that chase the hero and swing a hitbox at him.
    /// </summary>
    static GameObject TaoMap(string ten, params (string ten, int mau, int exp, Vector3 viTri)[] lons)
    {
        // Because the map is a prefab, the BoLon_DK and monsters below it get no Awake until the
        // map is instantiated. By then every monster is already in place for BoLon_DK to list.
        GameObject map = EngineHost.Prefab(ten);
        Transform boLon = Tao<BoLon_DK>("BoLon", map.transform).transform;
        foreach (var l in lons)
        {
            Lon_DK lon = Tao<Lon_DK>(l.ten, boLon);
            lon.ten = l.ten;
            lon.mauMax = l.mau;
            lon.ExpOfLon = l.exp;
            lon.transform.position = l.viTri;
            lon.gameObject.AddComponent<Collider>().radius = 1.5f;
            MoveAttack_DK moveAttack = lon.gameObject.AddComponent<MoveAttack_DK>();
            moveAttack.anim = lon.gameObject.AddComponent<Animator>();
            // A swing switches the hitbox on, then off.
            moveAttack.anim.AddClip("Danh", 1, (0.4f, "OnOff"), (0.6f, "OnOff"));
            LonAttack_DK boxAttack = Tao<LonAttack_DK>("BoxAttack", lon.transform);
            boxAttack.Dame = 50;
            // Set in world space after the monster has been placed, so the hitbox is one unit up
            // and 1.5 along world z. For "Lon vua" at (40, 0, 40) it lands at (40, 1, 41.5).
            boxAttack.transform.position = l.viTri + new Vector3(0, 1, 1.5f);
            boxAttack.gameObject.AddComponent<Collider>();
            // While inactive it takes part in no collider contact, until a swing event turns it
            // back on.
            boxAttack.gameObject.SetActive(false);
            moveAttack.boxAttack = boxAttack.gameObject;
        }
        return map;
    }

    /// <summary>
    /// Carries out one typed command.
    /// </summary>
    public void Lenh(string dong)
    {
        // Removing empty entries makes runs of spaces harmless. A blank line leaves p empty, so
        // lenh is "" and the default branch reports it.
        string[] p = dong.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // "add" and "attack" take their second word as part of the command.
        string lenh = p.Length == 0 ? "" : p[0] == "add" || p[0] == "attack" ? p[0] + " " + p.ElementAtOrDefault(1) : p[0];
        switch (lenh)
        {
            case "new":
                // A name with several words is rejoined with single spaces.
                taoThongTin.infield.text = string.Join(" ", p.Skip(1));
                taoThongTin.TaoMoi();
                break;
            // A missing or non-numeric N, or an N past the last button, throws. The loop in
            // Program reports the error and goes on.
            case "pick": taoThongTin.rectranConten.GetComponentsInChildren<Button>()[int.Parse(p[1])].onClick.Invoke(); break;
            case "save": taoThongTin.LuuThongTin(); break;
            case "stats": thuocTinh.OnOff(); break;
            case "add suc": thuocTinh.TangSucManh(); break;
            case "add nhanh": thuocTinh.TangNhanhNhen(); break;
            case "add theluc": thuocTinh.TangTheLuc(); break;
            case "add nangluong": thuocTinh.TangNangLuong(); break;
            case "drag":
                // Coordinates are screen points; So parses them with the invariant culture, so
                // "1.5" works under any locale.
                PointerEventData e = new PointerEventData { position = new Vector2(So(p[1]), So(p[2])) };
                if (dangKeo) joystick.OnDrag(e); else joystick.OnPointerDown(e);
                dangKeo = true;
                break;
            case "release":
                joystick.OnPointerUp(new PointerEventData());
                dangKeo = false;
                break;
            case "attack down": lucSi.DownAttackButton(); break;
            case "attack up": lucSi.UpAttackButton(); break;
            case "auto": lucSi.KickHoatTuTanCong(); break;
            case "maps": quangLyMap.OnOff(); break;
            case "map":
                // The value is set before ChuyenMap runs.
                quangLyMap.DropList.GetComponent<Dropdown>().value = int.Parse(p[1]);
                quangLyMap.ChuyenMap();
                break;
            case "run":
                // "run 1" gives 1 / 0.02 = 50 frames. "run 0.005" gives 0.25, which rounds to 0,
                // and a negative time also runs no frame.
                for (int i = (int)Math.Round(So(p[1]) / 0.02f); i > 0; i--) EngineHost.Frame(0.02f);
                break;
            case "show": Show(); break;
            default: Console.WriteLine("Unknown command: " + dong); break;
        }
    }

    static float So(string chu) => float.Parse(chu, CultureInfo.InvariantCulture);

    /// <summary>
    /// Reports activeInHierarchy, so an object under a hidden parent reads as hidden.
    /// </summary>
    static string Hien(GameObject go) => go.activeInHierarchy ? "shown" : "hidden";

    /// <summary>
    /// Prints what the screen shows, a line for each thing.
    /// </summary>
    void Show()
    {
        ThuocTinhPlayer_DK t = thuocTinh;
        Console.WriteLine($"hero {t.textten.text} at {lucSi.transform.position} facing {lucSi.transform.forward}");
        Console.WriteLine($"LV {t.textMeshLV.text}  HP {t.TextImageMau.text}  MP {t.TextImageMana.text}  EXP {t.TextImageExp.text}");
        Console.WriteLine($"strength {t.textSucManh.text}  agility {t.textNhanhNhen.text}  stamina {t.textTheLuc.text}  energy {t.textNangLuong.text}  points {t.textPointDu.text}");
        Console.WriteLine($"stats panel {Hien(t.BangThuocTinh)}  profile panel {Hien(taoThongTin.TaoThongTin)}  map list {Hien(quangLyMap.DropList)}");
        foreach (Text nut in taoThongTin.rectranConten.GetComponentsInChildren<Text>())
            Console.WriteLine("profile button: " + nut.text.Replace("\n", "  "));
        Console.WriteLine("notice: " + taoThongTin.textthongbao.text);
        Console.WriteLine("map: " + quangLyMap.textnameMap.text);
        // Lists only the monsters under the placed map.
        foreach (Lon_DK lon in quangLyMap.maphientai.GetComponentsInChildren<Lon_DK>())
            Console.WriteLine($"monster {lon.ten} at {lon.transform.position}");
        foreach (TextMeshPro ten in textVaImage.trantextten.GetComponentsInChildren<TextMeshPro>())
            Console.WriteLine($"name label {ten.text} at {ten.transform.position}");
        // GetComponentsInChildren lists the parent itself first, so Skip(1) drops ImageMau's own
        // Transform.
        foreach (Transform mau in textVaImage.tranimagemau.GetComponentsInChildren<Transform>().Skip(1))
            Console.WriteLine($"health bar at {mau.position} scale {mau.localScale.x:0.00}");
        foreach (TextMeshPro dame in textVaImage.trantextdame.GetComponentsInChildren<TextMeshPro>())
            Console.WriteLine($"damage {dame.text} at {dame.transform.position}");
        // The engine's == treats a destroyed target as null, so it prints none.
        Console.WriteLine($"target {(lucSi.tranOfTargetQV == null ? "none" : lucSi.tranOfTargetQV.gameObject.name)}  ring at {vongTron.transform.position}");
        // Any colour other than exact green prints as white.
        Console.WriteLine("auto-attack button " + (lucSi.imageButTon.color == Color.green ? "green" : "white"));
        Vector2 viTriNut = joystick.js.anchoredPosition;
        Console.WriteLine($"joystick knob ({viTriNut.x:0.0}, {viTriNut.y:0.0})");
        Console.WriteLine($"main camera at {camera.position}  minimap camera at {cameraMiniMap.position}");
    }
}
