using UnityEngine;

public class Exc_Ctl_CellControl: MonoBehaviour
{
    public GameObject scratchStartLocation;
    public GameObject sceneRoot;
    public GameObject cellRoot;
    public GameObject checkpointTrigger;
    public GameObject avaRoot;
    public GameObject torchMasterLoLOD;
    public GameObject torchMasterHiLOD;
    public GameObject endAnchor;

    public void Awake()
    {
        // If the cell scene is opened without the boot object, the boot level is loaded in its
        // place.
        if (GameObject.Find("BootGameObject") == null)
        {
            // Load the boot game object.

            // But first, if we want to edit a level, we don't want to go
            // through this.
            if (G.startWorld == G.GameWorldsEnum.EDITOR_VIEW)
                G.startWorld = G.GameWorldsEnum.CELL;

            UnityEngine.Application.LoadLevel("V2_Boot");
        }
    }

    
}
