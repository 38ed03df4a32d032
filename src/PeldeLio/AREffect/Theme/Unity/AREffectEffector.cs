using UnityEngine;

namespace PeldeLio.AREffect.Theme.Unity
{
    //Keeps its children on the visible layer while a face is found
    public class AREffectEffector : MonoBehaviour
    {
        public const int VisibleLayer = 8;
        public const int HiddenLayer = 9;

        public AREffectClient.Face TargetFace;

        private AREffectClient client;

        void Start()
        {
            client = Camera.main.GetComponent<AREffectClient>();
        }

        void Update()
        {
            TargetFace = client.TargetFace;
            Util.setChildLayer(this.gameObject, TargetFace != null ? VisibleLayer : HiddenLayer);
        }
    }
}
