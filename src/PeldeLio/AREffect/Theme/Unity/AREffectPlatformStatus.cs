using System.Runtime.InteropServices;
using UnityEngine;

namespace PeldeLio.AREffect.Theme.Unity
{
    //AR detect status, written by AREffectPlatform.GetStatus
    [StructLayout(LayoutKind.Sequential)]
    internal struct AREffectPlatformStatus
    {
        public const int RegionCount = 7;
        public const int RegionPointCount = 4;
        public const int LandmarkMax = 100;

        public int CameraId;
        public bool FaceFound;
        public Vector2 FaceSize;
        //RegionPointCount points a region, in the order AREffectClient.Face lists them
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = RegionCount * RegionPointCount)]
        public Vector2[] RegionPoints;
        public int LandmarkCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = LandmarkMax)]
        public Vector3[] Landmarks;
    }
}
