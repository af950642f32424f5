using UnityEngine;

/// <summary>
/// Each instance plays one music mode on its own AudioSource. Every frame it fades in while
/// GB.CurrentGameModeMusic matches its mode, choosing a clip first if nothing is playing, and
/// otherwise fades out and stops. turnOffMusic is static and shared by every instance; each Awake
/// resets it to false.
/// </summary>
public class JukeboxChild_script : MonoBehaviour {
	public GB.GameModeMusicEnum MyGameModeMusic;
	public float MyVolume = 0.3f;
	protected float MyXFadeSpeed = 0.5f;
	public static bool turnOffMusic;
	public int MyTotalClips;
	public AudioClip Music1;
	public AudioClip Music2;
	public AudioClip Music3;
	public AudioClip Music4;

	public void Awake() 
	{
		turnOffMusic = false;
	}

	public void Update()
	{
		if (!audio) return;
		if (GB.CurrentGameModeMusic == MyGameModeMusic) { // fade in
			if (!audio.isPlaying) {
				ForceSwitch(MyTotalClips);
				audio.volume = 0f;
				audio.Play();
			}
			else { 
				if (turnOffMusic) audio.volume = 0f;
				else if (audio.volume < MyVolume) {
         float dv = (MyXFadeSpeed * Time.deltaTime);
         // Fade-in is capped at 0.01 per frame; at 30 fps, 0.5/s gives 0.0167, clipped to 0.01, so
         // reaching 0.3 takes 30 frames.
         if (dv > 0.01f) dv = 0.01f;
         audio.volume += dv;
				}
			}
		}
		else { // fade out - no need to switch
			if (audio.isPlaying) {
				// When less than one step remains, volume is set to 0 and playback stops, so it
				// never goes negative.
				if (audio.volume > (MyXFadeSpeed * Time.deltaTime)) 			
           audio.volume -= (MyXFadeSpeed * Time.deltaTime);
				else {
					audio.volume = 0f;
					audio.Stop();
				}
			}
		}
	}

	public void ForceSwitch(GB.GameModeMusicEnum mode, int n) // used for out of game pause music
	{
		if (mode == MyGameModeMusic) ForceSwitch(n); // e.g. out of game pause music
	}
	
	public void ForceSwitch(int n)
	{
		// The integer Range excludes its maximum, giving 1..n; with n = 1, Music1 is always
		// chosen.
		switch (Random.Range(1, n + 1)) {
		case 2: audio.clip = Music2; break;
		case 3: audio.clip = Music3; break;
		case 4: audio.clip = Music4; break;
		default: audio.clip = Music1; break;
		}
		// Walking overrides the random pick: world 1 chooses Music3 or Music4 at volume 0.5, other
		// worlds choose Music1 or Music2 at 0.3.
		if (MyGameModeMusic == GB.GameModeMusicEnum.WALKING) {
AudioClip w1 = Music1;
AudioClip w2 = Music2;
MyVolume = 0.3f; // normal volume for cell and dungeon
if (FileIO_script.GetCurrentWorld() == 1) {
	 w1 = Music3;
	 w2 = Music4;
	 MyVolume = 0.5f;
}
			audio.clip = w1;
			if (Random.value >= 0.5f) audio.clip = w2;
		}
		// The final-boss modes ignore the random pick and choose by world alone.
		if (MyGameModeMusic == GB.GameModeMusicEnum.FINALBOSSPREP) {
			audio.clip = Music1;
			if (FileIO_script.GetCurrentWorld() == 1) audio.clip = Music2;
		}
		if (MyGameModeMusic == GB.GameModeMusicEnum.FINALBOSSBATTLE) {
			audio.clip = Music1;
			if (FileIO_script.GetCurrentWorld() == 1) audio.clip = Music2;
		}
	}
}
