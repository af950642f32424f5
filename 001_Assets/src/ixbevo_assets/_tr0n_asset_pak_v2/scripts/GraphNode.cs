using UnityEngine;

/// <summary>
/// Node data only: linked nodes, an id and two flags. It has no behaviour.
/// </summary>
public class GraphNode : MonoBehaviour
{
	public GameObject[] linkedNodes;
	public int id;
	public bool crateSpawnPoint;
	public bool energyMeter;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
