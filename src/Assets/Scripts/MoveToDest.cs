/*
 * Moves a character smoothly toward a destination while the game is in PLAY and works out which
 * way its sprite should face. A GameManager listener starts the movement coroutine on PLAY,
 * reading the speed modifier from the current skin. Any other state stops all of the component's
 * coroutines. setDest caps each new destination at MOVE_SPEED from the current position, and the
 * movement loop clamps it to the background bounds. Rotation toward _targetRotation is applied
 * only between startRotationCoroutine and stopRotationCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class MoveToDest : MonoBehaviour
{
    float _targetRotation;
    Coroutine _rotateCoroutine;
    private float rotationSpeed = 3f;
    Vector2 _dest;
    SpriteRenderer _sr;
    ISkinIndexRetrievable _skinIndexGetter;
    float _speedMod;
    void Awake()
    {
        _sr = GetComponent<SpriteRenderer>();
        _skinIndexGetter = GetComponent<ISkinIndexRetrievable>();
    }

    void Start()
    {
        GameManager.addGameStateListener(movementDuringPlay).AddTo(this.gameObject);
        _dest = transform.position;
    }

    private void movementDuringPlay(AppConst.GAMESTATE state)
    {
        if (state == AppConst.GAMESTATE.PLAY)
        {
            // The speed is read again at each PLAY, so a skin change between rounds takes effect.
            this._speedMod = SkinLoader.skinArray[this._skinIndexGetter.getSkinIndex()].moveSpeedMod;
            StartCoroutine(moveToPosition());
        }
        else
        {
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// Restarted on every PLAY. It first resets the destination to the current position, so a
    /// target set before the pause is dropped.
    /// </summary>
    IEnumerator moveToPosition()
    {
        // keep track of the destination
        this._dest = this.transform.position;
        for (;;)
        {
            // clamp it, done every frame due to the possibility screen resolution
            // could change during play
            this._dest.x = Mathf.Clamp(this._dest.x, -CameraBoundary.halfBgWidth, CameraBoundary.halfBgWidth);
            this._dest.y = Mathf.Clamp(this._dest.y, -CameraBoundary.halfBgHeight, CameraBoundary.halfBgHeight);
            
            Vector2 pos2D = this.transform.position;
            Vector2 direction = _dest - pos2D;
            // Eases out: with a speed modifier of 5 at 60 fps, it covers about 8% of the remaining
            // gap per frame.
            transform.position =  Vector3.Lerp(this.transform.position, this._dest, Time.deltaTime * _speedMod);
            arrowRotateTowardsDirection(direction);
            yield return null;
        }
    }

    public void setDest(Vector2 dest)
    {
        // Example: a point 20 units away with MOVE_SPEED 8 gives a destination 8 units along that
        // direction.
        Vector2 diff = Vector2.ClampMagnitude(dest - (Vector2) transform.position, AppConst.GLOBAL.MOVE_SPEED);
        _dest = (Vector2) transform.position + diff;
    }

    void arrowRotateTowardsDirection(Vector2 direction)
    {
        // Atan2(x, y) measures the angle from the +y axis. Direction (-1, 0) gives 360 - (-90) =
        // 450, the same as 90 degrees, so the sprite turns left. Direction (1, 0) gives -90, so it
        // turns right.
        _targetRotation = 0f;
        if (direction.x < 0f)
        {
            _sr.flipX = false;
            _targetRotation = 360 - Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
        }
        else
        {
            _sr.flipX = true;
            _targetRotation = Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg * -1f;
        }
    }

    IEnumerator rotateWhileMoving()
    {
        for (;;)
        {
            // Each frame closes a Time.deltaTime times 3 share of the gap to the target angle.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0f, 0f, _targetRotation), Time.deltaTime * rotationSpeed);
            yield return null;
        }
    }

    public void startRotationCoroutine()
    {
        // The null check prevents a second rotation coroutine from starting.
        if (_rotateCoroutine == null)
        {
            _rotateCoroutine = StartCoroutine(rotateWhileMoving());
        }
    }

    public void stopRotationCoroutine()
    {
        if (_rotateCoroutine != null)
        {
            StopCoroutine(_rotateCoroutine);
            _rotateCoroutine = null;
        }
    }

    public void resetRotation()
    {
        // Clears only the target angle; the sprite turns back only while the rotation coroutine
        // runs.
        _targetRotation = 0f;
    }
}
