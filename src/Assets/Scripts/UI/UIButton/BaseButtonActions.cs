/*
 * Makes a button one-shot: a click turns off its interactivity and enabling the object turns it
 * back on. Subclasses get this guard only if they call base.Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class BaseButtonActions : MonoBehaviour {
	protected Button _button;
	protected virtual void Awake () {
		_button = GetComponent<Button> ();
    }

	// Use this for initialization
	protected virtual void Start () {
		_button.onClick.AddListener (disableInteraction);
	}
	private void disableInteraction()
	{
		_button.interactable = false;
	}

	void OnEnable()
	{
		_button.interactable = true;
	}


}
