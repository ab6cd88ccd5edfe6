/*
 * Global static state that all scripts share. PlayerMovement's trigger callbacks set and clear the
 * "can..." flags, and its Update reads them when a key is pressed. Machine writes the three
 * power-up flags and currentPowerUp. CountDownTimer lowers batteryLife, and ManagerFade turns it
 * into screen darkness. Every Vignette call in PlayerMovement goes through currentVignette, which
 * is null until the player first enters an InstanceVignette trigger.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SocialPlatforms;
using UnityEngine;

public class DataGame : MonoBehaviour {

	public static bool activePlayer = true;
	public static bool canUseElevator = false;
	/// <summary>
	/// Starts at 255 to match the 0–255 range that ManagerFade maps onto alpha. Battery pickups can
	/// push it above 255.
	/// </summary>
	public static int batteryLife = 255;
	public static bool canOpenLeftDoor = false;
	public static bool canOpenRightDoor = false;
	public static bool canUseMachine = false;
	public static Vignette currentVignette = null;
	public static Queue<int> currentPowerUp = new Queue<int>();

	public static bool havePowerUpBattery = false;
	public static bool havePowerUpLight = false;
	public static bool havePowerUpSpeed = false;
	public static ManagerOuterDoors outerDoors = null;

	public static bool canGetTool = false;
	public static bool haveTool = false;
	public static bool canUseLever = false;
	public static bool canGetKey = false;
	public static bool haveKey = false;
	public static bool canUseBattery = false;
	public static bool gameStart = false;
	public static bool gameFinished = false;
	public static bool canOpenFinalDoor = false;

}
