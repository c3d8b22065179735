/*
 * Keeps one UI canvas alive across scene loads. Awake marks it persistent, subscribes to
 * sceneLoaded and creates the menu once. Each loaded scene then changes the UI by its name: the
 * load scene hides the menu buttons and removes the title or display. The title and play scenes
 * show the buttons and add their own GUI prefab as a child. SwitchRenderModeToSSC switches between
 * camera and overlay rendering outside the play scene, and pSSC_on keeps repeated calls from doing
 * the work twice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CS_Canvas : MonoBehaviour {
    public GameObject Pf_GUI_Menu;
    public GameObject Pf_GUI_Title;
    public GameObject Pf_GUI_Display;
    [HideInInspector]
    public CS_GUI_Menu pGUI_Menu;
    [HideInInspector]
    public CS_GUI_Title pGUI_Title;
    [HideInInspector]
    public CS_GUI_Display pGUI_Display;

    private float yokoScale;
    private bool pSSC_on;
    private CS_ValueHolder gValueHolder;

    // Use this for initialization
    void Awake () {
        // The canvas survives scene changes, so the menu made here is created only once per run.
        DontDestroyOnLoad(transform.gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;

        GameObject g = Instantiate(Pf_GUI_Menu, new Vector3(0, 0, 0), Quaternion.identity);
        g.transform.SetParent(transform);
        g.transform.localPosition = new Vector3 (0f, 0, 0);
        g.transform.localScale = new Vector3(1, 1, 1);
        pGUI_Menu = g.GetComponent<CS_GUI_Menu>();

        pSSC_on = false;

    }

    void Start()
    {
        // gValueHolder stays null if no object is tagged "ValueHolder"; only a warning is printed.
        GameObject g = GameObject.FindWithTag("ValueHolder");
        if(g == null)
        {
            print("WARNING:CANVAS CANNOT find ValueHolder!!!!!");

        }
        else
        {
            gValueHolder = g.GetComponent<CS_ValueHolder>();
        }
        // Horizontal scale given to the title and display children; it is left at 1.0 here.
        yokoScale = 1.0f;
    }

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// The references are set to null after DeleteMe, so later null checks treat those panels as
    /// gone.
    /// </summary>
    public void ClearUI()
    {
        pGUI_Menu.SetButtons(false);
        if (pGUI_Title != null) { pGUI_Title.DeleteMe(); pGUI_Title = null; }
        if (pGUI_Display != null) { pGUI_Display.DeleteMe(); pGUI_Display = null; }
    }

    //シーンが呼ばれたときに呼ばれる関数
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        string sceneName = scene.name;
        print("レベルが呼ばれた。シーン名は" + sceneName);

        GameObject g;
        switch (sceneName)
        {
            case "SceneLoad": //ロード画面：メニュー画面が出ません。
                ClearUI();
                break;
         
            case "SceneTitle": //タイトル画面
                pGUI_Menu.SetButtons(true);
                g = Instantiate(Pf_GUI_Title, new Vector3(0, 0, 0), Quaternion.identity);
                g.transform.SetParent(transform);
                g.transform.localPosition = new Vector3(0, 0, 0);
                g.transform.localScale = new Vector3(yokoScale, 1, 1);
                pGUI_Title = g.GetComponent<CS_GUI_Title>();

                // The new child is added last. Moving the menu to index 1 places it after the
                // first child, and later siblings in a UI hierarchy draw on top.
                pGUI_Menu.transform.SetSiblingIndex(1);
                break;

            case "ScenePlay": //ゲーム進行中画面 ：メニューボタンを出す。
                pGUI_Menu.SetButtons(true);

                g = Instantiate(Pf_GUI_Display, new Vector3(0, 0, 0), Quaternion.identity);
                g.transform.SetParent(transform);
                g.transform.localPosition = new Vector3(0, 0, 0);
                g.transform.localScale = new Vector3(yokoScale, 1, 1);
                pGUI_Display = g.GetComponent<CS_GUI_Display>();

                pGUI_Menu.transform.SetSiblingIndex(1);
                break;
        }
    }

    //カメラに映すか、スクリーン占拠でつくるかを選べます
    public void SwitchRenderModeToSSC(bool theOn)
    {
        //プレイシーンでの対応不要
        string sceneName = SceneManager.GetActiveScene().name;
        // Calls made in ScenePlay are ignored, whatever the requested mode.
        if (sceneName != "ScenePlay")
        {
            if (theOn)
            {
                if (!pSSC_on)
                {
                    pSSC_on = true;
                    GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
                    // The camera tagged "MainCamera" becomes the canvas's worldCamera for
                    // camera-space rendering.
                    GameObject cam = GameObject.FindWithTag("MainCamera");
                    Camera c = cam.GetComponent<Camera>();
                    GetComponent<Canvas>().worldCamera = c;
                }
            }

            else
            {
                if (pSSC_on)
                {
                    pSSC_on = false;
                    GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
                }
            }
        }
    }

}
