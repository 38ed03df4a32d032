/*
 * Shared helpers. Messages are delivered to an IReceiver component, and effectors are found by
 * walking up parent transforms. Layers are applied recursively to descendants. Reset state is
 * counted through two static counters on AREffectClient: ResetRequested is decremented as each
 * request is handled, and ResetNum counts registered listeners.
 */
using UnityEngine;

namespace PeldeLio.AREffect.Theme.Unity
{
    //Util.SendMessageの受信者が継承するインタフェース
    public interface IReceiver {
        //senderが送信した、messageとparamを受信者に渡してシステムが呼び出す
        //sender 呼び出し元オブジェクト
        //message 文字列、呼出元と受け側で取り決め
        //param 浮動小数点の配列
        void OnReceiveMessage(GameObject sender, string message, float[] param);
    }

    //IReceiverを継承したクラスへのメッセージ送信などの共通処理
    public class Util
    {
        public const string MsgHitString = "TouchHit";

        //継承したクラスのOnReceiveMessageを呼ぶ
        //targetからIReceiverを探して、なければ終了
        public static void SendMessage(GameObject sender, GameObject target, string message, params float[] param)
        {
            // Only components on target itself are searched, not its children.
            IReceiver receiver = (IReceiver)target.GetComponent(typeof(IReceiver));
            //あれば、受付側のOnReceiveMessageを呼ぶ
            if (receiver != null)
            {
                receiver.OnReceiveMessage(sender, message, param);
            }
        }

        //親オブジェクト内のeffector検索
        public static AREffectEffector SearchParentEffector(Transform trns)
        {
            // The search starts at the parent, so an effector on trns itself is skipped; the
            // nearest ancestor wins.
            for (Transform par = trns.transform.parent; par != null; par = par.parent)
            {
                AREffectEffector effector = par.GetComponent<AREffectEffector>();

                if (effector != null)
                {
                    return effector;
                }
            }
            return null;
        }

        public static void setChildLayer(GameObject obj, int layer)
        {
            // obj's own layer is left unchanged; only descendants are set, depth first.
            int childCount = obj.transform.childCount;

            for (int i = 0; i < childCount; i++)
            {
                GameObject go = obj.transform.GetChild(i).gameObject;

                if (go.layer != layer)
                {
                    go.layer = layer;
                }
                //あれば再帰
                if (go.transform.childCount > 0)
                {
                    setChildLayer(go, layer);
                }
            }
        }

        public static void RegisterResetListener()
        {
            AREffectClient.ResetNum += 1;
        }

        public static void UnRegisterResetListener()
        {
            AREffectClient.ResetNum -= 1;
        }

        public static bool IsResetted()
        {
            // True as long as any request is still unconsumed.
            return AREffectClient.ResetRequested > 0;
        }

        public static void SetResetProcessed()
        {
            // Each call consumes one request.
            AREffectClient.ResetRequested -= 1;
        }

        public static float GetAspect()
        {
            // For example, 1920 by 1080 gives about 1.78; a height of zero gives infinity or NaN
            // under float division.
            return ((float)Screen.width) / ((float)Screen.height);
        }
    }
}
