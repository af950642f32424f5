/*
 * This holds sound clips assigned in the Inspector, and on Awake it publishes the instance as the
 * static SndM.M. Other scripts, such as the spider's walk loop, can then reach the clips without a
 * reference. SndM derives from this script only to carry that field, which stays null until some
 * instance's Awake has run; the last instance to wake replaces it.
 */
using UnityEngine;

public class SndM : SoundAssets_Machine_script {
    public static SoundAssets_Machine_script M;
}

public class SoundAssets_Machine_script : MonoBehaviour {
    public AudioClip ambientHum7B;
    public AudioClip botBirth;
    public AudioClip botRollStart;
    public AudioClip botRollMiddle;
    public AudioClip botRollEnd;
    public AudioClip botFire;
    public AudioClip coalCar;
    public AudioClip copterLight;
    public AudioClip doorOpen1;
    public AudioClip door3Stop;
    public AudioClip drawbridgeDown;
    public AudioClip drawbridgeUp;
    public AudioClip energyBall2;
    public AudioClip energyLoop;
    public AudioClip fire1;
    public AudioClip liftSimpleLoop;
    public AudioClip liftSimpleLoop2;
    public AudioClip liftLoopEnd;
    public AudioClip liftLoopStart;
    public AudioClip machineAmbient;
    public AudioClip rotator;

    public AudioClip hammer;
    public AudioClip crane;
    public AudioClip spiderWalk;
    public AudioClip waaah;
    public AudioClip runLeftMtl;
    public AudioClip runRightMtl;


    public void Awake() {
        SndM.M = this;
    }
}
