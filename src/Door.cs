/*
 * Holds a door's 2D box collider, assigned in the inspector.
 */
using UnityEngine;

public class Door : MonoBehaviour {

	public BoxCollider2D colliderDoor;
	
}
