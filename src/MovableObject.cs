using UnityEngine;

public class MovableObject : MonoBehaviour {

    public InteractibleType type = InteractibleType.Trashcan;
    // One model a type, from Trashcan to Stopsign.
    public GameObject[] models;

    public void ChangeObject () {
        models[(int)type - 1].SetActive(false);
        type = type == InteractibleType.Stopsign ? InteractibleType.Trashcan : type + 1;
        models[(int)type - 1].SetActive(true);
    }
}
