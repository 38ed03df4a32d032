/*
 * Draws one object per landmark in the recognition result each frame, each cloned from a single
 * base prefab. Clones are created on demand and kept in landmarkList. Surplus clones are hidden by
 * scaling them to zero instead of being destroyed. SetShow toggles every existing clone active or
 * inactive and stops the per-frame update while hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldeLio.AREffect.Theme.Unity
{
    //ランドマークを描画するコントローラー
    //ベースプレハブが一つで、そのプレハブを生成して設定を変更
    public class LandmarksController : MonoBehaviour
    {
        private List<GameObject> landmarkList = new List<GameObject>();    //描画オブジェクト
        private bool showFlag;   //描画するかどうか

        public AREffectClient Client;
        public GameObject LandmarkObject;    //描画用オブジェクトのベース
        public GUIText DebugText;

        public bool IsShow
        {
            get { return showFlag; }
        }

        // Use this for initialization
        void Start()
        {
            //リストをクリア
            landmarkList = new List<GameObject>();
            showFlag = true;
        }

        // Update is called once per frame
        void Update()
        {
            //認識結果から、ランドマークの描画情報を更新する

            //ランドマークの数
            int find_num = Client.RecognitionResult.LandmarkCount;
            if (showFlag)
            {
                //ランドマーク数描画数を調整する
                //RecognitionResultのランドマーク数が減っていれば、実際の表示数も
                //前フレームより減らすため、ランドマーク数の差分だけ表示を消すよう
                //にしている
                //だからといって、new/Destroyを繰り返すとCPU負荷やメモリ領域確保を
                //繰り返すことになるためここでは非表示にするだけで追加削除は行わない
                for (int i = find_num; i < landmarkList.Count; ++i)
                {
                    // Landmarks beyond this frame's count keep their object but shrink to zero
                    // scale. For example, with 5 objects and 3 landmarks, indexes 3 and 4 are
                    // hidden.
                    landmarkList[i].transform.localScale = Vector3.zero;
                }
                for (int i = 0; i < find_num; ++i)
                {
                    //ランドマークの位置
                    Vector3 pos = Client.RecognitionResult.Landmarks[i].Position;

                    // The list only grows, by one clone per new index, so index i is valid after
                    // this block.
                    if (i >= landmarkList.Count)
                    {
                        //描画物を生成しリストに登録
                        GameObject targetObject = (GameObject)Instantiate(LandmarkObject);
                        targetObject.transform.parent = transform;
                        targetObject.SetActive(true);
                        landmarkList.Add(targetObject);
                    }
                    //描画物の位置・大きさ調整して表示
                    landmarkList[i].transform.position = pos * Client.WorldScale;
                    landmarkList[i].transform.localScale = Vector3.one;
                }
            }
        }

        public void SetShow(bool show)
        {
            foreach (GameObject go in landmarkList)
            {
                go.SetActive(show);
            }
            showFlag = show;
        }


    }
}
