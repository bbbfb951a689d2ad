/*
 * A click disables the button, then switches to the load state.
 */
using UnityEngine;

public class ExitSettingsButtonActions : BaseButtonActions {
	// Use this for initialization
	protected override void Start () {
		base.Start ();
		_button.onClick.AddListener (GameStateChanger.toLoad);
	}
}
