/*
 * Runs the power-up machine. Show pops three icons out from the origin, and Hide pulls them back
 * and deactivates them. SelectPowerUP keeps up to two distinct choices in a first-in, first-out
 * queue. UpdatePowerUp mirrors that queue into the three highlight objects and DataGame's power-up
 * flags. isCurrentAnimation stays true from the start of Show or Hide until power3's tween
 * completes.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Machine : MonoBehaviour {

	public GameObject power1;
	public GameObject power2;
	public GameObject power3;

	public GameObject powerSelect1;
	public GameObject powerSelect2;
	public GameObject powerSelect3;

	public bool isCurrentAnimation = false;

	/// <summary>
	/// Holds at most two distinct values from 1 to 3. Picking a third value drops the oldest one.
	/// </summary>
	Queue<int> numberPowerUp= new Queue<int>();

	public void SelectPowerUP(int value){
		// Repeated values are ignored, so holding a key over many frames neither re-queues nor
		// reorders anything. Example: picking 1, then 2, then 3 leaves [2, 3], which gives light
		// and speed.
		if (numberPowerUp.Contains (value)) {
			return;
		}
		print ("SUENA COÑO");
		Manager.Instance.keyStrike.Play();
		numberPowerUp.Enqueue (value);
		if (numberPowerUp.Count > 2) {
			numberPowerUp.Dequeue();
		}
		UpdatePowerUp ();
	}

	private void UpdatePowerUp(){
		powerSelect1.SetActive (false);
		powerSelect2.SetActive (false);
		powerSelect3.SetActive (false);


		// Every flag and highlight is cleared first, then rebuilt from the queue. This is how a
		// dropped choice gets switched off.
		DataGame.havePowerUpBattery = false;
		DataGame.havePowerUpLight = false;
		DataGame.havePowerUpSpeed = false;

		for (int c=0; c<numberPowerUp.Count;c++) {
			int currentValue = numberPowerUp.ToArray()[c];
			if (currentValue == 1) {
				powerSelect1.SetActive (true);
				DataGame.havePowerUpBattery = true;
			} else if (currentValue == 2) {
				powerSelect2.SetActive (true);
				DataGame.havePowerUpLight = true;
			} else if (currentValue == 3) {
				powerSelect3.SetActive (true);
				DataGame.havePowerUpSpeed = true;
			}
		}

		// This stores the same queue object, not a copy, so DataGame.currentPowerUp follows later
		// selections.
		DataGame.currentPowerUp = numberPowerUp;
	}

	public void Show(){
		isCurrentAnimation = true;


		powerSelect1.SetActive (false);
		powerSelect2.SetActive (false);
		powerSelect3.SetActive (false);

		print ("Show machine");
		power1.SetActive(true);
		power2.SetActive(true);
		power3.SetActive(true);

		// The icons restart from the origin so the pop-out tween always travels the same path.
		power1.transform.localPosition = Vector3.zero;
		power2.transform.localPosition = Vector3.zero;
		power3.transform.localPosition = Vector3.zero;

		Go.defaultEaseType = GoEaseType.BackOut;
		float fTimeAnimation = 0.3f;

		Go.addTween(new GoTween (power1.transform, fTimeAnimation, new GoTweenConfig().localPosition (new Vector3(-2.5f, 3f, 0))));
		Go.addTween(new GoTween (power2.transform, fTimeAnimation, new GoTweenConfig().localPosition (new Vector3(0f, 3f, 0))));
		// Only power3's tween has a completion callback. It ends the animation state and reapplies
		// the current selection highlights, which were hidden above.
		Go.addTween(new GoTween (power3.transform, fTimeAnimation, new GoTweenConfig().localPosition (new Vector3(2.5f, 3f, 0)),activeInteraction));
	}

	public void Hide(){
		isCurrentAnimation = true;

		Go.defaultEaseType = GoEaseType.BackIn;
		float fTimeAnimation = 0.3f;

		Go.addTween(new GoTween (power1.transform, fTimeAnimation, new GoTweenConfig().localPosition (new Vector3(0f, 0f, 0)),disable1));
		Go.addTween(new GoTween (power2.transform, fTimeAnimation, new GoTweenConfig().localPosition (new Vector3(0f, 0f, 0)),disable2));
		Go.addTween(new GoTween (power3.transform, fTimeAnimation, new GoTweenConfig().localPosition (new Vector3(0f, 0f, 0)),disable3));
	}

	void activeInteraction(AbstractGoTween callback){
		isCurrentAnimation = false;
		UpdatePowerUp();
	}

	void disable1(AbstractGoTween callback){
		power1.SetActive (false);
	}
	void disable2(AbstractGoTween callback){
		power2.SetActive (false);
	}
	void disable3(AbstractGoTween callback){
		// Only power3's callback clears isCurrentAnimation. All three tweens share the same 0.3 s
		// duration.
		isCurrentAnimation = false;
		power3.SetActive (false);
	}
		
}
