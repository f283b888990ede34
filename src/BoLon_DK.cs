using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The monster group of a map: lists the monsters below it; each leaves the list when it dies.
/// </summary>
public class BoLon_DK : MonoBehaviour
{
    public List<Transform> tranOfLon;

    private void Awake()
    {
        tranOfLon = new List<Transform>();
        foreach (Lon_DK lon in GetComponentsInChildren<Lon_DK>())
        {
            tranOfLon.Add(lon.transform);
        }
    }
}
