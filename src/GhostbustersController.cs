/*
 * Keeps the last-woken instance in a static field for other code to reach. On its next Update each
 * set flag is cleared and shows or hides creditsPanel, with hide applied after show.
 */
using UnityEngine;

public class GhostbustersController : MonoBehaviour {

    public static GhostbustersController instance;
    public bool showCreditsFlag;
    public bool hideCreditsFlag;
    public GameObject creditsPanel;

    void Awake () {
        instance = this;
    }

    void Update () {
        if(showCreditsFlag) {
            showCreditsFlag = false;
            creditsPanel.SetActive(true);
        }
        if(hideCreditsFlag) {
            hideCreditsFlag = false;
            creditsPanel.SetActive(false);
        }
    }
}
