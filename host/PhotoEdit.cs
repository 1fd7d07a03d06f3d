// The PhotoEdit scene: the photo under its mask with the frame and the stickers placed on it, the gesture surface and
// control panel that move them, the header with back and OK, and the bottom part with two sticker pages of ten.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void PhotoEdit()
    {
        MainCamera();
        EventSystemObject();
        GameObject canvas;
        var panel = Canvas(out canvas);
        // Behind everything else, so presses on stickers reach them and presses beside them reach this.
        var globalTouch = Fill("GlobalTouch", panel).gameObject.AddComponent<GlobalTouch>();
        globalTouch.color = Color.clear;

        var script = Fill("PhotoEditScene", panel).gameObject.AddComponent<PhotoEditSceneScript>();
        script.GlobalTouchScript = globalTouch;
        script.PhotoArea = Fill("PhotoArea", panel);
        var mask = At("PhotoMask", script.PhotoArea, Centre, Vector2.zero, PanelSize);
        Image(mask, false);
        script.PhotoMask = mask.gameObject.AddComponent<Mask>();
        script.PhotoView = RawImage(At("PhotoView", mask, Centre, Vector2.zero, PanelSize), false);
        script.PhotoFrame = RawImage(At("PhotoFrame", mask, Centre, Vector2.zero, PanelSize), false);
        script.PhotoFrame.color = Color.clear;
        script.EditAreaPanel = Fill("EditAreaPanel", mask);

        script.HeaderPart = TopStrip("HeaderPart", panel, 320);
        Image(script.HeaderPart);
        script.BackBtn = Button(At("BackBtn", script.HeaderPart, new Vector2(0, 0.5f), new Vector2(200, 0), new Vector2(260, 260)));
        script.OkBtn = Button(At("OkBtn", script.HeaderPart, new Vector2(1, 0.5f), new Vector2(-200, 0), new Vector2(260, 260)));

        script.BottomStickerPart = BottomStrip("BottomStickerPart", panel, 1000);
        Image(Fill("BottomStickerBG", script.BottomStickerPart));
        // The pages are the screen width less 348 wide, the script's own measure.
        var content = PagedScroll(Fill("StickerScroll", script.BottomStickerPart, 174, 0, 174, 0));
        for (int p = 0; p < 2; p++)
        {
            var page = Node("StickerPage" + p, content, TopLeft, TopLeft, TopLeft, Vector2.zero, new Vector2(1812, 1000));
            Grid(page);
            var stickerPage = page.gameObject.AddComponent<StickerPageScript>();
            stickerPage.Items = new StickerIconScript[StickerPageScript.StickerCount];
            for (int i = 0; i < stickerPage.Items.Length; i++)
                stickerPage.Items[i] = LockItem<StickerIconScript>("StickerIcon" + (p * StickerPageScript.StickerCount + i), page);
        }
        script.LabelScript = Label(script.BottomStickerPart, -700);
        ControlPanelObject(canvas);
        canvas.SetActive(true);
    }
}
