/*
 * Starts an endless coroutine that takes one point off DataGame.batteryLife per interval. The
 * interval is 1 s with the battery power-up and 0.7 s without, less 0.1 s each for the light and
 * speed power-ups.
 */
using UnityEngine;
using System.Collections;

public class CountDownTimer : MonoBehaviour {

	public static bool havePowerUpSpeed;
	public static bool havePowerUpLight = false;

	public void StartCount(){
		StartCoroutine ("WaitAndDo");
	}

	private IEnumerator WaitAndDo(){
		while (true) {
			float consumo = DataGame.havePowerUpLight ? 0.1f : 0;
			consumo += DataGame.havePowerUpSpeed ? 0.1f : 0;

			// Only DataGame's flags are read here, not this class's own statics. For example, with
			// no battery power-up but both light and speed, the wait is 0.7 - 0.2 = 0.5 s per
			// point.
			float secons = (DataGame.havePowerUpBattery ? 1 : 0.7f) - consumo;
			yield return new WaitForSeconds (secons);

			DataGame.batteryLife--;
						
		}
	}

}
