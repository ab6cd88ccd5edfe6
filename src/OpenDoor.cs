/*
 * Points an outer-door trigger at the Vignette whose door opens on entry.
 */
using UnityEngine;

public class OpenDoor : MonoBehaviour {

	public Vignette vignette;

}
