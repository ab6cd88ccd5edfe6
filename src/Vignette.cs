/*
 * Sets up and drives one room tile: Start picks a random mark sprite and shows or hides the dark
 * overlay and the machine from inspector flags. Doors open or close by switching their collider
 * and two animator bools together. InteracMachine toggles the machine panel and freezes or frees
 * the player through DataGame.activePlayer. VisiteVignette clears the visited layer and tints four
 * dark quadrants by whether the lamp power-up is held. StartEmitters plays six particle systems
 * for half a second.
 */
using UnityEngine;

public class Vignette : MonoBehaviour {
	//Variables para bloque
	public bool canMoveTop;
	public bool canMoveDown;
	public bool canMoveLeft; 
	public bool canMoveRight;

	//Usar una referencia del manager de Sprites marcas y machine que se creara para todas las vignetes 
	public ManagerSpritesVignettes managerSpritesVignettes;

	//Variable para los sprites
	public SpriteRenderer background;
	public SpriteRenderer layerIsVisited;
	public SpriteRenderer mark;
	public GameObject elevator;
	public Machine machine;
	public GameObject machineGameObject;
	public SpriteRenderer rightDoor;
	public SpriteRenderer leftDoor;
	public GameObject dark;
	public bool isMachineActive;

	/*
	 * 01  02 
	 * 03  04
	 * */

	//Variables para el dark
	public SpriteRenderer dark01;
	public SpriteRenderer dark02;
	public SpriteRenderer dark03;
	public SpriteRenderer dark04;
	public bool isDarkness = true;
	/// <summary>
	/// VisiteVignette lerps from colorFadeOn (transparent) to colorFadeOff (opaque black), so the
	/// factor sets the alpha: 0.4 gives 102 of 255.
	/// </summary>
	public Color32 colorOff = new Color32(0,0,0,0);   
	public Color32 colorFadeOn = new Color32(0,0,0,0);   
	public Color32 colorFadeOff = new Color32(0,0,0,255);   

	//Emisores de particulas
	public ParticleSystem emitterParticleLWhite;
	public ParticleSystem emitterParticleLBlack;
	public ParticleSystem emitterParticleMWhite;
	public ParticleSystem emitterParticleMBlack;
	public ParticleSystem emitterParticleRWhite;
	public ParticleSystem emitterParticleRBlack;	
	public bool machineIsShow;
	//Getters y Setters

	public bool CanMoveTop(){
		return canMoveTop;
	}

	public bool CanMoveDown(){
		return canMoveDown;
	}

	public bool CanMoveLeft(){
		return canMoveLeft;
	}

	public bool CanMoveRight(){
		return canMoveRight;
	}

	void Start(){

		//Mostrar una marca al azar de las 2 disponibles
		this.mark.sprite = managerSpritesVignettes.marc[ Random.Range(0, 2) ];

		//Mostrar la oscuridad o no
		this.dark.SetActive( isDarkness );

		//Mostrar o no la mistica machine 
		machineGameObject.SetActive( isMachineActive );
	}

	public void openLeftDoor(){
		// The collider is turned off before the animation starts, so the player can pass at once.
		leftDoor.collider2D.enabled = false;
		leftDoor.gameObject.GetComponent<Animator>().SetBool("closeDoor", false);
		leftDoor.gameObject.GetComponent<Animator>().SetBool("openDoor", true);
	}

	public void closeLeftDoor(){
		// The collider comes back before the closing animation plays, blocking passage
		// immediately.
		leftDoor.collider2D.enabled = true;
		leftDoor.gameObject.GetComponent<Animator>().SetBool("openDoor", false);
		leftDoor.gameObject.GetComponent<Animator>().SetBool("closeDoor", true);
	}

	public void openRightDoor(){
		rightDoor.collider2D.enabled = false;
		rightDoor.gameObject.GetComponent<Animator>().SetBool("closeDoor", false);
		rightDoor.gameObject.GetComponent<Animator>().SetBool("openDoor", true);
	}

	public void closeRightDoor(){
		rightDoor.collider2D.enabled = true;
		rightDoor.gameObject.GetComponent<Animator>().SetBool("openDoor", false);
		rightDoor.gameObject.GetComponent<Animator>().SetBool("closeDoor", true);
	}

	public void SelectPowerUPs(int selectPowerUp)
	{
		machine.SelectPowerUP(selectPowerUp);
	}
	
	public void InteracMachine()
	{
		// Input is ignored during a machine animation, so machineIsShow keeps matching what is
		// shown.
		if(machine.isCurrentAnimation)return;
		
		if(!machineIsShow){
			// The player stays inactive while the machine is shown and is restored on hide.
			DataGame.activePlayer = false;
			machine.Show();
		}else{
			DataGame.activePlayer = true;
			machine.Hide();
		}
		machineIsShow = !machineIsShow;
	}

	public void DisableElevator( bool active )
	{
		// The argument goes straight to SetActive, so true shows the elevator.
		this.elevator.SetActive( active );
	}

	public void VisiteVignette()
	{
		// colorOff is fully transparent, which hides the visited layer.
		layerIsVisited.color = colorOff;


		//Si lleva la oscuridad debera modificar el dark
		if( isDarkness ){

			print("asdf");
			//Se tiene la lampara
			if( DataGame.havePowerUpLight ){
				print("Si veo");
				// With the lamp, quadrants 01 to 04 get alphas of about 102, 153, 191 and 229;
				// without it, about 229, 127, 102 and 229.
				dark01.color = Color32.Lerp( colorFadeOn, colorFadeOff, 0.4f);
				dark02.color = Color32.Lerp( colorFadeOn, colorFadeOff, 0.6f);
				dark03.color = Color32.Lerp( colorFadeOn, colorFadeOff, 0.75f);
				dark04.color = Color32.Lerp( colorFadeOn, colorFadeOff, 0.9f);
			//No se tiene la lampara
			}else{
				print("No veo");
				dark01.color = Color32.Lerp( colorFadeOn, colorFadeOff, 0.9f);
				dark02.color = Color32.Lerp( colorFadeOn, colorFadeOff, 0.5f);
				dark03.color = Color32.Lerp( colorFadeOn, colorFadeOff, 0.4f);
				dark04.color = Color32.Lerp( colorFadeOn, colorFadeOff, 0.9f);
			}

		}

	}

	public void StartEmitters()
	{
		emitterParticleLWhite.Play();
		emitterParticleLBlack.Play();
		emitterParticleMWhite.Play();
		emitterParticleMBlack.Play();
		emitterParticleRWhite.Play();
		emitterParticleRBlack.Play();

		// Invoke finds StopEmitters by name, so renaming that method stops it from being called;
		// each call schedules its own stop.
		Invoke( "StopEmitters", 0.5f );
	}
	
	public void StopEmitters()
	{
		emitterParticleLWhite.Stop();
		emitterParticleLBlack.Stop();
		emitterParticleMWhite.Stop();
		emitterParticleMBlack.Stop();
		emitterParticleRWhite.Stop();
		emitterParticleRBlack.Stop();
	}
}
