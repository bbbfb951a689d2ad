// Replacement for Lean Touch's LeanTouch and LeanFinger (written from the game's calls): mouse button 0 is the one finger.
using System;
using UnityEngine;

namespace Lean.Touch {
    public class LeanFinger {
        public Vector2 ScreenPosition;

        public bool IsOverGui => false;
    }

    public class LeanTouch : MonoBehaviour {
        public static event Action<LeanFinger> OnFingerDown, OnFingerSet, OnFingerUp;

        readonly LeanFinger _finger = new LeanFinger();

        void Update() {
            _finger.ScreenPosition = Input.mousePosition;
            if (Input.GetMouseButtonDown(0)) OnFingerDown?.Invoke(_finger);
            if (Input.GetMouseButton(0)) OnFingerSet?.Invoke(_finger);
            if (Input.GetMouseButtonUp(0)) OnFingerUp?.Invoke(_finger);
        }
    }
}
