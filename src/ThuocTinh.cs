/*
 * Serializable profile data saved to JSON by TaoThongTin_DK.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ThuocTinh 
{
    public string Name;
    public int PointDu;
    public int Sucmanh;
    public int Nhanhnhen;
    public int  Theluc;
    public int Nangluong;
    public int Level;
    public int Expcurent;
    public int Expoflevel;
    public float Tocdodanh;
    public int Maucurent;
    public int Manacurent;



}

[Serializable]
public class ListThuocTinh
{
    /// <summary>
    /// JsonUtility cannot serialize a bare list, so the list is wrapped in this class. The
    /// initializer means a new wrapper starts empty rather than null.
    /// </summary>
    public List<ThuocTinh> listthuoctinh = new List<ThuocTinh>();
}
