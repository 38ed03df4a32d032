/*
 * Changes the movable object's state each frame in which the touch controller reports this object
 * as tapped.
 */
using UnityEngine;

[RequireComponent(typeof(MovableObject))]
public class TappableObject : MonoBehaviour {

    public TouchTest touchController;
    public MovableObject movable;

    void Start () {
        if(!touchController) {
            // Falls back to any TouchTest in the scene when none is assigned.
            touchController = FindObjectOfType<TouchTest>();
        }
        movable = GetComponent<MovableObject>();
    }

    void Update () {
        if(touchController.WasTapped(gameObject)) {
            movable.ChangeObject();
        }
    }
}
