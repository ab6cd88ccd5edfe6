/*
 * Controls the player. Update reads keys and the shared DataGame flags, FixedUpdate applies
 * velocity, and the trigger callbacks set or clear the "can..." flags that Update acts on. Update
 * runs in this order: the finished check, E to start, the battery-out check, machine input, and
 * then movement and E actions only while activePlayer is true. Elevators tween the player 5.4
 * units up or down while it is blocked, then shake the camera and start the current vignette's
 * emitters. Doors, tool, key, lever and final battery all react to E only while the player is
 * inside their trigger.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public float Speed;
	bool faceRight = true;
	float movex;
	float movey;
	Collider2D colliderInUse;
	public GameObject tool;
	public GameObject key;
	public ManagerLever lever;
	public GameObject battery;
	public GameObject titleGame;
	public GameObject finisedGame;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		// Once the game is finished, Update returns before any input is read.
		if (DataGame.gameFinished) {
			finisedGame.SetActive(true);
			return;
		}

		// The rest of this frame still runs after start. If the player is standing in a trigger,
		// the same E press can also act on it.
		if (Input.GetKey (KeyCode.E) && DataGame.gameStart == false) {
			titleGame.SetActive(false);
			DataGame.gameStart = true;
			Manager.Instance.CountDownTimer.StartCount ();
			GetComponent<Animator> ().SetBool ("ButtonEPressed", true);
		}

		if (DataGame.gameStart == false) {
			return;
		}

		// CountDownTimer lowers batteryLife. When it reaches zero or below, the end screen shows,
		// and the next frame stops at the gameFinished check.
		if (DataGame.batteryLife <= 0) {
			finisedGame.SetActive (true);
			DataGame.gameFinished = true;
		}

		// 5 with the speed power-up, otherwise 2.
		Speed = DataGame.havePowerUpSpeed ? 5 : 2;

		// The machine works only while horizontal velocity is exactly zero. GetKey is true on
		// every held frame, so InteracMachine and SelectPowerUPs are called repeatedly while a key
		// is down. F1–F3 pass 1–3.
		if (DataGame.canUseMachine && rigidbody2D.velocity.x == 0) {
			if (Input.GetKey (KeyCode.F)) {
				DataGame.currentVignette.InteracMachine();
			}
			if(DataGame.currentVignette.machineIsShow){
					if(Input.GetKey(KeyCode.F1)){
						DataGame.currentVignette.SelectPowerUPs (1);
					}
					if(Input.GetKey(KeyCode.F2)){
						DataGame.currentVignette.SelectPowerUPs (2);
					}
					if(Input.GetKey(KeyCode.F3)){
						DataGame.currentVignette.SelectPowerUPs (3);
					}
			}

		}

		// An elevator ride sets activePlayer false. Everything below is then skipped, which stops
		// W or S from starting another ride.
		if (!DataGame.activePlayer) {
			return;
		}

		if (Input.GetKey (KeyCode.A)) {
			movex = -1;
		} else if (Input.GetKey (KeyCode.D)) {
			movex = 1;
		} else {
			movex = 0;
		}

		// W and S work only when the elevator flag is set and the current vignette allows movement
		// in that direction.
		if (DataGame.canUseElevator) {
			if (Input.GetKey (KeyCode.W) && DataGame.currentVignette.CanMoveTop()) {
				UpElevator ();
			}
			if (Input.GetKey (KeyCode.S) && DataGame.currentVignette.CanMoveDown()) {
				DownElevator ();
			}
		}

		// Left is checked first, so when both door flags are set, E opens the left door.
		if (DataGame.canOpenLeftDoor && Input.GetKey (KeyCode.E)) {
			if (DataGame.currentVignette.CanMoveLeft ()) {
				openLeftDoor (colliderInUse);
			}
		} else if (DataGame.canOpenRightDoor && Input.GetKey (KeyCode.E)) {
			if (DataGame.currentVignette.CanMoveRight ()) {
				openRightDoor (colliderInUse);
			}
		}

		if (rigidbody2D.velocity.x != 0) {
			GetComponent<Animator> ().SetBool ("isWalking", true);
		} else {
			GetComponent<Animator> ().SetBool ("isWalking", false);
		}

		// The sprite faces the other way by negating the x scale. faceRight tracks the current
		// direction, so the flip happens once per change of direction, not every frame.
		if (faceRight && movex < 0) {
			gameObject.transform.localScale = new Vector3 (gameObject.transform.localScale.x * -1, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
			faceRight = false;
		} else if (!faceRight && movex > 0) {
			gameObject.transform.localScale = new Vector3 (gameObject.transform.localScale.x * -1, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
			faceRight = true;
		}

		// Picking up sets a have-flag that later checks read. ManagerLever needs haveTool, and the
		// final door needs haveKey.
		if(DataGame.canGetTool && Input.GetKey(KeyCode.E)){
			tool.SetActive(false);
			DataGame.haveTool = true;
		}

		if(DataGame.canGetKey && Input.GetKey(KeyCode.E)){
			key.SetActive(false);
			DataGame.haveKey = true;
		}

		// GetKey is true on every frame E is held, so the flag is cleared to play the sound and
		// Invoke once. hideDoor deactivates the door 3.33 s after the open animation is triggered.
		if (DataGame.canOpenFinalDoor && Input.GetKey (KeyCode.E)) {
			if(DataGame.haveKey){
				DataGame.currentVignette.canMoveDown = true;
			Manager.Instance.puertaAbierta.Play();
			Manager.Instance.finalDoor.gameObject.GetComponent<Animator>().SetBool("ButtonEPressed",true);
				Invoke("hideDoor",3.33f);
			}else{
				
				Manager.Instance.puertaBloqueada.Play ();
			}
			DataGame.canOpenFinalDoor = false;
		}

		// The flag is cleared so lever.Open runs once per trigger entry while E is held.
		if (DataGame.canUseLever && Input.GetKey (KeyCode.E)) {
			lever.Open ();
			DataGame.canUseLever = false;
		}

		// Using the final battery ends the game immediately.
		if (DataGame.canUseBattery && Input.GetKey (KeyCode.E)) {
			battery.SetActive(false);
			finisedGame.SetActive(true);
			Manager.Instance.aura.Stop ();
			DataGame.gameFinished = true;
			print ("Fin!!!");
		}

	}

	void FixedUpdate () {
		// movey stays 0, so only horizontal velocity is applied. Elevator rides move the player
		// through tweens instead.
		rigidbody2D.velocity = new Vector2 (movex * Speed, movey * Speed);
	}

	/// <summary>
	/// Runs every physics step while overlapping, so these flags are re-set the whole time the
	/// player stays inside. The aura sound starts again whenever it isn't playing.
	/// </summary>
	void OnTriggerStay2D(Collider2D other) {
		if (other.gameObject.tag == "Elevator") {
			DataGame.canUseElevator = true;
		}
		if(other.gameObject.tag == "Machine"){
			DataGame.canUseMachine = true;
		}
		if(other.gameObject.tag == "aura"){
			if(Manager.Instance.aura.isPlaying == false){
				Manager.Instance.aura.Play();
				print ("Tengo un buen aura");
			}
		}

	}

	/// <summary>
	/// Each entry into a "Battery" trigger adds one point. An outer door opens as soon as the
	/// player enters it, through its OpenDoor's vignette. An inner door only records its collider
	/// and waits for E.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.tag == "Battery") {
			DataGame.batteryLife++;
		}
		if (other.gameObject.tag == "LeftDoor" || other.gameObject.tag == "OuterLeftDoor") {

			if(other.gameObject.tag == "OuterLeftDoor")
			{
				OpenDoor doorOpener = other.gameObject.GetComponent<OpenDoor> ();
				doorOpener.vignette.openLeftDoor ();				
			}else{
					colliderInUse = other.gameObject.collider2D;
				DataGame.canOpenLeftDoor = true;
			}
		} else if (other.gameObject.tag == "RightDoor"  || other.gameObject.tag == "OuterRightDoor") {

			if(other.gameObject.tag == "OuterRightDoor")
			{
				OpenDoor doorOpener = other.gameObject.GetComponent<OpenDoor> ();
				doorOpener.vignette.openRightDoor ();				
			}else{
				colliderInUse = other.gameObject.collider2D;
				DataGame.canOpenRightDoor = true;
			}

		}

		// Sets the vignette that every later currentVignette call uses, and marks it as visited.
		if (other.gameObject.tag == "InstanceVignette") {
			InstanceVignette instance = other.gameObject.GetComponent<InstanceVignette>();
			DataGame.currentVignette = instance.vignette;
			DataGame.currentVignette.VisiteVignette();
		}
		if(other.gameObject.tag == "Tool"){
			DataGame.canGetTool = true;
		}
		if(other.gameObject.tag == "Lever"){
			DataGame.canUseLever = true;
		}
		if(other.gameObject.tag == "Key"){
			DataGame.canGetKey = true;
		}
		if(other.gameObject.tag == "FinalDoor"){
			DataGame.canOpenFinalDoor = true;
		}
		if(other.gameObject.tag == "BatteryFinal"){
			DataGame.canUseBattery = true;
		}
		// Entering the aura stops its sound. OnTriggerStay2D starts it again on the next physics
		// step while the player is still inside.
		if(other.gameObject.tag == "aura"){

			Manager.Instance.aura.Stop ();
		}
	}

	void OnTriggerExit2D(Collider2D other) {
		if (other.gameObject.tag == "Elevator") {
			DataGame.canUseElevator = false;
		}
		if(other.gameObject.tag == "Machine"){
			DataGame.canUseMachine = false;
		}


		// Leaving any door trigger, inner or outer, closes that side's door on the current
		// vignette.
		if (other.gameObject.tag == "LeftDoor" || other.gameObject.tag == "OuterLeftDoor") {
			colliderInUse = other.gameObject.collider2D;
			DataGame.canOpenLeftDoor = false;
			closeLeftDoor (colliderInUse);
		} else if (other.gameObject.tag == "RightDoor" || other.gameObject.tag == "OuterRightDoor") {
			colliderInUse = other.gameObject.collider2D;
			DataGame.canOpenRightDoor = false;
			closeRightDoor (colliderInUse);
		}

		if(other.gameObject.tag == "Tool"){
			DataGame.canGetTool = false;
		}
		if(other.gameObject.tag == "Lever"){
			DataGame.canUseLever = false;
		}
		if(other.gameObject.tag == "Key"){
			DataGame.canGetKey = false;
		}
		if(other.gameObject.tag == "FinalDoor"){
			DataGame.canOpenFinalDoor = false;
		}
		if(other.gameObject.tag == "BatteryFinal"){
			DataGame.canUseBattery = false;
		}
	}

	/// <summary>
	/// The player is blocked and tweened 5.4 units up over 1.3 s. The completion callback snaps the
	/// position, shakes the camera (strength 0.1, 0.3 s, margin 2.5) and starts the vignette's
	/// emitters. UnblockPlayer fires at 1.3 s, the same time the tween ends.
	/// </summary>
	void UpElevator () {
		GetComponent<Animator> ().SetBool ("isJumping", true);
		Manager.Instance.tubeSuction.Play ();
		BlockPlayer ();
			
		Transform transport = this.gameObject.transform;
		Vector3 posOriginPlayer = transport.position;

		posOriginPlayer = new Vector3(posOriginPlayer.x, posOriginPlayer.y + 5.4f, posOriginPlayer.z);

		Go.defaultEaseType = GoEaseType.BackOut;

		Go.addTween(new GoTween (transport, 1.3f, new GoTweenConfig().position (posOriginPlayer), delegate(AbstractGoTween callback){
			transport.localPosition = posOriginPlayer;
			Manager.Instance.ManagerEffectCamera.Run (0.1f, 0.3f, 2.5f);
			DataGame.currentVignette.StartEmitters ();
			GetComponent<Animator> ().SetBool ("isJumping", false);
		}));

		Invoke ("UnblockPlayer", 1.3f);
	}

	/// <summary>
	/// Same as UpElevator, but downward with BackIn easing. Control returns at 1.35 s, and a weaker
	/// shake follows at 1.5 s through DelayCameraEffect.
	/// </summary>
	void DownElevator(){
		GetComponent<Animator> ().SetBool ("isFalling", true);
		Manager.Instance.tubeSuction.Play ();
		BlockPlayer ();

		Transform transport = this.gameObject.transform;
		Vector3 posOriginPlayer = transport.position;

		posOriginPlayer = new Vector3(posOriginPlayer.x, posOriginPlayer.y - 5.4f, posOriginPlayer.z);

		Go.defaultEaseType = GoEaseType.BackIn;

		Go.addTween(new GoTween (transport, 1.3f, new GoTweenConfig().position (posOriginPlayer), delegate(AbstractGoTween callback){
			transport.localPosition = posOriginPlayer;
				GetComponent<Animator> ().SetBool ("isFalling", false);
		}));

		Invoke("UnblockPlayer", 1.35f);
		Invoke("DelayCameraEffect",1.5f);
	}

	/// <summary>
	/// Shake strength 0.05 for 0.15 s with margin 2, then the current vignette's emitters start.
	/// </summary>
	void DelayCameraEffect(){
		Manager.Instance.ManagerEffectCamera.Run (0.05f, 0.15f, 2f);
		DataGame.currentVignette.StartEmitters ();
	}

	void BlockPlayer () {
		DataGame.activePlayer = false;
	}

	void BlockTrigers() {
		Manager.Instance.ManagerVignettes.DisableElevators(false);
	}

	void UnblockPlayer() {
		DataGame.activePlayer = true;
	}
	
	void UnblockTrigers() {
		Manager.Instance.ManagerVignettes.DisableElevators(true);
	}

	/// <summary>
	/// Clears the flag first so a held E opens the door only once until the trigger is entered
	/// again.
	/// </summary>
	void openLeftDoor (Collider2D collider) {
		Manager.Instance.puerta.Play ();
		DataGame.canOpenLeftDoor = false;
		DataGame.currentVignette.openLeftDoor ();
	}

	//estos dos metodos corresponden a la logica de abrir y cerrar puertas
	void openRightDoor (Collider2D collider) {
		Manager.Instance.puerta.Play ();
		DataGame.canOpenRightDoor = false;
		DataGame.currentVignette.openRightDoor ();
	}

	void closeLeftDoor (Collider2D collider) {
		DataGame.currentVignette.closeLeftDoor ();
	}

	/// <summary>
	/// Closes the door, then re-enables the collider that OnTriggerExit2D passed in.
	/// </summary>
	void closeRightDoor (Collider2D collider) {
		DataGame.currentVignette.closeRightDoor ();
		collider.enabled = true;
	}

	/// <summary>
	/// Runs 3.33 s after the final door's open animation starts, and removes the door from the
	/// scene.
	/// </summary>
	void hideDoor(){
		Manager.Instance.finalDoor.SetActive(false);
	}
}
