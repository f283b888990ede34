using UnityEngine;

/// <summary>
/// The hero's projectile: flies forward, hurts the first monster it touches by the hero's strength
/// and is removed after a set distance.
/// </summary>
public class MatTrang_DK : MonoBehaviour
{
    public ThuocTinhPlayer_DK thuoctinh;
    Vector3 posBatDau;

    void Start()
    {
        posBatDau = transform.position;
    }

    void Update()
    {
        // 30 units per second along its facing; gone after 20 units.
        transform.position += transform.forward * 30f * Time.deltaTime;
        if (Vector3.Distance(posBatDau, transform.position) >= 20)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        Lon_DK lon = other.GetComponent<Lon_DK>();
        if (lon != null)
        {
            lon.TruMau(thuoctinh.TT.Sucmanh);
            Destroy(gameObject);
        }
    }
}
