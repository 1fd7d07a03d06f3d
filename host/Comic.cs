// The Comic scene: the story list with its covers, the story edit view with the pages the user's face goes on, the
// header with back, title and OK, and the gesture surface and control panel that move the face.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    const float PageHeight = 2700;

    static void Comic()
    {
        SceneCamera();
        EventSystemObject();
        GameObject canvas;
        var panel = Canvas(out canvas);
        // Behind everything else, so presses on the face reach it and presses beside it reach this.
        var globalTouch = Fill("GlobalTouch", panel).gameObject.AddComponent<GlobalTouch>();
        globalTouch.color = Color.clear;

        var script = Fill("ComicScene", panel).gameObject.AddComponent<ComicSceneScript>();
        script.GlobalTouchScript = globalTouch;
        var header = TopStrip("Header", panel, 320);
        Image(header);
        script.BackButton = AdvancedButton(At("BackButton", header, new Vector2(0, 0.5f), new Vector2(200, 0), new Vector2(260, 260)));
        script.OkBtn = AdvancedButton(At("OkBtn", header, new Vector2(1, 0.5f), new Vector2(-200, 0), new Vector2(260, 260)));
        script.Title = Fill("Title", header, 400, 0, 400, 0).gameObject.AddComponent<TMP_Text>();
        script.Title.raycastTarget = false;

        // The script lifts the bottom edge above the ads.
        script.StoriesPanel = Fill("StoriesPanel", panel, 0, 0, 0, 320);

        var listPanel = Fill("StoryListPanel", script.StoriesPanel);
        script.StoryListPanel = listPanel.gameObject.AddComponent<StoryViewBaseScript>();
        script.StoryListPanel.ViewType = StoryViewType.StoryList;
        var list = Node("StoryList", listPanel, new Vector2(0.05f, 1), new Vector2(0.95f, 1), Top, new Vector2(0, -40), Vector2.zero);
        var grid = list.gameObject.AddComponent<GridLayoutGroup>();
        grid.spacing = new Vector2(40, 40);
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        grid.constraintCount = 2;
        list.gameObject.AddComponent<StoryListScript>().StoryItemPrefab = Resources.Load<GameObject>("Prefabs/UIElement/StoryCover");

        var editPanel = Fill("StoryEditPanel", script.StoriesPanel);
        var editView = editPanel.gameObject.AddComponent<StoryEditViewScript>();
        editView.ViewType = StoryViewType.StoryEdit;
        editView.RephotoBtn = AdvancedButton(At("RephotoBtn", editPanel, Bottom, new Vector2(0, 200), new Vector2(320, 320)));
        // Pages are as high as this panel, which shows page 0 centred with the others below it, out of view.
        var contentPanel = Node("StoryContentPanel", editPanel, TopLeft, TopRight, Top, new Vector2(0, -40), new Vector2(0, PageHeight));
        Image(contentPanel, false).color = Color.clear;
        contentPanel.gameObject.AddComponent<Mask>();
        var content = contentPanel.gameObject.AddComponent<StoryContentScript>();
        var pageSize = new Vector2(PageHeight * StoryContentScript.CELL_RATIO, PageHeight);
        var pages = Node("ContentRoot", contentPanel, TopLeft, TopLeft, TopLeft, new Vector2((PanelSize.x - pageSize.x) / 2, 0), pageSize);
        var pageGrid = pages.gameObject.AddComponent<GridLayoutGroup>();
        pageGrid.cellSize = pageSize;
        pageGrid.spacing = new Vector2(0, 100);
        pageGrid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        pageGrid.constraintCount = 1;
        content.ContentRoot = pages;
        // The pages scroll up and down under the finger; a drag there is no tap on the face.
        var scroll = contentPanel.gameObject.AddComponent<ScrollRect>();
        scroll.viewport = contentPanel;
        scroll.content = pages;
        scroll.horizontal = false;
        content.ControlAreaPanel = At("ControlAreaPanel", contentPanel, Centre, Vector2.zero, pageSize);
        content.StoryItemPrefab = Resources.Load<GameObject>("Prefabs/UIElement/StoryPage");
        script.StoryEditPanel = editView;
        script.StoryListPanel.ContentScript = content;
        editView.ContentScript = content;
        script.StoryContentPanel = content;
        ControlPanelObject(canvas);
        canvas.SetActive(true);
    }
}
