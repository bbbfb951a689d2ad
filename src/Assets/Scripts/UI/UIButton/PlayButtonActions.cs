using UnityEngine;

public class PlayButtonActions : BaseButtonActions {
	// Use this for initialization
	protected override void Start () {
		base.Start ();
		_button.onClick.AddListener (GameStateChanger.toPlay);
	}
}
