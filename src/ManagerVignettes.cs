/*
 * Holds every vignette and passes the same flag to each one's DisableElevator.
 */
using UnityEngine;

public class ManagerVignettes : MonoBehaviour {

    public Vignette[] vignettes;
	
    public void DisableElevators (bool active) {
        for(int c=0; c<vignettes.Length; c++) {
            vignettes[c].DisableElevator(active);
        }
    }

}
