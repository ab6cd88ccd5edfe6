/*
 * Shakes a transform for a set time, then eases it back. Run records the rest position and
 * restarts the coroutine. Each frame the coroutine adds a random offset, clamps the position to
 * within margin of the rest position, and writes it back. At the end a Go tween returns the
 * transform to the rest position over 0.2 s.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class EffectCamera : MonoBehaviour {

    public Transform itemEffec;
    private float _timeDuration;
    private float _currentDuration;
    private float _strong;
    private float _margin;
    private Vector3 _posInitial;

    public void Start () {
        
	}

    public void Run(float strong = 0.15f, float timeDuration = 1f, float margin = 5f) {
        _timeDuration = timeDuration;
        _strong = strong;
        _margin = margin;
        // The rest position is captured before the old coroutine stops. Calling Run during a shake
        // therefore makes the current shaken position the new rest position.
        _posInitial = itemEffec.localPosition;
        StopCoroutine("EffectCameraCorrutine");
        StartCoroutine("EffectCameraCorrutine");
    }

    private IEnumerator EffectCameraCorrutine() {
        _currentDuration = _timeDuration;
        while (_currentDuration > 0) {
            _currentDuration -= Time.deltaTime;
            Vector3 currentPosition = itemEffec.localPosition;

            // Each axis moves by up to ±0.6 × strong per frame. With the default strength of 0.15,
            // that is up to ±0.09.
            float preX = Random.Range(-0.6f, 0.6f) * _strong;
            float preY = Random.Range(-0.6f, 0.6f) * _strong;

            float finalX = currentPosition.x + preX;
            float finalY = currentPosition.y + preY;

            // The offsets add up from frame to frame, so they drift. These four checks keep the
            // position inside a box of ±margin around the rest position. For example, with rest x
            // = 0 and margin 2.5, a computed x of 2.6 becomes 2.5.
            if (finalX > _posInitial.x + _margin) {                
                finalX = _posInitial.x + _margin;
            }

            if (finalX < _posInitial.x - _margin) {                
                finalX = _posInitial.x - _margin;
            }

            if (finalY > _posInitial.y + _margin) {                
                finalY = _posInitial.y + _margin;
            }

            if (finalY < _posInitial.y -  _margin) {
                finalY = _posInitial.y  - _margin;
            }

            itemEffec.localPosition = new Vector3(finalX, finalY, currentPosition.z);

			yield return null;
        }

		float fTimeAnimation = 0.2f;
		// Go.defaultEaseType is shared static state. Machine and PlayerMovement also set it right
		// before creating their own tweens.
		Go.defaultEaseType = GoEaseType.Linear;
		Go.addTween(new GoTween (itemEffec, fTimeAnimation, new GoTweenConfig().localPosition (_posInitial)));

    }

}
