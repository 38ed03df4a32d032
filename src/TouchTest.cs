/*
 * Maps the mouse into Locater's space and treats each target as a box of half-size lossyScale
 * around its position. On a frame with a press, each hit IReceiver behaviour gets
 * Util.MsgHitString from this object, once for each receiver.
 */
using System;
using PeldeLio.AREffect.Theme.Unity;
using UnityEngine;

public class TouchTest : MonoBehaviour {

    // The touch in the space Locater places objects in: x from -aspect to aspect, y from -1 to 1.
    public static Vector3 GetTouchPoint () {
        Vector3 mouse = Input.mousePosition;
        // On a 1000-wide screen with aspect 1.5, mouse x 750 gives (0.75 * 2 - 1) * 1.5 = 0.75.
        return new Vector3((mouse.x / Screen.width * 2 - 1) * Util.GetAspect(), mouse.y / Screen.height * 2 - 1, 0);
    }

    public bool WasTapped (GameObject target) {
        return Input.GetMouseButtonDown(0) && IsTouched(target);
    }

    void Update () {
        if(Input.GetMouseButtonDown(0)) {
            foreach(MonoBehaviour behaviour in FindObjectsOfType(typeof(MonoBehaviour))) {
                if(behaviour is IReceiver && IsTouched(behaviour.gameObject)) {
                    Util.SendMessage(gameObject, behaviour.gameObject, Util.MsgHitString);
                }
            }
        }
    }

    static bool IsTouched (GameObject target) {
        Vector3 touchPoint = GetTouchPoint();
        return Math.Abs(target.transform.position.x - touchPoint.x) < target.transform.lossyScale.x
            && Math.Abs(target.transform.position.y - touchPoint.y) < target.transform.lossyScale.y;
    }
}
