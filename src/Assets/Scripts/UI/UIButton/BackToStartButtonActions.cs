/*
 * A click disables the button through the base class, then switches to the load state and selects
 * the skin chosen in the sibling SkinSelector, in that order.
 */
using UnityEngine;

public class BackToStartButtonActions : BaseButtonActions {
    SkinSelector _skinSelector;
    protected override void Awake () {
        base.Awake ();
        _skinSelector = transform.parent.GetComponentInChildren<SkinSelector> ();
    }

    // Use this for initialization
    protected override void Start () {
        base.Start ();
        _button.onClick.AddListener (GameStateChanger.toLoad);
        _button.onClick.AddListener (_skinSelector.selectSelectedSkin);
    }
}
