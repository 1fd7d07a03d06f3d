// The app's scenes as the Unity player would load them: one builder a scene makes the objects its scripts bind or look up.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // Every screen lies on a PanelScalar of ScalarValue 2: panel units are 2160x3840 over the 1080x1920 screen.
    const float Scalar = 2f;
    static readonly Vector2 PanelSize = new Vector2(2160, 3840);
    static readonly Vector2 Centre = new Vector2(0.5f, 0.5f);
    static readonly Vector2 Top = new Vector2(0.5f, 1f);
    static readonly Vector2 Bottom = new Vector2(0.5f, 0f);
    static readonly Vector2 TopLeft = new Vector2(0f, 1f);
    static readonly Vector2 TopRight = new Vector2(1f, 1f);

    public static void Register()
    {
        Player.RegisterScene("Launch", Launch);
        Player.RegisterScene("Home", Home);
        Player.RegisterScene("Selfie", Selfie);
        Player.RegisterScene("Video", Video);
        Player.RegisterScene("PhotoEdit", PhotoEdit);
        Player.RegisterScene("SaveAndShare", SaveAndShare);
        Player.RegisterScene("Comic", Comic);
    }

    // The main camera: orthographic, size 5, with the screenshot script.
    static Camera MainCamera()
    {
        var camera = SceneCamera("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.AddComponent<GrabFaceScript>();
        return camera;
    }

    // Launch and Comic stay loaded while the scene they lead to starts, so their camera is not tagged MainCamera:
    // Camera.main would find it first when the Selfie or Video scene fits its own camera to the picture.
    static Camera SceneCamera(string name = "Camera")
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(0, 0, -10);
        var camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5;
        return camera;
    }

    static void EventSystemObject()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    // The Canvas root and its PanelScalar. The root stays inactive until the builder activates it, so the scripts
    // under it wake with their fields set, as after a scene load.
    static RectTransform Canvas(out GameObject canvas, out PanelScalar panelScalar)
    {
        canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.SetActive(false);
        canvas.AddComponent<Canvas>();
        var panel = Node("PanelScalar", canvas.transform, Centre, Centre, Centre, Vector2.zero, PanelSize);
        panel.localScale = new Vector3(1 / Scalar, 1 / Scalar, 1);
        panelScalar = panel.gameObject.AddComponent<PanelScalar>();
        panelScalar.ScalarValue = Scalar;
        return panel;
    }

    static RectTransform Canvas(out GameObject canvas)
    {
        PanelScalar panelScalar;
        return Canvas(out canvas, out panelScalar);
    }

    static RectTransform Node(string name, Transform parent, Vector2 anchorMin, Vector2 anchorMax, Vector2 pivot, Vector2 position, Vector2 size)
    {
        var go = new GameObject(name, typeof(RectTransform));
        var rt = (RectTransform)go.transform;
        rt.SetParent(parent, false);
        rt.anchorMin = anchorMin;
        rt.anchorMax = anchorMax;
        rt.pivot = pivot;
        rt.sizeDelta = size;
        rt.anchoredPosition = position;
        return rt;
    }

    // A node of that size, centred on its anchor point.
    static RectTransform At(string name, Transform parent, Vector2 anchor, Vector2 position, Vector2 size)
    {
        return Node(name, parent, anchor, anchor, Centre, position, size);
    }

    // A node stretched over its parent, its edges moved in by the given margins.
    static RectTransform Fill(string name, Transform parent, float left = 0, float bottom = 0, float right = 0, float top = 0)
    {
        var rt = Node(name, parent, Vector2.zero, Vector2.one, Centre, Vector2.zero, Vector2.zero);
        rt.offsetMin = new Vector2(left, bottom);
        rt.offsetMax = new Vector2(-right, -top);
        return rt;
    }

    // A strip along the bottom of its parent, hanging from its top edge (pivot at the top).
    static RectTransform BottomStrip(string name, Transform parent, float height)
    {
        return Node(name, parent, Vector2.zero, new Vector2(1, 0), Top, new Vector2(0, height), new Vector2(0, height));
    }

    // A strip along the top of its parent.
    static RectTransform TopStrip(string name, Transform parent, float height)
    {
        return Node(name, parent, TopLeft, TopRight, Top, Vector2.zero, new Vector2(0, height));
    }

    static Image Image(RectTransform rt, bool raycastTarget = true)
    {
        var image = rt.gameObject.AddComponent<Image>();
        image.raycastTarget = raycastTarget;
        return image;
    }

    static RawImage RawImage(RectTransform rt, bool raycastTarget = true)
    {
        var image = rt.gameObject.AddComponent<RawImage>();
        image.raycastTarget = raycastTarget;
        return image;
    }

    static Button Button(RectTransform rt)
    {
        Image(rt);
        return rt.gameObject.AddComponent<Button>();
    }

    static AdvancedButton AdvancedButton(RectTransform rt)
    {
        return rt.gameObject.AddComponent<AdvancedButton>();
    }

    // An icon of a filter set or sticker page: an image button with its selection and lock marks.
    static T LockItem<T>(string name, Transform parent) where T : LockItemScript
    {
        var rt = At(name, parent, TopLeft, Vector2.zero, new Vector2(200, 200));
        Button(rt);
        Image(Fill("selectIcon", rt, -10, -10, -10, -10), false);
        Image(At("lockIcon", rt, TopRight, new Vector2(-40, -40), new Vector2(60, 60)), false);
        return rt.gameObject.AddComponent<T>();
    }

    // Makes rt a paged ScrollRect with ScrollSnapRect: a viewport (a mask) over the content the pages go in.
    static RectTransform PagedScroll(RectTransform rt)
    {
        var scroll = rt.gameObject.AddComponent<ScrollRect>();
        var viewport = Fill("Viewport", rt);
        Image(viewport).color = Color.clear;
        viewport.gameObject.AddComponent<Mask>();
        var content = Node("Content", viewport, TopLeft, TopLeft, TopLeft, Vector2.zero, Vector2.zero);
        scroll.viewport = viewport;
        scroll.content = content;
        scroll.vertical = false;
        rt.gameObject.AddComponent<ScrollSnapRect>();
        return content;
    }

    // A page of icons laid out by a GridLayoutGroup in rows of five.
    static GridLayoutGroup Grid(RectTransform page)
    {
        var grid = page.gameObject.AddComponent<GridLayoutGroup>();
        grid.spacing = new Vector2(20, 20);
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        grid.constraintCount = 5;
        return grid;
    }

    // The control panel that follows the selected sticker or face, on top of the screen. It sits right under the
    // Canvas, where local units are screen pixels from the centre as GlobalTouch takes them.
    static void ControlPanelObject(GameObject canvas)
    {
        At("ControlPanel", canvas.transform, Centre, Vector2.zero, new Vector2(100, 100)).gameObject.AddComponent<ControlPanel>();
    }

    // The tab that shows and hides a bottom panel, sitting on the panel's top edge.
    static LabelScript Label(Transform bottomPanel, float x)
    {
        var rt = Node("LabelScript", bottomPanel, Top, Top, Bottom, new Vector2(x, 0), new Vector2(300, 180));
        Button(rt);
        var label = rt.gameObject.AddComponent<LabelScript>();
        var sleep = Fill("groot_sleep", rt);
        Image(sleep, false);
        label.groot_sleep = sleep.gameObject;
        var wave = Fill("groot_wave", rt);
        Image(wave, false);
        label.groot_wave = wave.gameObject;
        wave.gameObject.SetActive(false);
        return label;
    }
}
