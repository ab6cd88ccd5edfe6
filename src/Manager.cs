/*
 * Singleton that holds scene references: the final door, the vignette manager, the camera shake,
 * the countdown timer and the game's audio sources. Other scripts reach all of these through
 * Manager.Instance. The properties expose the inspector-assigned fields as read-only.
 */
using UnityEngine;

public class Manager : Singleton<Manager> {

    public GameObject finalDoor;
    public ManagerVignettes _managerVignettes;
    public EffectCamera _managerEffectCamera;
    public CountDownTimer _countDownTimer;

    public AudioSource keyStrike;
    public AudioSource leverUse;
    public AudioSource leverBlock;
    public AudioSource aura;
    public AudioSource tubeSuction;
    public AudioSource idel;
    public AudioSource puerta;
    public AudioSource puertaBloqueada;
    public AudioSource puertaAbierta;
    
    public ManagerVignettes ManagerVignettes {
        get {
            return _managerVignettes;
        }
    }

    public EffectCamera ManagerEffectCamera {
        get {
            return _managerEffectCamera;
        }
    }

	public CountDownTimer CountDownTimer {
		get {
			return _countDownTimer;
		}
	}

	/// <summary>
	/// Protected so no other code can construct it. The instance is obtained through
	/// Manager.Instance.
	/// </summary>
	protected Manager () {} 
}
