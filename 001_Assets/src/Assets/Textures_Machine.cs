/*
 * This publishes the Inspector-set energy wall textures through the static TM.T on Awake, so other
 * scripts can use them.
 */
using UnityEngine;

public class TM {
    public static Textures_Machine_script T;
}

public class Textures_Machine_script : MonoBehaviour {
    public Texture2D energyWall0Asset;
    public Texture2D energyWall1Asset;
    public Texture2D energyWall2Asset;

    public void Awake() {
        TM.T = this;
    }
}
