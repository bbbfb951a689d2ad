/*
 * Holds MOVE_SPEED, the furthest one MoveToDest.setDest call may place a destination.
 */
using UnityEngine;

namespace AppConst {
    public static class GLOBAL
    {
        public static float MOVE_SPEED = 8f;
    }
}
