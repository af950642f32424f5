/*
 * Component exposing a public jagged int array; Start and Update are empty.
 */
using UnityEngine;

public class PairGraph : MonoBehaviour
{
    public int[][] journeys;

    void Start()
    {
    }

    void Update()
    {
    }
}
