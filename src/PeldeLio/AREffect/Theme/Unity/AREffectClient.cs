/*
 * Joins the theme to the AR platform. Awake allocates an unmanaged buffer for the status struct,
 * creates an AREffectPlatformEditor, registers itself as client and listener, passes the three
 * texts and calls OnCreate. Each Update runs the platform's update and event handling, then copies
 * the status through the buffer into CameraId, TargetFace and a new RecognitionResult for other
 * scripts to read. The render callbacks bracket each draw with the platform's calls, OnEvent
 * records resets and forwards events to EventListener, and OnDestroy releases the platform and
 * frees the buffer.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

namespace PeldeLio.AREffect.Theme.Unity
{
    //On the main camera: joins the theme to the AR camera app through its platform
    public class AREffectClient : MonoBehaviour, AREffectPlatformListner
    {
        public interface IEventListener
        {
            void OnEvent(AREffectEvent ev);
        }

        public class AREffectEvent
        {
            public enum Type
            {
                MenuButtonPressed,
                Reset
            }

            public Type EventType;

            public AREffectEvent(Type type)
            {
                EventType = type;
            }
        }

        public class Face
        {
            public class RegionPoint
            {
                public Vector2 Position;
            }

            public Vector2 Size;
            public RegionPoint[] LeftEyebrowRegion;
            public RegionPoint[] RightEyebrowRegion;
            public RegionPoint[] LeftEyeRegion;
            public RegionPoint[] RightEyeRegion;
            public RegionPoint[] NoseRegion;
            public RegionPoint[] NoseTopRegion;
            public RegionPoint[] MouthRegion;
        }

        public class Landmark
        {
            public Vector3 Position;
        }

        public class Recognition
        {
            public int LandmarkCount;
            public Landmark[] Landmarks = new Landmark[0];
        }

        /// <summary>
        /// These statics are shared by every instance. Awake zeroes them, and a Reset event copies
        /// ResetNum into ResetRequested.
        /// </summary>
        public static int ResetNum;
        public static int ResetRequested;

        /// <summary>
        /// These three are read only in Awake, when they are passed to the platform.
        /// </summary>
        public string TermsOfUse = "";
        public string Eula = "";
        public string HashTag = "";
        public float WorldScale = 1.0f;
        public IEventListener EventListener;

        private AREffectPlatform platform;
        /// <summary>
        /// The buffer is allocated once in Awake, reused by every Update and freed in OnDestroy.
        /// </summary>
        private IntPtr statusPtr;

        public bool Enabled { get; private set; }
        public int CameraId { get; private set; }
        public Face TargetFace { get; private set; }
        public Recognition RecognitionResult { get; private set; } = new Recognition();

        public bool StandardUIEnabled
        {
            // This works only once Awake has created the platform; before that, platform is null.
            get { return platform.IsStandardUIEnabled(); }
            set { platform.SetStandardUIEnabled(value); }
        }

        void Awake()
        {
            //Reset listeners are counted for this scene only
            ResetNum = 0;
            ResetRequested = 0;
            // SizeOf counts the by-value arrays inline: 28 Vector2 region points and 100 Vector3
            // landmarks.
            statusPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AREffectPlatformStatus)));
            platform = new AREffectPlatformEditor();
            platform.SetClient(this);
            platform.SetListner(this);
            platform.SetTermsOfUse(TermsOfUse);
            platform.SetEula(Eula);
            platform.SetHashTag(HashTag);
            platform.OnCreate();
        }

        void OnDisable()
        {
            platform.OnDisable();
        }

        void OnDestroy()
        {
            platform.OnDestroy();
            Marshal.FreeHGlobal(statusPtr);
        }

        public void OnSurfaceCreated()
        {
            platform.OnSurfaceCreated();
        }

        public void OnSurfaceChanged(int width, int height)
        {
            platform.OnSurfaceChanged(width, height);
        }

        public void OnDestroySurface()
        {
            platform.OnDestroySurface();
        }

        /// <summary>
        /// Unity calls these on scripts of a rendering camera: pre-update and start-draw run before
        /// this camera renders, sync and end-draw after it.
        /// </summary>
        void OnPreRender()
        {
            platform.OnPreUpdate();
            platform.OnStartDraw();
        }

        void Update()
        {
            platform.OnUpdate();
            platform.HandleEvent();

            //AR Engine status
            platform.GetStatus(statusPtr);
            // GetStatus fills the buffer, and PtrToStructure copies it into a managed struct,
            // arrays included.
            AREffectPlatformStatus status = (AREffectPlatformStatus)Marshal.PtrToStructure(statusPtr, typeof(AREffectPlatformStatus));

            CameraId = status.CameraId;
            // TargetFace is cleared every frame, so a lost face reads as null, and
            // AREffectEffector hides its children then.
            TargetFace = null;
            if (status.FaceFound)
            {
                TargetFace = new Face
                {
                    Size = status.FaceSize,
                    LeftEyebrowRegion = getRegion(status, 0),
                    RightEyebrowRegion = getRegion(status, 1),
                    LeftEyeRegion = getRegion(status, 2),
                    RightEyeRegion = getRegion(status, 3),
                    NoseRegion = getRegion(status, 4),
                    NoseTopRegion = getRegion(status, 5),
                    MouthRegion = getRegion(status, 6)
                };
            }
            Recognition result = new Recognition();
            result.LandmarkCount = status.LandmarkCount;
            // Only the first LandmarkCount of the 100 slots are used. Take stops at the array's
            // end, and a count of zero or less gives an empty array.
            result.Landmarks = status.Landmarks.Take(status.LandmarkCount).Select(p => new Landmark { Position = p }).ToArray();
            // The result is built in full before it replaces RecognitionResult.
            RecognitionResult = result;
        }

        void OnPostRender()
        {
            platform.OnSync();
            platform.OnEndDraw();
        }

        public void OnInit()
        {
            Enabled = true;
        }

        public void OnEvent(AREffectEvent.Type type)
        {
            if (type == AREffectEvent.Type.Reset)
            {
                // With ResetNum at 3, a Reset sets ResetRequested to 3.
                ResetRequested = ResetNum;
            }
            // Without a listener, the event is dropped after the reset count is recorded.
            if (EventListener != null)
            {
                EventListener.OnEvent(new AREffectEvent(type));
            }
        }

        //Capture and video belong to the app's recorder and renderer, not to the theme: nothing to do
        public void OnCaptureStart(int width, int height) { }
        public void OnCaptureFrame() { }
        public void OnCaptureEnd() { }
        public int OnVideoStart() { return 0; }
        public void OnVideoEnd() { }

        private Face.RegionPoint[] getRegion(AREffectPlatformStatus status, int region)
        {
            // Region r covers points r*4 to r*4+3 of the 28, so region 6, the mouth, is points 24
            // to 27.
            return status.RegionPoints
                .Skip(region * AREffectPlatformStatus.RegionPointCount)
                .Take(AREffectPlatformStatus.RegionPointCount)
                .Select(p => new Face.RegionPoint { Position = p })
                .ToArray();
        }
    }
}
