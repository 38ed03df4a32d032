/*
 * Resets the scene controller and stops all sound when it receives the hit message through
 * Util.SendMessage.
 */
using UnityEngine;

namespace PeldeLio.AREffect.Theme.Unity
{
    public class ResetScene : MonoBehaviour ,IReceiver
    {
        public SceneController Controller;
        // Use this for initialization
        void Start()
        {

        }
	
        // Update is called once per frame
        void Update()
        {

        }

        public void OnReceiveMessage(GameObject sender, string message, float[] param)
        {
            // Every message is dropped while AREffectClient.ResetRequested is above zero.
            if (Util.IsResetted())
                return;

            switch (message)
            {
                case Util.MsgHitString:
                    Controller.Reset();
                    SoundManager.StopAllSound();
                    return;

            }
        }
    }
}
