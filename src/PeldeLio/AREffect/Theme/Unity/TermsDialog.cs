/*
 * Shows a terms dialog until the user accepts, and persists acceptance in PlayerPrefs. If terms
 * were accepted earlier, Start re-enables the pop-up and the client's standard UI and destroys
 * this object. Otherwise it loads the dialog canvas and wires up its two buttons. OnGUI hides the
 * client's standard UI until acceptance, then restores it and removes the dialog.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PeldeLio.AREffect.Theme.Unity
{
    public class TermsDialog : MonoBehaviour {

        public static bool Accepted = false;

        AREffectClient client;

	    // Use this for initialization
	    void Start ()
	    {
            // A missing key reads as 0, so only a stored nonzero value counts as accepted.
            Accepted = !(PlayerPrefs.GetInt("TermsAccepted") == 0);
            AREffectClient[] client_list = (AREffectClient[])GameObject.FindObjectsOfType(typeof(AREffectClient));
            if (client_list != null && client_list.Length > 0)
            {
                // If several clients exist, the first one returned is used.
                client = client_list[0];
            }
            if (!Accepted)
            {           
                Camera.main.clearFlags = CameraClearFlags.SolidColor;
                Camera.main.backgroundColor = Color.black;
                GameObject canvas = (GameObject)GameObject.Instantiate(Resources.Load("TermsDialogCanvas"));
                canvas.transform.SetParent(transform);

                // The buttons are looked up by name across the whole scene, so they must exist
                // once the canvas is instantiated.
                GameObject decline_button_obj = GameObject.Find("Decline");
                Button decline_button = decline_button_obj.GetComponent<Button>();
                decline_button.onClick.AddListener(() => { OnDeclineClicked(); });
                GameObject accept_button_obj = GameObject.Find("Accept");
                Button accept_button = accept_button_obj.GetComponent<Button>();
                accept_button.onClick.AddListener(() => { OnAcceptClicked(); });
            }
            else
            {
                Camera.main.clearFlags = CameraClearFlags.SolidColor;
                Camera.main.backgroundColor = Color.black;
                if (PopUp.instance)
                {
                    PopUp.instance.gameObject.SetActive(true);
                }
                client.StandardUIEnabled = true;
                GameObject.Destroy(this.gameObject);
            }
        }

        void OnGUI()
        {
            if (Accepted)
            {
                client.StandardUIEnabled = true;
                GameObject.Destroy(this.gameObject);
            }
            else
            {
                // Waits until the client is enabled before hiding its standard UI.
                if (!client.Enabled)
                    return;

                // This runs on every GUI event, so the UI stays hidden even if something else
                // turns it back on.
                client.StandardUIEnabled = false;
            }
        }

        void OnDeclineClicked()
        {
            Application.Quit();
        }

        void OnAcceptClicked()
        {
            if (PopUp.instance)
            {
                PopUp.instance.gameObject.SetActive(true);
            }
            Accepted = true;
            // The next OnGUI call sees Accepted and tears the dialog down.
            PlayerPrefs.SetInt("TermsAccepted", 1);
        }
    }
}
