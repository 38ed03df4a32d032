/*
 * Keeps one instance of Prefab as this object's child. The hide flag starts true, so the first
 * frame on layer 0 (or any frame in the Windows editor) builds the child. A pending reset request
 * is consumed, the child is destroyed and hide is set again, so the child is rebuilt on a later
 * frame.
 */
using UnityEngine;

namespace PeldeLio.AREffect.Theme.Unity
{
    //特徴量獲得後に設置
    public class Resetter : MonoBehaviour
    {
        public GameObject Prefab;

        int count;
        bool hide = true;

        // Use this for initialization
        void Start()
        {
            // Adds one to AREffectClient.ResetNum.
            Util.RegisterResetListener();
        }
	
        // Update is called once per frame
        void Update()
        {

            if (hide && (this.gameObject.layer == 0 || Application.platform == RuntimePlatform.WindowsEditor))
            {
                hide = false;
                Reset();
            }
            if (Util.IsResetted())
            {
                Util.SetResetProcessed();
                if (transform.childCount > 0)
                {
                    // Only the first child is destroyed.
                    Destroy(transform.GetChild(0).gameObject);
                }
                hide = true;
            }

            count++;
        }

        void Reset()
        {
            count = 0;
            if (transform.childCount > 0)
            {
                Destroy(transform.GetChild(0).gameObject);
            }

            // Destroy is deferred to the end of the frame, so for that frame the old child and the
            // new copy exist side by side.
            GameObject go = (GameObject)Instantiate(Prefab);
            go.SetActive(true);
            go.transform.parent = this.transform;
            SoundManager.StopAllSound();
        }
    }
}
