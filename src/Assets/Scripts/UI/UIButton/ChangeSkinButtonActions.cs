/*
 * Steps the sibling SkinSelector to the next or previous skin depending on isRight. Start skips
 * base.Start, so these buttons stay clickable after each click.
 */
using UnityEngine;

public class ChangeSkinButtonActions : BaseButtonActions {
    SkinSelector _skinSelector;
    public bool isRight;
    protected override void Awake () {
        base.Awake ();
        _skinSelector = transform.parent.GetComponentInChildren<SkinSelector> ();
    }

    // Use this for initialization
    protected override void Start () {
        if (isRight) {
            _button.onClick.AddListener (_skinSelector.getNextSkin);
        } else {
            _button.onClick.AddListener (_skinSelector.getPrevSkin);
        }
    }
}
