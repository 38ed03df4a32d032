/*
 * Draws a small marker at every region point of the face held by the parent effector. Each frame
 * it walks eyebrows, eyes, nose, nose top and mouth in a fixed order. Markers are cloned from one
 * base object and pooled in regionPointList. totalCount is reset each frame and gives the next
 * pool slot across all dispRegionPoint calls. SetShow activates or deactivates the whole pool and
 * stops the updates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldeLio.AREffect.Theme.Unity
{
    //表情取得点を描画するコントローラー
    public class RegionPointController : MonoBehaviour
    {
        public GameObject RegionPointObject;    //描画用オブジェクトのベース

        private AREffectEffector effector;
        private AREffectClient.Face face;
        private List<GameObject> regionPointList;   //描画オブジェクト
        private bool showFlag;   //描画するかどうか
        /// <summary>
        /// Shared across the seven dispRegionPoint calls in one frame, so the regions' markers
        /// occupy consecutive pool slots.
        /// </summary>
        private int totalCount; //RegionPoint Object DRAW数
        private float aspect;     //アスペクト比

        public bool IsShow
        {
            get { return showFlag; }
        }

        // Use this for initialization
        void Start()
        {
            effector = Util.SearchParentEffector(this.transform);
            showFlag = true;
            regionPointList = new List<GameObject>();
        }

        // Update is called once per frame
        void Update()
        {
            if (effector != null)
            {
                face = effector.TargetFace;
                aspect = ((float)Screen.width) / ((float)Screen.height);
                totalCount = 0;
                if (face != null && showFlag)
                {
                    dispRegionPoint(face.LeftEyebrowRegion);
                    dispRegionPoint(face.RightEyebrowRegion);
                    dispRegionPoint(face.LeftEyeRegion);
                    dispRegionPoint(face.RightEyeRegion);
                    dispRegionPoint(face.NoseRegion);
                    dispRegionPoint(face.NoseTopRegion);
                    dispRegionPoint(face.MouthRegion);
                }
            }
        }

        // Region Pointの配置、大きさ、色を設定
        private void dispRegionPoint(AREffectClient.Face.RegionPoint[] regionPoint)
        {
            for (int i = 0; i < regionPoint.Length; i++)
            {
                // The pool grows only when a frame needs more markers than any earlier frame.
                if (totalCount >= regionPointList.Count)
                {
                    GameObject targetObject = (GameObject)Instantiate(RegionPointObject);
                    targetObject.transform.parent = transform;
                    targetObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    targetObject.SetActive(true);
                    regionPointList.Add(targetObject);
                }
                // アスペクト比補正
                Vector3 pos = (Vector3)regionPoint[i].Position;
                pos.x *= aspect;
                if (face.Size.y != 0.0f)
                {
                    pos.z = 10.0f / face.Size.y;
                }
                regionPointList[totalCount].transform.position = pos;
                regionPointList[totalCount].transform.localScale = Vector3.one * 0.1f;
                totalCount += 1;
            }
        }

        public void SetShow(bool show)
        {
            foreach (GameObject go in regionPointList)
            {
                go.SetActive(show);
            }
            showFlag = show;
        }
    }
}
