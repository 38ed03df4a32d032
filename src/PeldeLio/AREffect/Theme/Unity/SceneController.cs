/*
 * Chooses which of four modes the scene shows and publishes it in the static NowMode. Each Reset
 * reads the last stored value from PlayerPrefs, or a random one on the first call of the run. It
 * advances the mode once ResetEnableIntraval frames have passed since the last advance, and
 * otherwise keeps the previous mode. A FixMode other than -1 overrides all of this.
 */
using UnityEngine;

namespace PeldeLio.AREffect.Theme.Unity
{
    public class SceneController : MonoBehaviour
    {
        public int FixMode = -1;
        public int ResetEnableIntraval = 5;

        /// <summary>
        /// Starts at 100 so the first Reset always advances.
        /// </summary>
        private static int frameCount = 100;
        private int MAX_MODE = 4;

        private int mMode = 0;

        private static bool isApplicationStartFirst = true;
        public static int NowMode = 0;

	    // Use this for initialization
	    void Start()
	    {
            Reset();
        }
	
	    // Update is called once per frame
	    void Update()
	    {
            frameCount++;
	    }

        public void Reset()
        {
            if (FixMode != -1)
            {
                mMode = FixMode;
                NowMode = mMode;
                return;
            }
            mMode = PlayerPrefs.GetInt("prevMode");
            if (isApplicationStartFirst)
            {
                mMode = UnityEngine.Random.Range(0, MAX_MODE);
            }

            // Stored values run 1 to 4 and the mode is one less: stored 4 becomes 5, wraps to 1,
            // and gives mode 0.
            if (frameCount >= ResetEnableIntraval)
            {
                mMode++;
                if (mMode > MAX_MODE)
                {
                    mMode -= MAX_MODE;
                }
                PlayerPrefs.SetInt("prevMode", mMode);
                mMode--;
                frameCount = 0;
            }
            else
            {
                PlayerPrefs.SetInt("prevMode", mMode);
                // Adding 3 with wraparound equals the stored value minus one, so stored 1 gives
                // mode 0 again.
                mMode += (MAX_MODE - 1);
                if (mMode >= MAX_MODE)
                {
                    mMode -= MAX_MODE;
                }
            }
            NowMode = mMode;
            isApplicationStartFirst = false;
        }
    }
}
