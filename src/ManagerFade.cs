/*
 * Darkens a sprite as the battery drains. Every frame for defaultTime seconds, then after each 0.5
 * s pause, the color is lerped from colorFadeOn to colorFadeOff by t = (255 - batteryLife) / 255.
 * For example, batteryLife 255 gives t = 0 (fully transparent) and 0 gives t = 1 (opaque black).
 * Color32.Lerp clamps t, so values above 255 stay transparent.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
 
public class ManagerFade : MonoBehaviour {

    
	public SpriteRenderer spriteRenderer;

    private float _timeDuration;
    private float _currentDuration;

    public Color32 colorFadeOn = new Color32(0, 0, 0, 0);
    public Color32 colorFadeOff = new Color32(0, 0, 0, 255);
    public float defaultTime = 0.5f;

    private void Start () {
        UpdateFade();
	}

    public void UpdateFade() {
        _timeDuration = defaultTime;
        StopCoroutine("EffectFadeUpdate");
        StartCoroutine("EffectFadeUpdate");
    }

    private IEnumerator EffectFadeUpdate() {
		while(true){ 
	    _currentDuration = _timeDuration;
	    while(_currentDuration > 0) {
			_currentDuration -= Time.deltaTime;
			spriteRenderer.color = Color32.Lerp(colorFadeOn,colorFadeOff,(255-DataGame.batteryLife)/255f);
	        yield return null;
	    }
			yield return new WaitForSeconds(0.5f);
       
		}
	}
}
