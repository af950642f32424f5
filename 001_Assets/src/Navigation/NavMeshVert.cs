/*
 * Holds edge GameObjects and an id that Start resets to -1.
 */
using UnityEngine;

public class NavMeshVert : MonoBehaviour
{
    public GameObject[] edges;
    public int id;

    void Start()
    {
        id = -1;
    }
}
