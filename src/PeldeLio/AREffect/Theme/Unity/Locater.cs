/*
 * Each frame, moves assigned objects onto the facial feature regions of the face held by the
 * parent effector. For each object it averages the region's point positions, widens x by the
 * screen aspect ratio and sets depth from the face height. When assigned, a combined brow or eye
 * object takes the center of both sides and replaces the separate left and right objects. The
 * separate objects swap sides depending on the camera id.
 */
using UnityEngine;

namespace PeldeLio.AREffect.Theme.Unity
{
    public class Locater : MonoBehaviour
    {
        public GameObject AllBrow;
        public GameObject LBrow;
        public GameObject RBrow;
        public GameObject AllEye;
        public GameObject LEye;
        public GameObject REye;
        public GameObject Nose;
        public GameObject Mouth;
        /// <summary>
        /// Looked up once in Start. If none is found, Update never moves anything.
        /// </summary>
        AREffectEffector effector;
        /// <summary>
        /// Screen width over height, refreshed each frame before any positioning, because both
        /// helpers read it.
        /// </summary>
        float aspect;
        // Use this for initialization
        void Start()
        {
            effector = Util.SearchParentEffector(this.transform);
        }

        // Update is called once per frame
        void Update()
        {

            AREffectClient.Face face = null;
            if (effector != null)
            {
                face = effector.TargetFace;
            }
            if (face != null)
            {
                aspect = ((float)Screen.width) / ((float)Screen.height);
                // When CameraId is 0, each left object follows the left region and each right
                // object the right region. With any other id the two regions are swapped.
                bool isFront = Camera.main.GetComponent<AREffectClient>().CameraId == 0;
                if (AllBrow != null)
                {
                    setMakeObjectPosition(face.LeftEyebrowRegion, face.RightEyebrowRegion, AllBrow, face);
                }
                else
                {
                    if (LBrow != null)
                    {
                        if (isFront)
                        {
                            setMakeObjectPosition(face.LeftEyebrowRegion, LBrow, face);
                        }
                        else
                        {
                            setMakeObjectPosition(face.RightEyebrowRegion, LBrow, face);
                        }
                    }
                    if (RBrow != null)
                    {
                        if (isFront)
                        {
                            setMakeObjectPosition(face.RightEyebrowRegion, RBrow, face);
                        }
                        else
                        {
                            setMakeObjectPosition(face.LeftEyebrowRegion, RBrow, face);
                        }

                    }
                }
                // Same rule as for the brows: AllEye, when assigned, is used instead of LEye and
                // REye.
                if (AllEye != null)
                {
                    setMakeObjectPosition(face.LeftEyeRegion, face.RightEyeRegion, AllEye, face);
                }
                else
                {
                    if (LEye != null)
                    {
                        if (isFront)
                        {
                            setMakeObjectPosition(face.LeftEyeRegion,  LEye, face);
                        }
                        else
                        {
                            setMakeObjectPosition(face.RightEyeRegion,  LEye, face);
                        }
                    }
                    if (REye != null)
                    {
                        if (isFront)
                        {
                            setMakeObjectPosition(face.RightEyeRegion, REye, face);
                        }
                        else
                        {
                            setMakeObjectPosition(face.LeftEyeRegion, REye, face);
                        }
                    }
                }
                if (Nose != null)
                {
                    setMakeObjectPosition(face.NoseRegion, Nose, face);
                }
                if (Mouth != null)
                {
                    setMakeObjectPosition(face.MouthRegion, Mouth, face);
                }
            }
        }

        // 配置場所変更
        private void setMakeObjectPosition(AREffectClient.Face.RegionPoint[] regionPoint, GameObject targetObject, AREffectClient.Face targetFace)
        {
            // アスペクト比補正
            Vector2 pos = getTotalPosition(regionPoint);
            Vector2 center = Vector2.zero;
            // An empty region leaves the center at the origin instead of dividing by zero.
            if (regionPoint.Length > 0)
            {
                center = pos / regionPoint.Length;
            }
            center.x *= aspect;
            // Depth is 10 divided by the face height, so height 2 gives z 5 and a larger height
            // gives a smaller z. Height 0 gives z 0.
            targetObject.transform.position = new Vector3(center.x, center.y, targetFace.Size.y != 0.0f ? 10.0f / targetFace.Size.y : 0.0f);
        }
        private void setMakeObjectPosition(AREffectClient.Face.RegionPoint[] regionPoint1, AREffectClient.Face.RegionPoint[] regionPoint2, GameObject targetObject, AREffectClient.Face targetFace)
        {
            // アスペクト比補正
            Vector2 pos1 = getTotalPosition(regionPoint1);
            Vector2 pos2 = getTotalPosition(regionPoint2);
            Vector2 center = Vector2.zero;
            if (regionPoint1.Length > 0 || regionPoint2.Length > 0)
            {
                // Averages over all points of both sides, so the side with more points weighs
                // more. For example, 4 points summing to (2,2) and 2 summing to (1,1) give (3,3)/6
                // = (0.5,0.5).
                center = (pos1 + pos2) / (regionPoint1.Length + regionPoint2.Length);
            }
            center.x *= aspect;
            targetObject.transform.position = new Vector3(center.x, center.y, targetFace.Size.y == 0.0f ? 0.0f : 10.0f / targetFace.Size.y);
        }
        private Vector2 getTotalPosition(AREffectClient.Face.RegionPoint[] regionPoint)
        {
            Vector2 pos = Vector2.zero;
            foreach (AREffectClient.Face.RegionPoint point in regionPoint)
            {
                pos += point.Position;
            }
            return pos;
        }
    }
}
