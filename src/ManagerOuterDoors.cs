/*
 * Holds a reference to fatherDoor, assigned in the inspector.
 */
using UnityEngine;

public class ManagerOuterDoors : MonoBehaviour {

	public Door fatherDoor;

}
