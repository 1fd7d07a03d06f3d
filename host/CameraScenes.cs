// The Selfie and Video scenes: the camera picture on a quad with the filter's blend view over it, the filter sets in a
// bottom panel, and each scene's own buttons.
using PrincessMirror;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Selfie()
    {
        GameObject canvas;
        RectTransform panel;
        var script = CameraScene<SelfieSceneScript>(out canvas, out panel);
        script.TakePhotoBtn = AdvancedButton(At("TakePhotoBtn", panel, Centre, new Vector2(0, -677), new Vector2(550, 550)));
        script.AlbumBtn = Button(At("AlbumBtn", panel, Centre, new Vector2(-366, -677), new Vector2(300, 300)));
        script.CloseFilter = Button(At("CloseFilter", panel, Centre, new Vector2(366, -677), new Vector2(300, 300)));
        var kacha = Fill("Kacha", panel);
        Image(kacha, false);
        kacha.gameObject.SetActive(false);
        script.Kacha = kacha;
        canvas.SetActive(true);
    }

    static void Video()
    {
        GameObject canvas;
        RectTransform panel;
        var script = CameraScene<VideoSceneScript>(out canvas, out panel);
        var recorder = new GameObject("VideoRecorder");
        script.vr = recorder.AddComponent<iVidCapPro>();
        script.capture = recorder.AddComponent<AndroidVideoCapture>();
        script.TakePhotoBtn = AdvancedButton(At("TakePhotoBtn", panel, Centre, new Vector2(0, -677), new Vector2(550, 550)));
        var progress = Fill("RecordProgress", script.TakePhotoBtn.rectTransform, -30, -30, -30, -30);
        script.RecordProgress = Image(progress, false);
        progress.gameObject.SetActive(false);
        var closeFilter = At("CloseFilter", panel, Centre, new Vector2(366, -677), new Vector2(300, 300));
        AdvancedButton(closeFilter);
        script.CloseFilter = closeFilter.GetComponent<Button>();
        // The video scene does not use its album button.
        script.AlbumBtn = Button(At("AlbumBtn", panel, Centre, new Vector2(-366, -677), new Vector2(300, 300)));
        script.AlbumBtn.gameObject.SetActive(false);
        script.BottomPanelBG = script.BottomPanel.Find("BottomPanelBG").GetComponent<Image>();
        script.FilterPart = (RectTransform)script.BottomPanel.Find("FilterPart");
        canvas.SetActive(true);
    }

    // What both camera scenes hold: camera, photo quad, blend view, back and switch-camera buttons, and the bottom
    // panel with its background, the two filter sets of five icons in a paged scroll, and the label that moves it.
    static T CameraScene<T>(out GameObject canvas, out RectTransform panel) where T : FilterCameraSceneScript
    {
        MainCamera();
        EventSystemObject();
        var quad = MeshObject("PhotoQuad", 0);
        quad.AddComponent<WebCamTextureToMatHelper>();
        quad.AddComponent<WebCamTextureScene>();
        var blend = MeshObject("BlendView", -1);
        var overlay = new GameObject("DecoratePart").AddComponent<TrackedMeshOverlay>();

        panel = Canvas(out canvas);
        var script = Fill(typeof(T).Name.Replace("Script", string.Empty), panel).gameObject.AddComponent<T>();
        script.PhotoQuadMesh = quad.GetComponent<MeshRenderer>();
        script.BlendView = blend.GetComponent<MeshRenderer>();
        script.DecoratePartPrefabs = overlay;
        script.BackBtn = Button(At("BackBtn", panel, TopLeft, new Vector2(200, -200), new Vector2(260, 260)));
        script.SwitchCameraBtn = Button(At("SwitchCameraBtn", panel, TopRight, new Vector2(-200, -200), new Vector2(260, 260)));

        var bottomPanel = BottomStrip("BottomPanel", panel, 1200);
        Image(Fill("BottomPanelBG", bottomPanel));
        var filterPart = Fill("FilterPart", bottomPanel);
        var scroll = Node("FilterScroll", filterPart, Vector2.zero, new Vector2(1, 0), Bottom, new Vector2(0, 40), new Vector2(0, 452));
        var content = PagedScroll(scroll);
        for (int set = 0; set < 2; set++)
        {
            var page = Node("FilterSet" + set, content, TopLeft, TopLeft, TopLeft, Vector2.zero, new Vector2(2160, 452));
            Grid(page);
            var filterSet = page.gameObject.AddComponent<FilterSetScript>();
            filterSet.Items = new FilterIconScript[FilterSetScript.FilterCount];
            for (int i = 0; i < filterSet.Items.Length; i++)
                filterSet.Items[i] = LockItem<FilterIconScript>("FilterIcon" + (set * FilterSetScript.FilterCount + i), page);
        }
        script.BottomPanel = bottomPanel;
        script.LabelScript = Label(bottomPanel, -700);
        return script;
    }

    // A mesh in front of the camera at depth z, with a material of its own.
    static GameObject MeshObject(string name, float z)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(0, 0, z);
        go.AddComponent<MeshFilter>().mesh = new Mesh { name = "Quad" };
        go.AddComponent<MeshRenderer>().sharedMaterial = NewMaterial(name);
        return go;
    }

    // A plain material of that name. No asset of the quad's own materials ships, and the engine stand-in makes a
    // material only from another one, so this copies a filter material and renames the copy.
    static Material NewMaterial(string name)
    {
        return new Material(Resources.Load<Material>(C.GetMaterialPath("Filter_Sunny"))) { name = name };
    }
}
