using UnityEngine;

public partial class TASound {
    // A pool of audio sources, each on its own object under one parent that lives through level loads;
    // PlayOnce/PlayLoop take the first free one, DoFrame starts, moves and stops them.
    protected static void _Init(){
        SC = G.Snd;
        audioSourceBabysitter = new GameObject("TASoundBabysitter");
        // Its child audio objects survive level loads with it.
        Object.DontDestroyOnLoad(audioSourceBabysitter);
        // At most 32 sounds can play at once.
        clipList = new TAAudioClip[32];
        for(int i = 0; i < clipList.Length; i++){
            clipList[i] = new TAAudioClip();
            clipList[i].gameObject = new GameObject("TASound" + i, typeof(AudioSource));
            clipList[i].gameObject.transform.parent = audioSourceBabysitter.transform;
            clipList[i].available = true;
        }
        // -1 means no entry is in use.
        maxEntry = -1;
        cameraAudioOffset = Vector3.zero;
    }
}
