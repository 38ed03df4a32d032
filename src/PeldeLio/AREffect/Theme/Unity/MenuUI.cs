/*
 * Shows and hides a credits menu in response to menu-button presses from the AR effect client.
 * Start hooks up the exit button, hides the panel, and waits for an AREffectClient before
 * registering as its event listener. Show and Hide flip the visibility flag and signal the
 * GhostbustersController through its credit flags. Hide also turns the client's standard UI back
 * on and, once the controller is active, restores the exit button, title and credits text. Each
 * frame, Update closes the menu after a tap outside the panel and rotates the panel when the
 * device orientation changes.
 */
using System.Collections;
using PeldeLio.AREffect.Theme.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace PeldeLio.AREffect.Theme.Unity
{
    /// <summary>
    /// MenuUI is the UI component that shows the credits of the theme
    /// when the menu button is pressed.
    /// </summary>
    public class MenuUI : MonoBehaviour, AREffectClient.IEventListener
    {

        //Button used to close the menu.
        public Button exitButton;
        public MenuPanel panel;
        public Text title;
        public Text message;

        /// <summary>
        /// Set only by Show and Hide. OnEvent reads it to toggle the menu, and Update reads it to
        /// close the menu after an outside tap.
        /// </summary>
        private bool visible;
        private AREffectClient client;
        /// <summary>
        /// Starts as Unknown, the enum's zero value, so the first Update that reports a different
        /// orientation runs SetUIToScreenOrientation.
        /// </summary>
        private DeviceOrientation _orientation;

        private void Start()
        {
            exitButton.onClick.AddListener(() => Hide());
            StartCoroutine(WaitForClient());
            panel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Polls once per frame until at least one AREffectClient exists. The first client found
        /// gets this as its listener, and the loop then stops, so registration happens once.
        /// </summary>
        private IEnumerator WaitForClient()
        {
            var eventListenerRegistered = false;

            while (!eventListenerRegistered)
            {
                var clients = (AREffectClient[])FindObjectsOfType(typeof(AREffectClient));
                if (clients != null && clients.Length > 0)
                {
                    client = clients[0];
                    client.EventListener = this;
                    eventListenerRegistered = true;
                }
                yield return null;
            }
        }

        public void OnEvent(AREffectClient.AREffectEvent ev)
        {
            // Other event types are ignored, and each menu-button press toggles between Show and
            // Hide.
            if (ev.EventType.Equals(AREffectClient.AREffectEvent.Type.MenuButtonPressed))
            {
                if (visible)
                {
                    Hide(false);
                }
                else
                {
                    Show();
                }
            }
        }

        private void Update()
        {
            //Hides the MenuUI if touchscreen is pressed outside the panel.
            if (visible && Input.GetMouseButtonDown(0) && !panel.hasFocus)
            {
                Hide(false);
            }

            // Compares against the last seen value so the panel is re-rotated only when the
            // orientation changes, not every frame.
            if (Input.deviceOrientation != _orientation)
            {
                _orientation = Input.deviceOrientation;
                SetUIToScreenOrientation();
            }
        }

        // Display canvas for user.
        public void Show()
        {
            visible = true;
            GhostbustersController.instance.showCreditsFlag = true;

        }

        // Hide canvas.
        public void Hide(bool callingFromEffectClient = false)
        {
            visible = false;
            client.StandardUIEnabled = true;
            // Restores the credits content in a coroutine because the controller may not exist or
            // be active yet.
            StartCoroutine(WaitForControllerActive());
            panel.hasFocus = false;

            if (callingFromEffectClient)
            {
                message.text = "Looking for Surface...";
            }

        }

        /// <summary>
        /// Yields each frame until the controller instance exists and is active in the hierarchy,
        /// then sets its hideCreditsFlag.
        /// </summary>
        private IEnumerator WaitForControllerActive()
        {

            while (GhostbustersController.instance == null || !GhostbustersController.instance.gameObject.activeInHierarchy)
            {
                yield return null;
            }
            GhostbustersController.instance.hideCreditsFlag = true;
            // These two yields delay re-enabling the exit button and title and resetting the text
            // until two frames after the flag is set.
            yield return null;
            yield return null;
            exitButton.gameObject.SetActive(true);
            title.gameObject.SetActive(true);
            message.text = "\"Professor Umlaut\" Kevin MacLeod (incompetech.com)" +
                            "\nLicensed under Creative Commons: By Attribution 3.0 License" +
                            "\nhttp://creativecommons.org/licenses/by/3.0/";
        }

		private void SetUIToScreenOrientation()
		{
			// Portrait turns the panel 90 degrees about Z. FaceUp, FaceDown and Unknown leave the
			// current rotation as it is, and every other orientation resets it to zero.
			if (_orientation == DeviceOrientation.Portrait)
			{
				panel.transform.localEulerAngles = new Vector3(0, 0, 90);
			}
			else if (_orientation != DeviceOrientation.FaceDown &&
				_orientation != DeviceOrientation.FaceUp &&
				_orientation != DeviceOrientation.Unknown)
			{
				panel.transform.localEulerAngles = Vector3.zero;
			}
		}
    }
} // namespace PeldeLio.AREffect.Theme.Unity
