// Missing game class, written from its neighbours: the title screen's Play button.
using UnityEngine;

public class PlayButtonActions : BaseButtonActions {
	// Use this for initialization
	protected override void Start () {
		base.Start ();
		_button.onClick.AddListener (GameStateChanger.toPlay);
	}
}
