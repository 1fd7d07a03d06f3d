// The SaveAndShare scene: the photo or the video just made, title, back and OK, the save/share/re-photo buttons and
// the share panel with its message and mail buttons.
using RenderHeads.Media.AVProVideo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void SaveAndShare()
    {
        MainCamera();
        EventSystemObject();
        GameObject canvas;
        PanelScalar panelScalar;
        // This Canvas overload also hands back the PanelScalar, which the script keeps.
        var panel = Canvas(out canvas, out panelScalar);
        var script = Fill("SaveAndShareScene", panel).gameObject.AddComponent<SaveShareSceneScript>();
        script.PanelScalarScript = panelScalar;
        // Shown by the script for what it got: a photo or a video.
        script.PhotoView = RawImage(At("PhotoView", panel, Centre, Vector2.zero, PanelSize), false);
        script.PhotoView.gameObject.SetActive(false);
        var videoView = At("VideoView", panel, Centre, Vector2.zero, PanelSize);
        script.VideoView = videoView.gameObject.AddComponent<DisplayUGUI>();
        // Left out of UI raycasts, the full-panel video never takes a tap itself.
        script.VideoView.raycastTarget = false;
        videoView.gameObject.SetActive(false);
        // The MediaPlayer is made as a new root object, outside the canvas.
        script.VideoPlayer = new GameObject("MediaPlayer").AddComponent<MediaPlayer>();

        var header = TopStrip("Header", panel, 320);
        Image(header);
        // The anchors put BackBtn at the header's left middle and OkBtn at its right middle, each
        // 200 in from its edge.
        script.BackBtn = Button(At("BackBtn", header, new Vector2(0, 0.5f), new Vector2(200, 0), new Vector2(260, 260)));
        script.OkBtn = AdvancedButton(At("OkBtn", header, new Vector2(1, 0.5f), new Vector2(-200, 0), new Vector2(260, 260)));
        var title = Fill("Title", header, 400, 0, 400, 0);
        script.Title = title.gameObject.AddComponent<TMP_Text>();
        // Kept out of raycasts so the title's rectangle never takes taps meant for BackBtn or
        // OkBtn.
        script.Title.raycastTarget = false;

        script.BottomSavePanel = Node("BottomSavePanel", panel, Vector2.zero, new Vector2(1, 0), Bottom, Vector2.zero, new Vector2(0, 500));
        Image(script.BottomSavePanel);
        // Centres 640 apart with 380-wide buttons leave 260 between RephotoBtn, SaveBtn and
        // ShareBtn.
        script.RephotoBtn = AdvancedButton(At("RephotoBtn", script.BottomSavePanel, Centre, new Vector2(-640, 0), new Vector2(380, 380)));
        script.SaveBtn = AdvancedButton(At("SaveBtn", script.BottomSavePanel, Centre, Vector2.zero, new Vector2(380, 380)));
        script.ShareBtn = AdvancedButton(At("ShareBtn", script.BottomSavePanel, Centre, new Vector2(640, 0), new Vector2(380, 380)));

        // This differs from BottomSavePanel only in the 700 where that panel has zero.
        script.SharePanel = Node("SharePanel", panel, Vector2.zero, new Vector2(1, 0), Bottom, new Vector2(0, 700), new Vector2(0, 500));
        Image(script.SharePanel);
        // The two share buttons sit at -320 and 320, which leaves 260 between them.
        script.MsgButton = AdvancedButton(At("MsgButton", script.SharePanel, Centre, new Vector2(-320, 0), new Vector2(380, 380)));
        script.MailButton = AdvancedButton(At("MailButton", script.SharePanel, Centre, new Vector2(320, 0), new Vector2(380, 380)));
        // Activated last, once every field of SaveShareSceneScript is set.
        canvas.SetActive(true);
    }
}
