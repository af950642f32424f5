/*
 * Plays sounds through a fixed pool of slots, each pairing an object that carries an AudioSource
 * with scheduling flags. Each Play call returns the slot index as the sound ID, or -1 when the
 * clip is null or every slot is busy. The Play methods only reserve and configure a slot. DoFrame,
 * called once per frame, starts each sound when its time has passed, fades out and frees slots
 * marked stopping, and keeps camera-anchored sounds on the camera. Looping sounds stop unless
 * ContinueLooping renews them between DoFrame calls, and PlayNumber maps a number from 1 to 144 to
 * up to three clips scheduled back to back.
 */
using UnityEngine;

public partial class TASound {
    /// <summary>
    /// Slot pool in which a slot is free while available is true, and its index is the ID every
    /// ID-taking method uses. IDs are reused, so once a sound is released its old ID can address a
    /// later sound.
    /// </summary>
    protected static TAAudioClip[] clipList;
    protected static SoundAssets_Common_script SC;
    protected static GameObject audioSourceBabysitter;
    /// <summary>
    /// Highest index of any slot in use, or -1 when all are free. _DoFrame scans only up to this
    /// index, so it must grow whenever a slot above it is taken.
    /// </summary>
    protected static int maxEntry;
    /// <summary>
    /// Added to the main camera's position to place sounds that follow the camera.
    /// </summary>
    protected static Vector3 cameraAudioOffset;

    /// <summary>
    /// Overloads without a point play at the camera: Vector3.up is only a first position, replaced
    /// by the camera position because atCamera is true. Overloads without a time start at the first
    /// DoFrame whose Time.time is past the current time.
    /// </summary>
    public static int PlayOnce(AudioClip clip){
        return PlayAtTimeAtPlace(clip, false, Time.time, Vector3.up, true, 1.0f);
    }
    public static int PlayOnce(AudioClip clip, float timeToPlay){
        return PlayAtTimeAtPlace(clip, false, timeToPlay, Vector3.up, true, 1.0f);
    }
    public static int PlayOnce(AudioClip clip, float timeToPlay, float volume){
        return PlayAtTimeAtPlace(clip, false, timeToPlay, Vector3.up, true, volume);
    }
    /// <summary>
    /// Overloads with a point place the sound at that world position, and it stays there unless
    /// UpdatePosition moves it.
    /// </summary>
    public static int PlayOnce(AudioClip clip, float timeToPlay, Vector3 point){
        return PlayAtTimeAtPlace(clip, false, timeToPlay, point, false, 1.0f);
    }
    public static int PlayOnce(AudioClip clip, float timeToPlay, Vector3 point, float volume){
        return PlayAtTimeAtPlace(clip, false, timeToPlay, point, false, volume);
    }

    /// <summary>
    /// Loop overloads mirror PlayOnce, but the sound keeps playing only while ContinueLooping is
    /// called for its ID between DoFrame calls.
    /// </summary>
    public static int PlayLoop(AudioClip clip){
        return PlayAtTimeAtPlace(clip, true, Time.time, Vector3.up, true, 1.0f);
    }
    public static int PlayLoop(AudioClip clip, float timeToPlay){
        return PlayAtTimeAtPlace(clip, true, timeToPlay, Vector3.up, true, 1.0f);
    }
    public static int PlayLoop(AudioClip clip, float timeToPlay, float volume){
        return PlayAtTimeAtPlace(clip, true, timeToPlay, Vector3.up, true, volume);
    }
    public static int PlayLoop(AudioClip clip, float timeToPlay, Vector3 point){
        return PlayAtTimeAtPlace(clip, true, timeToPlay, point, false, 1.0f);
    }
    public static int PlayLoop(AudioClip clip, float timeToPlay, Vector3 point, float volume){
        return PlayAtTimeAtPlace(clip, true, timeToPlay, point, false, volume);
    }

    public static void PlayNumber(int num){
        _PlayNumber(num);
    }
    public static void UpdatePosition(int soundID, Vector3 worldSpacePos){
        _UpdatePosition(soundID, worldSpacePos);
    }
    /// <summary>
    /// Must be repeated at least once between consecutive DoFrame calls for as long as the loop
    /// should run, because one missed interval starts its fade-out.
    /// </summary>
    public static void ContinueLooping(int soundID){
        _ContinueLooping(soundID);
    }
    public static float GetVolume(int soundID){
        return _GetVolume(soundID);
    }
    public static void SetVolume(int soundID, float volume){
        _SetVolume(soundID, volume);
    }
    public static int Stop(int soundID){
        return _Stop(soundID);
    }
    public static void Init(){
        _Init();
    }
    /// <summary>
    /// Call once per frame, since fades are counted in DoFrame calls and start and end times are
    /// checked against Time.time here.
    /// </summary>
    public static void DoFrame(){
        _DoFrame();
    }

