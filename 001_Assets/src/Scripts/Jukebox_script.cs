/*
 * Builds six persistent music players in Awake, one per GB music mode. Each is a new object with a
 * looping AudioSource and a JukeboxChild_script given its mode, clip count and clips. From then on
 * each child fades itself in and out against GB.CurrentGameModeMusic, with no further calls from
 * here. DontDestroyOnLoad keeps every child alive across scene loads.
 */
using UnityEngine;

public class Jukebox_script : MonoBehaviour 
{	
	public AudioClip ShellMusic;
	public AudioClip WalkingMusicDungeon1;
	public AudioClip WalkingMusicDungeon2;
	public AudioClip WalkingMusicMachine1;
	public AudioClip WalkingMusicMachine2;
	public AudioClip CollectingMusic;
	public AudioClip BossBattleMusic1;
	public AudioClip BossBattleMusic2;
	public AudioClip BossBattleMusic3;
	public AudioClip BossBattleMusic4;
	public AudioClip FinalBossPrepDungeonMusic;
	public AudioClip FinalBossPrepMachineMusic;
	public AudioClip FinalBossBattleDungeonMusic;
	public AudioClip FinalBossBattleMachineMusic;
	public float masterMusicVolume = 1f;

	public void Awake () 
	{
		GameObject go;
		JukeboxChild_script gauChildJBC;
		
		go = new GameObject();
		// The AudioSource must exist before the child script, because the child's Update returns
		// at once without one.
		go.AddComponent(typeof(AudioSource));
		go.audio.loop = true;
		// This starting volume is replaced by 0 just before the child first plays.
		go.audio.volume = masterMusicVolume;
		// Adding the component runs the child's Awake at once, which resets the shared
		// turnOffMusic each time.
		gauChildJBC = (JukeboxChild_script)go.AddComponent(typeof(JukeboxChild_script));
		gauChildJBC.enabled = true;
		gauChildJBC.MyGameModeMusic = GB.GameModeMusicEnum.SHELL;
		gauChildJBC.MyTotalClips = 1;
		gauChildJBC.Music1 = ShellMusic;
		DontDestroyOnLoad(go);

		go = new GameObject();
		go.AddComponent(typeof(AudioSource));
		go.audio.loop = true;
		go.audio.volume = masterMusicVolume;
		gauChildJBC = (JukeboxChild_script)go.AddComponent(typeof(JukeboxChild_script));
		gauChildJBC.enabled = true;
		// ForceSwitch overwrites this 0.35 with 0.3 or 0.5 whenever it picks a walking clip.
		gauChildJBC.MyVolume = 0.35f;
		gauChildJBC.MyGameModeMusic = GB.GameModeMusicEnum.WALKING;
		// Four clips are assigned, but ForceSwitch narrows the choice to the pair for the current
		// world.
		gauChildJBC.MyTotalClips = 4;
		gauChildJBC.Music1 = WalkingMusicDungeon1;
		gauChildJBC.Music2 = WalkingMusicDungeon2;
		gauChildJBC.Music3 = WalkingMusicMachine1;
		gauChildJBC.Music4 = WalkingMusicMachine2;
		DontDestroyOnLoad(go);

		go = new GameObject();
		go.AddComponent(typeof(AudioSource));
		go.audio.loop = true;
		go.audio.volume = masterMusicVolume;
		gauChildJBC = (JukeboxChild_script)go.AddComponent(typeof(JukeboxChild_script));
		gauChildJBC.enabled = true;
		gauChildJBC.MyGameModeMusic = GB.GameModeMusicEnum.COLLECTING;
		gauChildJBC.MyTotalClips = 1;
		gauChildJBC.Music1 = CollectingMusic;
		DontDestroyOnLoad(go);

		go = new GameObject();
		go.AddComponent(typeof(AudioSource));
		go.audio.loop = true;
		go.audio.volume = masterMusicVolume;
		gauChildJBC = (JukeboxChild_script)go.AddComponent(typeof(JukeboxChild_script));
		gauChildJBC.enabled = true;
		gauChildJBC.MyGameModeMusic = GB.GameModeMusicEnum.BOSSBATTLE;
		// Boss battle picks one of its four clips at random each time playback starts.
		gauChildJBC.MyTotalClips = 4; 
		gauChildJBC.Music1 = BossBattleMusic1;
		gauChildJBC.Music2 = BossBattleMusic2;
		gauChildJBC.Music3 = BossBattleMusic3;
		gauChildJBC.Music4 = BossBattleMusic4;
		DontDestroyOnLoad(go);

		go = new GameObject();
		go.AddComponent(typeof(AudioSource));
		go.audio.loop = true;
		go.audio.volume = masterMusicVolume;
		gauChildJBC = (JukeboxChild_script)go.AddComponent(typeof(JukeboxChild_script));
		gauChildJBC.enabled = true;
		gauChildJBC.MyGameModeMusic = GB.GameModeMusicEnum.FINALBOSSPREP;
		// For both final-boss modes, ForceSwitch plays Music2 in world 1 and Music1 otherwise.
		gauChildJBC.MyTotalClips = 2; // two volumes - dungeon is a the low volume of range
		gauChildJBC.Music1 = FinalBossPrepDungeonMusic;
		gauChildJBC.Music2 = FinalBossPrepMachineMusic;
		DontDestroyOnLoad(go);

		go = new GameObject();
		go.AddComponent(typeof(AudioSource));
		go.audio.loop = true;
		go.audio.volume = masterMusicVolume;
		gauChildJBC = (JukeboxChild_script)go.AddComponent(typeof(JukeboxChild_script));
		gauChildJBC.enabled = true;
		gauChildJBC.MyGameModeMusic = GB.GameModeMusicEnum.FINALBOSSBATTLE;
		gauChildJBC.MyTotalClips = 2; 
		gauChildJBC.Music1 = FinalBossBattleDungeonMusic;
		gauChildJBC.Music2 = FinalBossBattleMachineMusic;
		DontDestroyOnLoad(go);
	}
}
