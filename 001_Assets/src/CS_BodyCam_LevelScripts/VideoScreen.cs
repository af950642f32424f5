/*
 * Plays or stops the looping movie texture on its material when Play or Stop messages arrive,
 * through a StateController that starts in Off and advances in Update.
 */
using UnityEngine;

public class VideoScreen : MonoBehaviour, MessageExchanger {
	public StateController state;
	private MovieTexture movie;
	
	public StateController mailbox { get { return state; } }
	
	void Awake(){
		state = new StateController(this, "Off");
	}
	
	void Start () {
		movie = (MovieTexture)renderer.material.mainTexture;
		movie.loop = true;
	}
	
	void Update () {
		state.Update();
	}
	
	
	[StateAction]
	public void Off(StateController state){
		if(state.Receiving("Play")){
			state.state = "Playing";
		}
		
	}
	
	[StateAction]
	public void Playing(StateController state){
		if(state.entering){
			movie.Play();
		}
		if(state.Receiving("Stop")){
			state.state = "Stopping";
		}
		
	}
	
	[StateAction]
	public void Stopping(StateController state){
		if(state.entering){
			movie.Stop();
		}
		
		// Stopping lasts one step, going back to Off right after the movie stops.
		state.state = "Off";
	}
}
