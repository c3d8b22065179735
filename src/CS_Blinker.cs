/*
 * Makes this object's renderer colour pulse between two tints. SetState picks the tint pair and
 * the period, and Update animates the colour each frame while pState is not 0. State 0 stops the
 * pulse and sets the colour to white.
 */
using UnityEngine;

public class CS_Blinker : MonoBehaviour {

    [HideInInspector]
    public int pState;
    private float pDuration;
    private Color pStart;
    private Color pEnd;
    private Color color_off = Color.white;
    private Color color_bright_h = new Color(1.5f, 1.5f, 1.5f);
    private Color color_bright_m = new Color(1.3f, 1.3f, 1.2f);
    private Color color_dark = new Color(0.8f, 0.8f, 0.8f);

    // Use this for initialization
    void Start () {
        pState = 0;
    }
	
	// Update is called once per frame
	void Update () {
        if (pState != 0)
        {
            // PingPong rises from 0 to pDuration and falls back, and dividing by pDuration gives a
            // value from 0 to 1. For example, with pDuration 2 and Time.time 3, PingPong gives 1,
            // so the value is 0.5. One full pulse takes 2 * pDuration seconds.
            float value = Mathf.PingPong(Time.time, pDuration) / pDuration;
            GetComponent<Renderer>().material.color = Color.Lerp(pStart, pEnd, value);
        }
    }

    public void SetState(int theState)
    {
        pState = theState;
        switch (pState)
        { 
            // Update skips state 0, so the zero duration set here is never divided by.
            case 0:
                pDuration = 0;
                GetComponent<Renderer>().material.color = color_off;
                break;

            case 1: //低速ブリンクします「ゆっくりしてないで>>」
                pStart = color_dark;
                pEnd = color_bright_m;
                pDuration = 2;
                break;
            case 2: //高速ブリンクします　主にテアノに使います
                pStart = color_dark;
                pEnd = color_bright_h;
                pDuration = 2;
                break;


            // Short period: 0.3 s each way between the two bright tints.
            case 3: //状態高速ブリンク
                pStart = color_bright_m;
                pEnd = color_bright_h;
                pDuration = 0.3f;
                break;
            case 4: //状態通常ブリンク
                pStart = color_dark;
                pEnd = color_bright_h;
                pDuration = 0.7f;
                break;
        }
    }
}
