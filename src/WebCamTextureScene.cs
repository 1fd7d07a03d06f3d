using UnityEngine;
using PrincessMirror;

/// <summary>
/// Sits on the photo quad. Shows the camera picture on the quad's material, scales the quad to the
/// frame size in world units and sets the orthographic main camera so the whole frame fits the
/// screen, centred.
/// </summary>
public class WebCamTextureScene : MonoBehaviour
{
    public WebCamTextureToMatHelper webCamTextureToMatHelper;

    /// <summary>
    /// The screen rect, in pixels from the bottom left, that the camera picture covers.
    /// </summary>
    public Rect areaRect;

    void Awake()
    {
        // Set here because the scene script reads the helper in its Start.
        webCamTextureToMatHelper = GetComponent<WebCamTextureToMatHelper>();
        if (webCamTextureToMatHelper == null)
        {
            webCamTextureToMatHelper = gameObject.AddComponent<WebCamTextureToMatHelper>();
        }
        areaRect = new Rect(0, 0, Screen.width, Screen.height);
    }

    void Start()
    {
        webCamTextureToMatHelper.OnInited = OnWebCamTextureToMatHelperInited;
        webCamTextureToMatHelper.Init();
    }

    private void OnWebCamTextureToMatHelperInited()
    {
        WebCamTexture webCamTexture = webCamTextureToMatHelper.GetWebCamTexture();
        float width = webCamTexture.width;
        float height = webCamTexture.height;

        GetComponent<Renderer>().material.mainTexture = webCamTexture;
        transform.localScale = new Vector3(width, height, 1);

        // The frame fills the screen's width or height, whichever it reaches first. Example: 640x480
        // on 1080x1920 is drawn 1080x810, from y 555.
        float widthScale = Screen.width / width;
        float heightScale = Screen.height / height;
        float scale = Mathf.Min(widthScale, heightScale);
        Camera.main.orthographicSize = Screen.height / scale / 2;
        areaRect = new Rect((Screen.width - width * scale) / 2, (Screen.height - height * scale) / 2, width * scale, height * scale);
    }

    public void OnChangeCameraButton()
    {
        webCamTextureToMatHelper.requestedIsFrontFacing = !webCamTextureToMatHelper.requestedIsFrontFacing;
    }
}
