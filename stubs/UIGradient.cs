// Stand-in for the UI gradient effect: it keeps its two colours (drawing them is the renderer's job).
using UnityEngine;

public class UIGradient : MonoBehaviour
{
    public Color m_color1 = Color.white;
    public Color m_color2 = Color.white;
}
