/*
 * Links a trigger to the Vignette that PlayerMovement makes current on entry.
 */
using UnityEngine;

public class InstanceVignette : MonoBehaviour {

	public Vignette vignette;
}
