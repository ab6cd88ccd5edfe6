/*
 * Inspector-assigned sprite arrays, backgrounds and marc, kept on one object.
 */
using UnityEngine;

public class ManagerSpritesVignettes : MonoBehaviour {

    public Sprite[] backgrounds;
    public Sprite[] marc;

}
