/*
 * Swaps the textures on this object's renderer. SetTexture can first replace the material with
 * "mtr_vinyl" and a normal map. It then loads the main texture from Resources into pTexture. On
 * the next frame, Update assigns that texture to every material on the renderer and clears
 * pTexture, so each call is applied once.
 */
using UnityEngine;

public class CS_ChangeTexture : MonoBehaviour {
    private Texture pTexture;

    // Use this for initialization
    void Start () {
	
    }
	
    // Update is called once per frame
    void Update () {
        //テクスチャがまだあったら変更する
        if(pTexture != null)
        {
            // Every material slot on the renderer gets the same texture.
            for(int i = 0; i < gameObject.GetComponent<Renderer>().materials.Length; i++)
            {
                Material mat = gameObject.GetComponent<Renderer>().materials[i];
                if (mat.mainTexture != null) { mat.mainTexture = null; }
                mat.mainTexture = pTexture;
            }
            //変更したのでテクスチャは消す
            pTexture = null;            
        }
    }

    public void SetTexture(string theTexturePath, string theNormalPath)
    {
        //通常マップがあったら変更する
        if(theNormalPath != string.Empty)
        {
            //マテリアルを生成
            Material mat = (Material)Resources.Load("mtr_vinyl", typeof(Material));
            //自分のマテリアルに指定
            GetComponent<Renderer>().material = mat;
            //法線マップに指定
            string normalPath = "Texture/normal/" + theNormalPath;
            Texture myt2d = (Texture)Resources.Load(normalPath, typeof(Texture));
            GetComponent<Renderer>().material.SetTexture("_BumpMap", myt2d);
            //通常環境はこの見かけをつかいます
            GetComponent<Renderer>().material.SetFloat("_Glossiness", 0.6f); //0.5だとお肌に近い？
            GetComponent<Renderer>().material.SetFloat("_Metallic", 0.1f); //metallicはお肌だと0とかだが、テレビだと0.2とか。アルミ箔とかだと0.9とか
        }

        // A texture still in pTexture was never applied; this happens when SetTexture runs twice
        // before an Update.
        if (pTexture != null)
        {
            //古いテクスチャをアンロードする。 なんか認識してないことが多そうで、あんま効果ないかも
            Resources.UnloadAsset(pTexture);
            pTexture = null;
            print("ChangeTexture:テクスチャをアンロードしましたよん。通常ここには来ないはず");
        }
        Resources.UnloadUnusedAssets(); //使ってないアセットをアンロード。上とダブって意味ないかも。

        //新しいものをロードしてセット
        string texturePath = "Texture/" + theTexturePath;
        // Path is relative to a Resources folder, under "Texture/".
        pTexture = (Texture)Resources.Load(texturePath, typeof(Texture));
        //同じものを使いまわせるように、Textureだけ保存しておき、毎フレーム見に来る
    }

    //終了時に念のためにテクスチャ消す処理
    void OnDestroy()
    {
        // Unloads a pending texture that Update has not applied yet.
        Resources.UnloadAsset(pTexture);
        pTexture = null;
    }
}
