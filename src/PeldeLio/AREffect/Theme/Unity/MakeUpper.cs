/*
 * Spawns one prefab from Makes as its child when the object enters the effector's visible layer.
 * It then advances to the next prefab. Util.IsResetted sets the hidden state again, and a tap on
 * the object toggles it. A hidden object that is still in the visible layer spawns the following
 * prefab on the next frame.
 */
using UnityEngine;
using System;

namespace PeldeLio.AREffect.Theme.Unity
{
    //特徴量獲得後に設置
    public class MakeUpper : MonoBehaviour
    {
        public GameObject[] Makes;
        public int InitialFaceIndex = 0;
        public int MinSeIndex = 0;
        public int MaxSeIndex = 0;

        int count;
        int nowIndex;
        bool hide = true;

        // Use this for initialization
        void Start()
        {
            nowIndex = InitialFaceIndex;
        }
	
        // Update is called once per frame
        void Update()
        {
            // For three frames after Reset (count 0 to 2), the new child's local transform is
            // forced to the origin, turned 180 degrees about y and given unit scale.
            if (count <= 2 && transform.childCount > 0)
            {
                transform.GetChild(0).localPosition = Vector3.zero;
                transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
                transform.GetChild(0).localScale = Vector3.one;
            }
            if (hide && this.gameObject.layer == AREffectEffector.VisibleLayer)
            {
                hide = false;
                Reset();
                // The index advances after spawning, so the first spawn uses InitialFaceIndex.
                // With 3 prefabs starting at 0, the spawns run 0, 1, 2, 0.
                nowIndex = (nowIndex + 1) % Makes.Length;
            }
            if (!hide && Util.IsResetted())
            {
                hide = true;
            }
            if (Input.GetMouseButtonDown(0))
            {
                // Clicks closer than Screen.dpi times 1.086 pixels to the right screen edge are
                // ignored.
                if (Screen.width - Input.mousePosition.x < Screen.dpi * 1.086f)
                {
                    return;
                }
                Vector3 touchPoint = TouchTest.GetTouchPoint();
                if (Math.Abs(transform.position.x - touchPoint.x) < transform.lossyScale.x)
                {
                    if (Math.Abs(transform.position.y - touchPoint.y) < transform.lossyScale.y)
                    {
                        hide = !hide;
                    }
                }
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

            GameObject go = (GameObject)Instantiate(Makes[nowIndex]);
            go.transform.parent = this.transform;
        }
    }
}
