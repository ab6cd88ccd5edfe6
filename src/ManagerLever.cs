/*
 * Open plays the blocked sound and returns if the player lacks the tool. Otherwise it plays the
 * lever sound, switches to the "on" sprite, and swaps the combined mangneAndKey object for the
 * separate mangne and key objects.
 */
using UnityEngine;

public class ManagerLever : MonoBehaviour {

	public Sprite leverOn;

	public SpriteRenderer currentSprite;
	public GameObject mangneAndKey;
	public GameObject mangne;
	public GameObject key;

	public void Open(){
		if (!DataGame.haveTool) {
			Manager.Instance.leverBlock.Play();
			return;
		}
		Manager.Instance.leverUse.Play();
		currentSprite.sprite = leverOn;
		mangneAndKey.SetActive(false);
		mangne.SetActive(true);
		key.SetActive(true);

	}

}