    /// <summary>
    /// Takes the lowest-index free slot, so low slots are reused first. If no slot is free, the
    /// request is dropped and -1 returned, and no playing sound is cut off.
    /// </summary>
    protected static int PlayAtTimeAtPlace(AudioClip clip, bool loop, float timeToPlay, Vector3 point, bool atCamera, float volume){
        if(clip == null){
            return -1;
        }
        int idxToPlay = -1;
        for(int i = 0; i < clipList.Length; i++){
            if(clipList[i].available){
                idxToPlay = i;
                break;
            }
        }
        if(idxToPlay == -1){
            return -1;
        }
        // Only configures the AudioSource here; nothing plays yet, and _DoFrame calls Play once
        // Time.time passes timeToPlay.
        clipList[idxToPlay].gameObject.transform.position = point;
        clipList[idxToPlay].gameObject.GetComponent<AudioSource>().clip = clip;
        clipList[idxToPlay].gameObject.GetComponent<AudioSource>().loop = loop;
        clipList[idxToPlay].gameObject.GetComponent<AudioSource>().volume = volume;
        // Resetting the flags clears anything left from the slot's previous sound, such as a stale
        // stopping or continueLooping.
        clipList[idxToPlay].timeToPlay = timeToPlay;
        clipList[idxToPlay].isPlaying = false;
        clipList[idxToPlay].stopping = false;
        clipList[idxToPlay].continueLooping = false;
        clipList[idxToPlay].atCamera = atCamera;
        clipList[idxToPlay].available = false;
        if(atCamera){
            // Camera sounds start at the camera plus offset, overriding the point set above.
            clipList[idxToPlay].gameObject.transform.position = Camera.main.transform.position + cameraAudioOffset;
        }
        // Keeps the _DoFrame scan range covering the new slot; for example, with maxEntry 2,
        // taking slot 5 raises it to 5.
        if(idxToPlay > maxEntry){
            maxEntry = idxToPlay;
        }
        return idxToPlay;
    }
    /// <summary>
    /// Schedules the clips back to back by delaying each start by the lengths of the clips before
    /// it. For 47, the first clip starts now and the second at now plus the first clip's length.
    /// </summary>
    protected static void _PlayNumber(int num){
        int num_clips_to_play;
        AudioClip clip0, clip1, clip2;

        GetNumberAudioClips(num, out num_clips_to_play, out clip0, out clip1, out clip2);
        // Each PlayOnce takes its own slot. If one finds none, the later clips still play at their
        // scheduled times, leaving a silent gap.
        if(num_clips_to_play > 0){
            PlayOnce(clip0, Time.time);
        }
        if(num_clips_to_play > 1){
            PlayOnce(clip1, (Time.time + clip0.length));
        }
        if(num_clips_to_play > 2){
            PlayOnce(clip2, (Time.time + clip0.length + clip1.length));
        }
        return;
    }
    /// <summary>
    /// Only the range is checked, so even a free slot is moved. For a camera-anchored sound,
    /// _DoFrame overwrites the position each frame while it plays.
    /// </summary>
    protected static void _UpdatePosition(int soundID, Vector3 worldSpacePos){
        if(soundID < 0 || soundID >= clipList.Length){
            return;
        }
        clipList[soundID].gameObject.transform.position = worldSpacePos;
        return;
    }
    protected static void _ContinueLooping(int soundID){
        if(soundID < 0 || soundID >= clipList.Length){
            return;
        }
        clipList[soundID].continueLooping = true;
        return;
    }
    /// <summary>
    /// Out-of-range IDs read as volume 0.
    /// </summary>
    protected static float _GetVolume(int soundID){
        if(soundID < 0 || soundID >= clipList.Length){
            return 0f;
        }
        return clipList[soundID].gameObject.GetComponent<AudioSource>().volume;
    }
    /// <summary>
    /// Setting the volume of a stopping sound changes the level its fade continues from, since
    /// _DoFrame scales the current volume.
    /// </summary>
    protected static void _SetVolume(int soundID, float volume){
        if(soundID < 0 || soundID >= clipList.Length){
            return;
        }
        clipList[soundID].gameObject.GetComponent<AudioSource>().volume = volume;
        return;
    }
    /// <summary>
    /// Only marks the slot; _DoFrame fades it out and frees it over the following frames. Returns
    /// -1 in every case, the same value the Play methods use for no sound. A sound not yet started
    /// is freed without ever playing, and a free slot is unaffected because _DoFrame skips it and
    /// the next play clears the flag.
    /// </summary>
    protected static int _Stop(int soundID){
        if(soundID < 0 || soundID >= clipList.Length){
            return -1;
        }
        clipList[soundID].stopping = true;
        return -1;
    }
    /// <summary>
    /// Walks slots 0 through maxEntry and sends each in-use slot down one of two paths. A stopping
    /// slot fades; any other slot gets the start check, the end check, camera tracking and loop
    /// renewal.
    /// </summary>
    protected static void _DoFrame(){
        for(int i = 0; i <= maxEntry; i++){
            if(clipList[i].available){
                continue;
            }
            if(clipList[i].stopping){
                float volume = clipList[i].gameObject.GetComponent<AudioSource>().volume;
                // Each frame cuts the volume to a third. From 1.0 it goes 0.333, 0.111, 0.037,
                // 0.012, 0.0041, 0.0014 and then 0.00045, which is below 0.001, so the slot is
                // released on the seventh call. The fade's length in seconds therefore depends on
                // the frame rate.
                volume *= 0.333f;
                if(volume > 0.001f){
                    clipList[i].gameObject.GetComponent<AudioSource>().volume = volume;
                }
                else{
                    // Release: silence and stop the source, clear loop and state, return the slot
                    // to the pool, and shrink the scan range if this was the top slot.
                    clipList[i].gameObject.GetComponent<AudioSource>().volume = 0f;
                    clipList[i].gameObject.GetComponent<AudioSource>().Stop();
                    clipList[i].gameObject.GetComponent<AudioSource>().loop = false;
                    clipList[i].stopping = false;
                    clipList[i].isPlaying = false;
                    clipList[i].available = true;
                    RecomputeMaxEntry();
                }
            }
            else{
                // The comparison is strictly greater, so a sound scheduled for the current time
                // starts on a later frame.
                if(!clipList[i].isPlaying && Time.time > clipList[i].timeToPlay){
                    clipList[i].isPlaying = true;
                    clipList[i].stopping = false;
                    clipList[i].gameObject.GetComponent<AudioSource>().Play();
                }
                // One-shots are marked stopping once the clip length has passed since timeToPlay,
                // measured from the scheduled time rather than from when Play ran. The fade then
                // takes a few more frames.
                if(clipList[i].isPlaying && !clipList[i].gameObject.GetComponent<AudioSource>().loop && (Time.time - clipList[i].timeToPlay) > clipList[i].gameObject.GetComponent<AudioSource>().clip.length){
                    clipList[i].stopping = true;
                }
                if(clipList[i].isPlaying && clipList[i].atCamera){
                    clipList[i].gameObject.transform.localPosition = Camera.main.transform.position + cameraAudioOffset;
                }
                // A playing loop with no ContinueLooping since the last DoFrame starts fading, and
                // this already applies on the frame the loop starts.
                if(clipList[i].isPlaying && clipList[i].gameObject.GetComponent<AudioSource>().loop && !clipList[i].continueLooping){
                    clipList[i].stopping = true;
                }
                // Clears the renewal, so the next DoFrame needs a fresh ContinueLooping call.
                clipList[i].continueLooping = false;
            }
        }
        return;
    }
    /// <summary>
    /// Sets maxEntry to the highest index that is not available, or -1 if every slot is free; for
    /// example, with slots 1 and 4 in use, freeing 4 leaves it at 1.
    /// </summary>
    protected static void RecomputeMaxEntry(){
        maxEntry = -1;
        for(int i = 0; i < clipList.Length; i++){
            if(!clipList[i].available){
                maxEntry = i;
            }
        }
        return;
    }
    /// <summary>
    /// Maps num to up to three clips taken from fields of SC, set in play order, together with
    /// their count. The outputs start null with a count of 0, so a num outside 1 to 144 plays
    /// nothing. Every value inside that range has a case.
    /// </summary>
    protected static void GetNumberAudioClips(int num, out int numClipsToPlay, out AudioClip c1, out AudioClip c2, out AudioClip c3){
        c1 = null;
        c2 = null;
        c3 = null;
        numClipsToPlay = 0;
        if(num <= 0 || num > 144){
            return;
        }
        int num_clips_to_play = 0;
        switch(num){
            // Single-clip cases cover 1 to 20 and the multiples of ten up to 100.
            case 1: num_clips_to_play = 1; c1 = SC.n001; break;
            case 2: num_clips_to_play = 1; c1 = SC.n002; break;
            case 3: num_clips_to_play = 1; c1 = SC.n003; break;
            case 4: num_clips_to_play = 1; c1 = SC.n004; break;
            case 5: num_clips_to_play = 1; c1 = SC.n005; break;
            case 6: num_clips_to_play = 1; c1 = SC.n006; break;
            case 7: num_clips_to_play = 1; c1 = SC.n007; break;
            case 8: num_clips_to_play = 1; c1 = SC.n008; break;
            case 9: num_clips_to_play = 1; c1 = SC.n009; break;
            case 10: num_clips_to_play = 1; c1 = SC.n010; break;
            case 11: num_clips_to_play = 1; c1 = SC.n011; break;
            case 12: num_clips_to_play = 1; c1 = SC.n012; break;
            case 13: num_clips_to_play = 1; c1 = SC.n013; break;
            case 14: num_clips_to_play = 1; c1 = SC.n014; break;
            case 15: num_clips_to_play = 1; c1 = SC.n015; break;
            case 16: num_clips_to_play = 1; c1 = SC.n016; break;
            case 17: num_clips_to_play = 1; c1 = SC.n017; break;
            case 18: num_clips_to_play = 1; c1 = SC.n018; break;
            case 19: num_clips_to_play = 1; c1 = SC.n019; break;
            case 20: num_clips_to_play = 1; c1 = SC.n020; break;
            case 30: num_clips_to_play = 1; c1 = SC.n030; break;
            case 40: num_clips_to_play = 1; c1 = SC.n040; break;
            case 50: num_clips_to_play = 1; c1 = SC.n050; break;
            case 60: num_clips_to_play = 1; c1 = SC.n060; break;
            case 70: num_clips_to_play = 1; c1 = SC.n070; break;
            case 80: num_clips_to_play = 1; c1 = SC.n080; break;
            case 90: num_clips_to_play = 1; c1 = SC.n090; break;
            case 100: num_clips_to_play = 1; c1 = SC.n100; break;
            // Two-clip cases for the rest of 21 to 109: c1 depends on the tens of num (x020 for 21
            // to 29, up to x100 for 101 to 109), and c2 on the units (n001 to n009).
            case 21: num_clips_to_play = 2; c1 = SC.x020; c2 = SC.n001; break;
            case 22: num_clips_to_play = 2; c1 = SC.x020; c2 = SC.n002; break;
            case 23: num_clips_to_play = 2; c1 = SC.x020; c2 = SC.n003; break;
            case 24: num_clips_to_play = 2; c1 = SC.x020; c2 = SC.n004; break;
            case 25: num_clips_to_play = 2; c1 = SC.x020; c2 = SC.n005; break;
            case 26: num_clips_to_play = 2; c1 = SC.x020; c2 = SC.n006; break;
            case 27: num_clips_to_play = 2; c1 = SC.x020; c2 = SC.n007; break;
            case 28: num_clips_to_play = 2; c1 = SC.x020; c2 = SC.n008; break;
            case 29: num_clips_to_play = 2; c1 = SC.x020; c2 = SC.n009; break;
            case 31: num_clips_to_play = 2; c1 = SC.x030; c2 = SC.n001; break;
            case 32: num_clips_to_play = 2; c1 = SC.x030; c2 = SC.n002; break;
            case 33: num_clips_to_play = 2; c1 = SC.x030; c2 = SC.n003; break;
            case 34: num_clips_to_play = 2; c1 = SC.x030; c2 = SC.n004; break;
            case 35: num_clips_to_play = 2; c1 = SC.x030; c2 = SC.n005; break;
            case 36: num_clips_to_play = 2; c1 = SC.x030; c2 = SC.n006; break;
            case 37: num_clips_to_play = 2; c1 = SC.x030; c2 = SC.n007; break;
            case 38: num_clips_to_play = 2; c1 = SC.x030; c2 = SC.n008; break;
            case 39: num_clips_to_play = 2; c1 = SC.x030; c2 = SC.n009; break;
            case 41: num_clips_to_play = 2; c1 = SC.x040; c2 = SC.n001; break;
            case 42: num_clips_to_play = 2; c1 = SC.x040; c2 = SC.n002; break;
            case 43: num_clips_to_play = 2; c1 = SC.x040; c2 = SC.n003; break;
            case 44: num_clips_to_play = 2; c1 = SC.x040; c2 = SC.n004; break;
            case 45: num_clips_to_play = 2; c1 = SC.x040; c2 = SC.n005; break;
            case 46: num_clips_to_play = 2; c1 = SC.x040; c2 = SC.n006; break;
            case 47: num_clips_to_play = 2; c1 = SC.x040; c2 = SC.n007; break;
            case 48: num_clips_to_play = 2; c1 = SC.x040; c2 = SC.n008; break;
            case 49: num_clips_to_play = 2; c1 = SC.x040; c2 = SC.n009; break;
            case 51: num_clips_to_play = 2; c1 = SC.x050; c2 = SC.n001; break;
            case 52: num_clips_to_play = 2; c1 = SC.x050; c2 = SC.n002; break;
            case 53: num_clips_to_play = 2; c1 = SC.x050; c2 = SC.n003; break;
            case 54: num_clips_to_play = 2; c1 = SC.x050; c2 = SC.n004; break;
            case 55: num_clips_to_play = 2; c1 = SC.x050; c2 = SC.n005; break;
            case 56: num_clips_to_play = 2; c1 = SC.x050; c2 = SC.n006; break;
            case 57: num_clips_to_play = 2; c1 = SC.x050; c2 = SC.n007; break;
            case 58: num_clips_to_play = 2; c1 = SC.x050; c2 = SC.n008; break;
            case 59: num_clips_to_play = 2; c1 = SC.x050; c2 = SC.n009; break;
            case 61: num_clips_to_play = 2; c1 = SC.x060; c2 = SC.n001; break;
            case 62: num_clips_to_play = 2; c1 = SC.x060; c2 = SC.n002; break;
            case 63: num_clips_to_play = 2; c1 = SC.x060; c2 = SC.n003; break;
            case 64: num_clips_to_play = 2; c1 = SC.x060; c2 = SC.n004; break;
            case 65: num_clips_to_play = 2; c1 = SC.x060; c2 = SC.n005; break;
            case 66: num_clips_to_play = 2; c1 = SC.x060; c2 = SC.n006; break;
            case 67: num_clips_to_play = 2; c1 = SC.x060; c2 = SC.n007; break;
            case 68: num_clips_to_play = 2; c1 = SC.x060; c2 = SC.n008; break;
            case 69: num_clips_to_play = 2; c1 = SC.x060; c2 = SC.n009; break;
            case 71: num_clips_to_play = 2; c1 = SC.x070; c2 = SC.n001; break;
            case 72: num_clips_to_play = 2; c1 = SC.x070; c2 = SC.n002; break;
            case 73: num_clips_to_play = 2; c1 = SC.x070; c2 = SC.n003; break;
            case 74: num_clips_to_play = 2; c1 = SC.x070; c2 = SC.n004; break;
            case 75: num_clips_to_play = 2; c1 = SC.x070; c2 = SC.n005; break;
            case 76: num_clips_to_play = 2; c1 = SC.x070; c2 = SC.n006; break;
            case 77: num_clips_to_play = 2; c1 = SC.x070; c2 = SC.n007; break;
            case 78: num_clips_to_play = 2; c1 = SC.x070; c2 = SC.n008; break;
            case 79: num_clips_to_play = 2; c1 = SC.x070; c2 = SC.n009; break;
            case 81: num_clips_to_play = 2; c1 = SC.x080; c2 = SC.n001; break;
            case 82: num_clips_to_play = 2; c1 = SC.x080; c2 = SC.n002; break;
            case 83: num_clips_to_play = 2; c1 = SC.x080; c2 = SC.n003; break;
            case 84: num_clips_to_play = 2; c1 = SC.x080; c2 = SC.n004; break;
            case 85: num_clips_to_play = 2; c1 = SC.x080; c2 = SC.n005; break;
            case 86: num_clips_to_play = 2; c1 = SC.x080; c2 = SC.n006; break;
            case 87: num_clips_to_play = 2; c1 = SC.x080; c2 = SC.n007; break;
            case 88: num_clips_to_play = 2; c1 = SC.x080; c2 = SC.n008; break;
            case 89: num_clips_to_play = 2; c1 = SC.x080; c2 = SC.n009; break;
            case 91: num_clips_to_play = 2; c1 = SC.x090; c2 = SC.n001; break;
            case 92: num_clips_to_play = 2; c1 = SC.x090; c2 = SC.n002; break;
            case 93: num_clips_to_play = 2; c1 = SC.x090; c2 = SC.n003; break;
            case 94: num_clips_to_play = 2; c1 = SC.x090; c2 = SC.n004; break;
            case 95: num_clips_to_play = 2; c1 = SC.x090; c2 = SC.n005; break;
            case 96: num_clips_to_play = 2; c1 = SC.x090; c2 = SC.n006; break;
            case 97: num_clips_to_play = 2; c1 = SC.x090; c2 = SC.n007; break;
            case 98: num_clips_to_play = 2; c1 = SC.x090; c2 = SC.n008; break;
            case 99: num_clips_to_play = 2; c1 = SC.x090; c2 = SC.n009; break;
            case 101: num_clips_to_play = 2; c1 = SC.x100; c2 = SC.n001; break;
            case 102: num_clips_to_play = 2; c1 = SC.x100; c2 = SC.n002; break;
            case 103: num_clips_to_play = 2; c1 = SC.x100; c2 = SC.n003; break;
            case 104: num_clips_to_play = 2; c1 = SC.x100; c2 = SC.n004; break;
            case 105: num_clips_to_play = 2; c1 = SC.x100; c2 = SC.n005; break;
            case 106: num_clips_to_play = 2; c1 = SC.x100; c2 = SC.n006; break;
            case 107: num_clips_to_play = 2; c1 = SC.x100; c2 = SC.n007; break;
            case 108: num_clips_to_play = 2; c1 = SC.x100; c2 = SC.n008; break;
            case 109: num_clips_to_play = 2; c1 = SC.x100; c2 = SC.n009; break;
            // 110 to 120, 130 and 140 pair y100 with the single clip for num minus 100; for
            // example, 113 gives y100 then n013.
            case 110: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n010; break;
            case 111: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n011; break;
            case 112: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n012; break;
            case 113: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n013; break;
            case 114: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n014; break;
            case 115: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n015; break;
            case 116: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n016; break;
            case 117: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n017; break;
            case 118: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n018; break;
            case 119: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n019; break;
            case 120: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n020; break;
            case 130: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n030; break;
            case 140: num_clips_to_play = 2; c1 = SC.y100; c2 = SC.n040; break;
            // Three-clip cases 121 to 144 play y100 followed by the clip pair used for num minus
            // 100; for example, 137 gives y100, x030, n007.
            case 121: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x020; c3 = SC.n001; break;
            case 122: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x020; c3 = SC.n002; break;
            case 123: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x020; c3 = SC.n003; break;
            case 124: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x020; c3 = SC.n004; break;
            case 125: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x020; c3 = SC.n005; break;
            case 126: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x020; c3 = SC.n006; break;
            case 127: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x020; c3 = SC.n007; break;
            case 128: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x020; c3 = SC.n008; break;
            case 129: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x020; c3 = SC.n009; break;
            case 131: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x030; c3 = SC.n001; break;
            case 132: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x030; c3 = SC.n002; break;
            case 133: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x030; c3 = SC.n003; break;
            case 134: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x030; c3 = SC.n004; break;
            case 135: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x030; c3 = SC.n005; break;
            case 136: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x030; c3 = SC.n006; break;
            case 137: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x030; c3 = SC.n007; break;
            case 138: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x030; c3 = SC.n008; break;
            case 139: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x030; c3 = SC.n009; break;
            case 141: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x040; c3 = SC.n001; break;
            case 142: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x040; c3 = SC.n002; break;
            case 143: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x040; c3 = SC.n003; break;
            case 144: num_clips_to_play = 3; c1 = SC.y100; c2 = SC.x040; c3 = SC.n004; break;
        }
        // The count tells _PlayNumber how many of c1 to c3 to schedule.
        numClipsToPlay = num_clips_to_play;
    }
}
