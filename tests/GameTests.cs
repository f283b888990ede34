/*
 * Drives a game scene end to end through text commands and checks the resulting screen texts,
 * positions and save file. Each test writes saved hero profiles as JSON into its own temporary
 * folder and builds a fresh Canh_DK over that folder. It then feeds the scene commands such as
 * pick, add, drag, attack and run, and reads back labels, bars and positions. Tao must write the
 * file before the scene is built, because the scene is given only the folder; Choi then picks the
 * first profile. xUnit creates one instance per test, so each test gets its own folder, and
 * Dispose deletes it with its contents.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// All tests play the one static scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
    /// <summary>
    /// Created once per instance. It holds the ThongTin.txt save file, which a later scene reads,
    /// as the Save test shows.
    /// </summary>
    readonly string thuMuc = Directory.CreateTempSubdirectory().FullName;
    string file => Path.Combine(thuMuc, "ThongTin.txt");
    Canh_DK canh;
    ThuocTinhPlayer_DK t => canh.thuocTinh;
    ThuocTinh TT => canh.thuocTinh.TT;

    public void Dispose() => Directory.Delete(thuMuc, true);

    /// <summary>
    /// Expoflevel is level * 1000, so a level 1 hero needs 1000 experience. Tocdodanh is Nhanhnhen
    /// / 150, the same rule the stats test checks after Nhanhnhen rises to 81.
    /// </summary>
    static ThuocTinh Profile(string name = "Hero", int sucmanh = 100, int level = 1, int exp = 0, int points = 0, int mau = 600, int mana = 400) =>
        new ThuocTinh { Name = name, Level = level, PointDu = points, Sucmanh = sucmanh, Nhanhnhen = 80, Theluc = 60, Nangluong = 40,
            Expcurent = exp, Expoflevel = level * 1000, Maucurent = mau, Manacurent = mana, Tocdodanh = 80f / 150f };

    // Loads a fresh scene with these profiles saved.
    void Tao(params ThuocTinh[] profiles)
    {
        // With no profiles, nothing is written, so a file left by an earlier Tao in the same test
        // stays and is loaded again.
        if (profiles.Length > 0)
            File.WriteAllText(file, JsonUtility.ToJson(new ListThuocTinh { listthuoctinh = profiles.ToList() }));
        canh = new Canh_DK(thuMuc);
    }

    void Choi(ThuocTinh profile)
    {
        Tao(profile);
        Lenh("pick 0");
    }

    void Lenh(params string[] lenh)
    {
        foreach (string l in lenh) canh.Lenh(l);
    }

    // Plays frames until the condition holds, for at most that many seconds.
    bool ChayDen(Func<bool> dieuKien, float giay)
    {
        // Steps 0.02 s frames, about 50 per second allowed, and stops as soon as the condition
        // holds.
        for (int i = 0; i < giay / 0.02f && !dieuKien(); i++) EngineHost.Frame(0.02f);
        // Rechecked after the loop so the result reflects the state after the last frame played.
        return dieuKien();
    }

    /// <summary>
    /// First throws if the current map has no monster with that name.
    /// </summary>
    Transform Lon(string ten) => canh.quangLyMap.maphientai.GetComponentsInChildren<Lon_DK>().First(l => l.ten == ten).transform;
    string[] Labels() => canh.textVaImage.trantextten.GetComponentsInChildren<TextMeshPro>().Select(l => l.text).ToArray();
    /// <summary>
    /// Skip(1) drops the container itself, because Unity's GetComponentsInChildren includes the
    /// object's own Transform.
    /// </summary>
    Transform[] Bars() => canh.textVaImage.tranimagemau.GetComponentsInChildren<Transform>().Skip(1).ToArray();
    TextMeshPro[] Damage() => canh.textVaImage.trantextdame.GetComponentsInChildren<TextMeshPro>();
    Vector3 Hero => canh.lucSi.transform.position;

    /// <summary>
    /// Uses a tolerance because positions come from many float frame steps.
    /// </summary>
    static void Gan(Vector3 mongDoi, Vector3 thuc) => Assert.True(Vector3.Distance(mongDoi, thuc) < 0.001f, $"{mongDoi} != {thuc}");

    [Fact]
    public void NewProfile_ShowsNewHeroStats_SavesAndHidesPanel()
    {
        Tao();
        Lenh("new Hero");
        Assert.Equal(("1", "600/600", "400/400", "100"), (t.textMeshLV.text, t.TextImageMau.text, t.TextImageMana.text, t.textSucManh.text));
        Assert.Equal("Hero", JsonUtility.FromJson<ListThuocTinh>(File.ReadAllText(file)).listthuoctinh.Single().Name);
        Assert.False(canh.taoThongTin.TaoThongTin.activeSelf);
    }

    [Fact]
    public void NewProfile_RefusesShortAndTakenNames()
    {
        Tao();
        Lenh("new A");
        Assert.Equal("Ten phai tu 2 ky tu tro nen", canh.taoThongTin.textthongbao.text);
        Assert.False(File.Exists(file));
        // A second Tao rewrites the file with "Hero", so the same name is taken in the new scene.
        Tao(Profile("Hero"));
        string truoc = File.ReadAllText(file);
        Lenh("new Hero");
        Assert.Equal("Ten da ton tai", canh.taoThongTin.textthongbao.text);
        Assert.Equal(truoc, File.ReadAllText(file));
        Assert.True(canh.taoThongTin.TaoThongTin.activeSelf);
    }

    [Fact]
    public void SavedProfiles_GiveButtons_PickShowsStats()
    {
        Tao(Profile("An"), Profile("Binh", level: 7));
        Button[] nut = canh.taoThongTin.rectranConten.GetComponentsInChildren<Button>();
        Assert.Equal(2, nut.Length);
        // Buttons follow the saved order, so index 1 belongs to the second profile, Binh.
        Assert.Contains("Binh", nut[1].GetComponentInChildren<Text>().text);
        Lenh("pick 1");
        Assert.Equal(("7", "Binh"), (t.textMeshLV.text, t.textten.text));
    }

    [Fact]
    public void Save_WritesChangeAfterPick_NewSceneLoadsIt()
    {
        // The single point lets "add suc" raise Sucmanh from 100 to 101 before it is saved.
        Choi(Profile(points: 1));
        Lenh("add suc", "save");
        Tao();
        Lenh("pick 0");
        Assert.Equal("101", t.textSucManh.text);
    }

    [Fact]
    public void Stats_PanelToggles_EachButtonRaisesItsStatForAPoint()
    {
        Choi(Profile(points: 10));
        Lenh("stats");
        Assert.True(t.BangThuocTinh.activeSelf);
        Lenh("stats");
        Assert.False(t.BangThuocTinh.activeSelf);
        Lenh("add suc", "add nhanh", "add theluc", "add nangluong");
        // Each add costs one point: 10 - 4 leaves 6.
        Assert.Equal(("101", "81", "61", "41", "6"), (t.textSucManh.text, t.textNhanhNhen.text, t.textTheLuc.text, t.textNangLuong.text, t.textPointDu.text));
        Assert.Equal(81 / 150f, TT.Tocdodanh);
        // The added points raise both maximums by 10, while the current values stay at 600 and
        // 400.
        Assert.Equal(("600/610", "400/410"), (t.TextImageMau.text, t.TextImageMana.text));
    }

    [Fact]
    public void Stats_WithoutPoints_NothingChanges()
    {
        Choi(Profile());
        Lenh("add suc", "add nhanh", "add theluc", "add nangluong");
        Assert.Equal((100, 80, 60, 40, 0), (TT.Sucmanh, TT.Nhanhnhen, TT.Theluc, TT.Nangluong, TT.PointDu));
    }

    [Fact]
    public void Joystick_DragMovesHeroAndKnob_ReleaseStops()
    {
        Choi(Profile());
        // A drag of (250, 150) puts the knob at (200/3, 0). After 0.2 s of frames the hero is at
        // (5, 0, 0).
        Lenh("drag 250 150", "run 0.2");
        Assert.Equal(new Vector2(200 / 3f, 0), canh.joystick.js.anchoredPosition);
        Gan(new Vector3(5, 0, 0), Hero);
        // On release the hero stops moving and the knob snaps back to the centre.
        Lenh("release", "run 0.2");
        Gan(new Vector3(5, 0, 0), Hero);
        Assert.Equal(Vector2.zero, canh.joystick.js.anchoredPosition);
    }

    [Theory]
    [InlineData(0, 250, 150, 1, 0)]
    [InlineData(1, -150, -50, -1, 0)]
    [InlineData(0, 250, 250, 0.7071f, 0.7071f)]
    public void Joystick_MapsPivots0And1_ClampsToLength1(float pivot, float x, float y, float huongX, float huongZ)
    {
        Tao();
        canh.joystick.bg.pivot = new Vector2(pivot, pivot);
        Lenh($"drag {x} {y}");
        Assert.Equal(huongX, canh.joystick.huong.x, 3);
        Assert.Equal(huongZ, canh.joystick.huong.z, 3);
    }

    [Fact]
    public void AttackButton_CostsMana_ProjectileHurtsNearestMonster()
    {
        Choi(Profile());
        Transform lon = Lon("Lon rung");
        // One frame between down and up makes a single attack. It costs 35 mana (400 to 365) and
        // targets the nearest monster, Lon rung.
        Lenh("attack down", "run 0.02", "attack up");
        Assert.Equal(("365/400", lon), (t.TextImageMana.text, canh.lucSi.tranOfTargetQV));
        // The projectile first appears under BoChuong, and the damage text appears only once it
        // hits.
        Assert.True(ChayDen(() => canh.lucSi.BoChuong.transform.childCount > 0, 1));
        Assert.True(ChayDen(() => Damage().Length > 0, 1));
        // One more frame before reading where the damage text sits.
        Lenh("run 0.02");
        Transform dame = Damage().Single().transform;
        Assert.Equal("100", dame.GetComponent<TextMeshPro>().text);
        Gan(new Vector3(lon.position.x, dame.position.y, lon.position.z), dame.position);
        // The bar sits at offset (-1.5, 3, 0) from the monster. Its x scale of 2/3 after a hit of
        // 100 fits a monster with 300 health, which also matches the one-hit kill at Sucmanh 300.
        Assert.Equal(2 / 3f, Bars().Single(b => Vector3.Distance(b.position, lon.position + new Vector3(-1.5f, 3, 0)) < 0.001f).localScale.x, 4);
    }

    [Fact]
    public void AutoAttack_WalksToNearestAndAttacksUntilDead()
    {
        Choi(Profile());
        Lenh("auto", "run 0.1");
        // Auto mode tints the button green, and toggling it again turns the button white.
        Assert.Equal(Color.green, canh.lucSi.imageButTon.color);
        Transform lon = canh.lucSi.tranOfTargetQV;
        Assert.Equal("Lon rung", lon.gameObject.name);
        Assert.True(Hero.z > 1);
        // Unity's == treats a destroyed object as null, so this waits for the monster to be
        // destroyed.
        Assert.True(ChayDen(() => lon == null, 5));
        Lenh("auto");
        Assert.Equal(Color.white, canh.lucSi.imageButTon.color);
    }

    [Fact]
    public void AutoAttack_NoMonstersLeft_NoTargetAndStands()
    {
        // Sucmanh 1000 lets every hit kill, so the monster list empties within the 10 s limit.
        Choi(Profile(sucmanh: 1000));
        Lenh("auto");
        Assert.True(ChayDen(() => canh.lucSi.boLon_DK.tranOfLon.Count == 0, 10));
        Lenh("run 0.5");
        Vector3 cho = Hero;
        Lenh("run 0.5");
        Assert.True(canh.lucSi.tranOfTargetQV == null);
        // With no target, the hero stands still and the ring is parked at (100, 100, 100).
        Assert.Equal((cho, new Vector3(100, 100, 100)), (Hero, canh.vongTron.transform.position));
    }

    [Fact]
    public void Monster_ChasesWithin25_AttacksWithin3_IdleBeyond()
    {
        Choi(Profile());
        Transform gan = Lon("Lon rung"), xa = Lon("Lon vua");
        Assert.True(ChayDen(() => TT.Maucurent < 600, 3));
        // A monster hit removes 50 health, from 600 to 550, and shows "50".
        Assert.Equal(550, TT.Maucurent);
        Assert.True(Vector3.Distance(gan.position, Hero) <= 3);
        Assert.Equal("50", Damage().Single().text);
        // Lon vua is expected to stay unmoved at its spawn point.
        Assert.Equal(new Vector3(40, 0, 40), xa.position);
    }

    [Fact]
    public void Kill_RemovesMonsterLabelBarAndListEntry_GivesExperience()
    {
        Choi(Profile(sucmanh: 300));
        Transform lon = Lon("Lon rung");
        Lenh("attack down", "run 0.02", "attack up");
        Assert.True(ChayDen(() => lon == null, 2));
        Assert.Equal(new[] { "Lon vua", "Lon xam" }, Labels());
        Assert.Equal(2, Bars().Length);
        Assert.Equal(new[] { Lon("Lon vua"), Lon("Lon xam") }, canh.lucSi.boLon_DK.tranOfLon);
        // The kill raises experience from 0 to 400 of the 1000 needed.
        Assert.Equal("400/1000", t.TextImageExp.text);
    }

    [Fact]
    public void LevelUp_GivesLevelPointsAndNextThreshold_DropsSurplus()
    {
        // 700 + 400 = 1100 crosses 1000. The level becomes 2 with 10 points and a 2000 threshold,
        // and the surplus of 100 is dropped, giving 0/2000.
        Choi(Profile(sucmanh: 300, exp: 700));
        Lenh("attack down", "run 0.02", "attack up");
        Assert.True(ChayDen(() => TT.Level == 2, 2));
        Assert.Equal(("2", "10", "0/2000"), (t.textMeshLV.text, t.textPointDu.text, t.TextImageExp.text));
    }

    [Theory]
    [InlineData(9, 50000)]
    [InlineData(29, 450000)]
    [InlineData(59, 1800000)]
    [InlineData(99, 1000000)]
    public void LevelBands_FollowLevelOver10(int level, int nguong)
    {
        Choi(Profile(level: level));
        // Stopping one short of the threshold leaves the level unchanged, and the next point
        // crosses it.
        t.TangEXP(level * 1000 - 1);
        Assert.Equal(level, TT.Level);
        t.TangEXP(1);
        Assert.Equal((level + 1, 0, nguong), (TT.Level, TT.Expcurent, TT.Expoflevel));
    }

    [Fact]
    public void Regeneration_Health20Every0_2s_ThenMana25_DisplayCapped()
    {
        Choi(Profile(mau: 590, mana: 380));
        // Nothing regenerates before 0.2 s. Health then gains 20 (590 to 610) while its text stays
        // capped at 600/600, and mana gains 25 on the next tick.
        Lenh("run 0.18");
        Assert.Equal((590, 380), (TT.Maucurent, TT.Manacurent));
        Lenh("run 0.06");
        Assert.Equal((610, 380, "600/600"), (TT.Maucurent, TT.Manacurent, t.TextImageMau.text));
        Lenh("run 0.24");
        Assert.Equal((405, "400/400"), (TT.Manacurent, t.TextImageMana.text));
        Lenh("run 0.3");
        // Once a value is above its maximum it stops rising.
        Assert.Equal((610, 405), (TT.Maucurent, TT.Manacurent));
    }

    [Fact]
    public void ManaAndHealth_NeverBelowZero()
    {
        Choi(Profile(mau: 30, mana: 20));
        // Both values clamp to 0: mana 20 - 35 and health 30 - 50.
        t.TruMana(35);
        t.TruMau(50);
        Assert.Equal((0, 0, "0/400", "0/600"), (TT.Manacurent, TT.Maucurent, t.TextImageMana.text, t.TextImageMau.text));
    }

    [Fact]
    public void RingAndCameras_FollowTargetAndHero()
    {
        Choi(Profile());
        Lenh("run 0.02");
        Assert.Equal(new Vector3(100, 100, 100), canh.vongTron.transform.position);
        Lenh("attack down", "run 0.02", "attack up", "run 1");
        Vector3 lon = canh.lucSi.tranOfTargetQV.position;
        // With a target, the ring sits under it at height 0.1.
        Assert.Equal(new Vector3(lon.x, 0.1f, lon.z), canh.vongTron.transform.position);
        Lenh("drag 250 150", "run 0.2", "release");
        // The cameras follow the hero, 12 up and 10 behind, and the minimap camera 60 above.
        Gan(new Vector3(5, 12, -10), canh.camera.position);
        Gan(new Vector3(5, 60, 0), canh.cameraMiniMap.position);
    }

    [Fact]
    public void MapChange_SwapsMapAndMonsters_ShowsAd_HidesList()
    {
        Choi(Profile());
        GameObject cu = canh.quangLyMap.maphientai;
        Lenh("run 0.02", "maps");
        // Console output is captured to catch the ad message. The finally block restores it even
        // when an assertion fails.
        TextWriter console = Console.Out;
        StringWriter ra = new StringWriter();
        Console.SetOut(ra);
        try
        {
            Lenh("map 0", "run 0.02");
            // Choosing the current map keeps the same map object and name and prints no ad.
            Assert.Equal(("Dong co", cu, ""), (canh.quangLyMap.textnameMap.text, canh.quangLyMap.maphientai, ra.ToString()));
            Lenh("map 2", "run 0.02");
            Assert.Equal("Interstitial ad shown", ra.ToString().Trim());
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal("Rung thong", canh.quangLyMap.textnameMap.text);
        // The old map object is destroyed after the switch.
        Assert.True(cu == null);
        Assert.Equal(new[] { "Soi", "Gau", "Ho" }, Labels());
        Assert.Equal(3, Bars().Length);
        Lenh("attack down", "run 0.02", "attack up");
        Assert.Equal(Lon("Soi"), canh.lucSi.tranOfTargetQV);
        // The drop list is still shown right after the switch and hides after about 0.3 s more.
        Assert.True(canh.quangLyMap.DropList.activeSelf);
        Lenh("run 0.3");
        Assert.False(canh.quangLyMap.DropList.activeSelf);
    }
}
