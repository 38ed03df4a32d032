// Stand-in for the AR camera app's platform on the phone, with its camera and recognition engine, which
// can't be had here: it keeps the standard-UI flag and hands the client what the host (the example and the
// tests) gives it: the camera, the face found, the landmarks and the app's events. The lifecycle and draw
// callbacks do nothing.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace PeldeLio.AREffect.Theme.Unity
{
    public class AREffectPlatformEditor : AREffectPlatform
    {
        public static AREffectPlatformEditor Current;

        public bool StandardUIEnabled = true;

        private readonly Queue<AREffectClient.AREffectEvent.Type> events = new Queue<AREffectClient.AREffectEvent.Type>();
        private AREffectPlatformListner listner;
        private AREffectPlatformStatus status;
        private bool initialized;

        public AREffectPlatformEditor()
        {
            Current = this;
            status.RegionPoints = new Vector2[AREffectPlatformStatus.RegionCount * AREffectPlatformStatus.RegionPointCount];
            status.Landmarks = new Vector3[AREffectPlatformStatus.LandmarkMax];
        }

        public void SwitchCamera(int cameraId)
        {
            status.CameraId = cameraId;
        }

        // The points of the face's regions, in the order AREffectClient.Face lists them.
        public void GiveFace(Vector2 size, Vector2[] points)
        {
            status.FaceFound = true;
            status.FaceSize = size;
            Array.Clear(status.RegionPoints, 0, status.RegionPoints.Length);
            points.CopyTo(status.RegionPoints, 0);
        }

        public void LoseFace()
        {
            status.FaceFound = false;
        }

        public void GiveLandmarks(Vector3[] points)
        {
            status.LandmarkCount = points.Length;
            points.CopyTo(status.Landmarks, 0);
        }

        public void QueueEvent(AREffectClient.AREffectEvent.Type type)
        {
            events.Enqueue(type);
        }

        public void SetClient(AREffectClient client) { }
        void AREffectPlatform.SetListner(AREffectPlatformListner listner) { this.listner = listner; }
        public void SetTermsOfUse(string termsOfUse) { }
        public void SetEula(string eula) { }
        public void SetHashTag(string hashTag) { }
        public void OnCreate() { }
        public void OnDisable() { }
        public void OnDestroy() { }
        public void OnSurfaceCreated() { }
        public void OnSurfaceChanged(int width, int height) { }
        public void OnDestroySurface() { }
        public void OnPreUpdate() { }
        public void OnUpdate() { }
        public void OnSync() { }
        public void OnStartDraw() { }
        public void OnEndDraw() { }

        public void GetStatus(IntPtr ptr)
        {
            Marshal.StructureToPtr(status, ptr, false);
        }

        public bool IsStandardUIEnabled()
        {
            return StandardUIEnabled;
        }

        public void SetStandardUIEnabled(bool value)
        {
            StandardUIEnabled = value;
        }

        public void HandleEvent()
        {
            if (!initialized)
            {
                initialized = true;
                listner.OnInit();
            }
            while (events.Count > 0)
            {
                listner.OnEvent(events.Dequeue());
            }
        }
    }
}
