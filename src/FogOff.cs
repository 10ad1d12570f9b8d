using UnityEngine;

/// <summary>
/// Fog is off only while this camera renders. Afterwards it is restored to the value captured at
/// Start.
/// </summary>
public class FogOff : MonoBehaviour
{
    private bool doWeHaveFogInScene = false;

    // Use this for initialization
    private void Start()
    {
        doWeHaveFogInScene = RenderSettings.fog;
    }

    // turning fog off
    private void OnPreRender()
    {
        RenderSettings.fog = false;
    }

    // turning fog on
    private void OnPostRender()
    {
        RenderSettings.fog = this.doWeHaveFogInScene;
    }

}
