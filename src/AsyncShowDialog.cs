/*
 * Defers showing a notice dialog to the next frame. SetShowFlag only raises a flag, and Update
 * then fills in the message, hides the title and close button, and activates the title's parent
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AsyncShowDialog : MonoBehaviour
{
    public Text dialogUIMessage;
    public GameObject dialogTitle;
    public GameObject dialogExitButton;

    private bool _showDialogFlag;

    public void SetShowFlag () {
        _showDialogFlag = true;
    }

    void Update()
    {
        if (_showDialogFlag)
        {
            // Cleared first, so each SetShowFlag call sets the dialog up once.
            _showDialogFlag = false;
            if (dialogUIMessage == null) {
                dialogUIMessage = GameObject.Find("Message").GetComponent<Text>();
            }
            if (dialogTitle == null) {
                dialogTitle = GameObject.Find("Title");
            }
            if (dialogExitButton == null) {
                dialogExitButton = GameObject.Find("Close");
            }
            dialogUIMessage.text = "No AR Objects or Masks shown with the Front camera. Please switch to the Back camera to Resume.";
            dialogTitle.SetActive(false);
            dialogExitButton.SetActive(false);
            dialogTitle.transform.parent.gameObject.SetActive(true);
        }
    }
}
