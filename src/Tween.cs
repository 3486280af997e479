/*
 * Static coroutine helpers that animate a Transform's position, scale or rotation, or a
 * tk2dSprite's colour, one frame at a time. Callers must start them with StartCoroutine on some
 * MonoBehaviour. The timed move, scale, colour fade and shake use unscaled time, so they keep
 * running while Time.timeScale is zero. The overshoot, bounce and rotation helpers use scaled or
 * fixed time. Most helpers return at once when given a null Transform.
 */
using UnityEngine;
using System.Collections;

public class Tween : MonoBehaviour {

	#region POSITION CHANGE METHODS
	public static IEnumerator MoveToLocalPosition(Transform tr, Vector3 newPosition, float time) {
        if (tr == null)
        {
            yield break;
        }
        float elapsedTime = 0;
		while (elapsedTime < time) {
			// Because each frame lerps from the current position rather than a fixed start, the
			// motion eases out. At elapsedTime/time = 0.5, the remaining gap is halved in that
			// frame. The final assignment then snaps exactly to the target.
			tr.localPosition = Vector3.Lerp(tr.localPosition, newPosition, (elapsedTime / time));
			elapsedTime += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
        tr.localPosition = newPosition;
    }

    public static IEnumerator MoveToLocalPositionWithOvershoot(Transform tr, Vector3 newPosition, float speed, float sizeOfOvershoot) {
        if (tr == null)
        {
            yield break;
        }
        Vector3 direction = newPosition - tr.localPosition;
        direction.Normalize();
        // Movement per frame is speed × fixedDeltaTime. With speed 10 and the default 0.02, that
        // is 0.2 units per frame. The approach ends once the transform is within 0.1 units of the
        // target.
        float step = speed * Time.fixedDeltaTime;
        float time = 0f;
        while (Vector3.Distance(tr.localPosition, newPosition) > 0.1f)
        {
            tr.localPosition = Vector3.MoveTowards(tr.localPosition, newPosition, step);
            yield return new WaitForEndOfFrame();
        }
        tr.localPosition = newPosition;
        // The overshoot lasts step/4 seconds of scaled time. Over that span sin goes 0→1→0, so the
        // object passes the target along the travel direction by up to sizeOfOvershoot and comes
        // back. If start equals target, the normalized direction is zero and no overshoot shows.
        while (time < step / 4)
        {
            tr.localPosition = newPosition + direction * Mathf.Sin(Mathf.PI * (time / (step / 4))) * sizeOfOvershoot;
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        tr.localPosition = newPosition;
    }
    #endregion

    #region SCALE CHANGE METHODS
    public static IEnumerator ScaleToLocalScale(Transform tr, Vector3 newScale, float time) {
        if (tr == null)
        {
            yield break;
        }
        float elapsedTime = 0;
		while (elapsedTime < time) {
			// Uses the same easing and final snap as MoveToLocalPosition.
			tr.localScale = Vector3.Lerp(tr.localScale, newScale, (elapsedTime / time));
			elapsedTime += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
		tr.localScale = newScale;
    }

    public static IEnumerator ScaleToLocalScaleWithOvershoot(Transform tr, Vector3 newScale, float speed, float sizeOfOverShoot) {
        if (tr == null)
        {
            yield break;
        }
        float step = speed * Time.fixedDeltaTime;
        float time = 0f;
        Vector3 direction = newScale - tr.localScale;
        direction.Normalize();
        while (Vector3.Distance(tr.localScale, newScale) > 0.1)
        {
            tr.localScale = Vector3.MoveTowards(tr.localScale, newScale, step);
            yield return new WaitForEndOfFrame();
        }
        // Uses the same overshoot timing as the position version, applied to scale.
        while (time < step / 4)
        {
            tr.localScale = newScale + direction * Mathf.Sin(Mathf.PI * (time / (step / 4))) * sizeOfOverShoot;
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        tr.localScale = newScale;
    }
    #endregion

    #region MISCELANEOUS
    public static IEnumerator BouncePositionUpwards(Transform tr, float distance, float speed)
    {
        if (tr == null)
        {
            yield break;
        }
        Vector3 defaultPosition = tr.localPosition;
        float time = 0;
        while (tr.gameObject.activeInHierarchy)
        {
            // The offset follows sin(π·time·speed), which completes one up-and-down cycle every
            // 2/speed seconds. The loop ends when the object is deactivated, and the last offset
            // stays in place.
            tr.localPosition = defaultPosition + Vector3.up * distance * Mathf.Sin(Mathf.PI * (time * speed));
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    public static IEnumerator BounceLocalScale(Transform tr, float maxChange, float speed)
    {
        if (tr == null)
        {
            yield break;
        }
        Vector3 defaultScale = tr.localScale;
        float time = 0;
        while (tr.gameObject.activeInHierarchy)
        {
            tr.localScale = defaultScale + Vector3.one * maxChange * Mathf.Sin(Mathf.PI * (time * speed));
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    public static IEnumerator ConstatRotation2D(Transform tr, float speedAndDirection)
    {
        if(tr == null)
        {
            yield break;
        }
        while (tr.gameObject.activeInHierarchy)
        {
            // speedAndDirection is degrees per second about the z axis, and its sign sets the
            // turning direction.
            tr.Rotate(Vector3.forward * Time.deltaTime * speedAndDirection);
            yield return new WaitForEndOfFrame();
        }
    }

    public static float AbsRange(float min, float max)
    {
        // Returns a magnitude between min and max with a random sign, each sign equally likely.
        // For example, (1, 2) can return 1.5 or -1.5.
        float ret = Random.Range(min, max);
        if (Random.value < 0.5f)
            return ret;
        return -ret;
    }


    #endregion

    //EXTRAS
    public static IEnumerator ColorLerp(tk2dSprite componentWithColor, Color oldColor, Color newColor, float time)
    {
        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            // Interpolating from the fixed oldColor makes this fade linear in time, unlike the
            // position and scale tweens.
            componentWithColor.color = Color.Lerp(oldColor, newColor, (elapsedTime / time));
            elapsedTime += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        componentWithColor.color = newColor;
        yield return null;
    }

    
    public static IEnumerator SimpleShake(Transform tr, float shakeAmount, float time)
    {
        float elapsedTime = 0;
        // The starting position is captured once and restored after the last frame, so the shake
        // leaves the transform where it began.
        Vector3 oldPosition = tr.localPosition;

        while (elapsedTime < time)
        {
            // Offsets are around oldPosition, in x and y only.
            tr.localPosition = oldPosition + (Vector3)(Random.insideUnitCircle * shakeAmount);
            elapsedTime += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        tr.localPosition = oldPosition;
    }

}
