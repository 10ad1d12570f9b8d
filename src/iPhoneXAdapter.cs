/*
 * Picks compact or normal UI sizes once at start. Tall screens above a 2:1 height-to-width ratio,
 * or SimulateX, get 120-unit icons and lines scaled to 0.87. Others get 135 and 1. For example,
 * 2436×1125 gives about 2.17, which is compact.
 */
using UnityEngine;

public class iPhoneXAdapter : MonoBehaviour 
{
    public bool SimulateX;
    public RectTransform[] Icons, Lines;
	void Start ()
    {
        // The float cast matters: with integer division, 2436/1125 gives 2, which is not above 2.
        if (SimulateX || (float)Screen.height / Screen.width > 2) IsX();
        else IsNoX();
    }
	void IsX()
    {
        int NewSize = 120;
        float NewLineScale = 0.87f;

        for (int i = 0; i < Icons.Length; i++)
            Icons[i].sizeDelta = new Vector2(NewSize, NewSize);
        for (int i = 0; i < Lines.Length; i++)
            Lines[i].localScale = new Vector2(NewLineScale, NewLineScale);
    }
    void IsNoX()
    {

        int NewSize = 135;
        float NewLineScale = 1f;

        for (int i = 0; i < Icons.Length; i++)
            Icons[i].sizeDelta = new Vector2(NewSize, NewSize);
        for (int i = 0; i < Lines.Length; i++)
            Lines[i].localScale = new Vector2(NewLineScale, NewLineScale);
    }
}
