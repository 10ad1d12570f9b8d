using System.Collections;
using UnityEngine;
using System.IO;
using TMPro;
using UnityEngine.UI;

public class TakeScreenshot : MonoBehaviour
{
    public static TakeScreenshot Instance;
    public GameObject VirtualCamera;
    public RenderTexture VirtualScreen;
    public TextMeshProUGUI Scores;
    void Awake()
    {
        Instance = this;
    }
    public string GetPath()
    {
        return Application.persistentDataPath + "/FootBallHop.png";
    }
    public void TakeScreen()
    {
        StartCoroutine(NewScreenshotEncode());
    }
    IEnumerator NewScreenshotEncode()
    {
        VirtualCamera.transform.parent.gameObject.SetActive(true);
        string FullFileAddress = GetPath();

        VirtualCamera.SetActive(true);
        Scores.text = Game.Instance.Scores.ToString();
        yield return new WaitForEndOfFrame();

        RenderTexture.active = VirtualScreen;

        Texture2D texture = new Texture2D(VirtualScreen.width, VirtualScreen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);

        byte[] bytes = texture.EncodeToPNG();
        RenderTexture.active = null;

        File.WriteAllBytes(FullFileAddress, bytes);


        Debug.Log(FullFileAddress);

        VirtualCamera.SetActive(false);
        VirtualCamera.transform.parent.gameObject.SetActive(false);
        DestroyObject(texture);

        string Link = string.Empty;
#if UNITY_IOS
        Link = "https://apps.apple.com/by/app/football-hop/id1449756426";
#elif UNITY_ANDROID
        Link = @"https://play.google.com/store/apps/details?id=com.minetec.footballhop";
#endif

        new NativeShare()
           .AddFile(GetPath())
           .SetSubject("FootBallHop!")
           .SetTitle("FootBallHop!")
           .SetText($"You can beat my score {Scores.text} in #FootBallHop ?! Try: {Link}")
           .Share();
    }
}
