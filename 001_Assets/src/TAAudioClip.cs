/*
 * Plain record of one sound slot: its object, clip, scheduled start time and state flags.
 */
using UnityEngine;

public class TAAudioClip {
    public GameObject gameObject;
    public AudioClip clip;
    public float timeToPlay;
    public bool playClipAtPoint;
    public bool isPlaying;
    public bool atCamera;
    public bool stopping;
    public bool continueLooping;
    public bool available;
}
