/*
 * Drives the comic scene's two modes, story list and story editing, through callbacks it installs
 * on the shared StoryManager singleton. Start makes both edit and select requests switch
 * CurrentMode to EditStory. The mode-change handler rebinds the back and OK buttons, sets the
 * title, shows one panel through OpenViewPanel and starts random background music. Only after
 * these callbacks are in place does Start pick the starting mode: editing when returning from the
 * selfie step, otherwise the list. OK captures page 0 as a screenshot and passes its texture name
 * to the save-and-share scene.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using TMPro;
public class ComicSceneScript : SceneBaseScript
{
    #region pub
    public StoryViewBaseScript StoryEditPanel;
    public StoryViewBaseScript StoryListPanel;
    public StoryContentScript StoryContentPanel;
    public AdvancedButton BackButton;
    public AdvancedButton OkBtn;
    public TMP_Text Title;
    public RectTransform StoriesPanel;
    #endregion
    #region priv

    /// <summary>
    /// Panels that OpenViewPanel and CloseViewPanel switch between. The list is filled in Start, so
    /// neither method may run before Start.
    /// </summary>
    private List<StoryViewBaseScript> m_Panels;
    #endregion

    public GlobalTouch GlobalTouchScript;
    #region Override
    public override void Start()
    {
        base.Start();
        // Sets the stories panel's bottom to the ad area height.
        StoriesPanel.SetBottom(C.AdAreaHeight);
        m_Panels = new List<StoryViewBaseScript> { StoryListPanel, StoryEditPanel };
        // Editing and selecting a story both lead to the same edit mode.
        StoryManager.Instance.OnEditStory = () =>
        {
            StoryManager.Instance.CurrentMode = ViewMode.EditStory;
        };
        StoryManager.Instance.OnSelectStory = () =>
        {
            StoryManager.Instance.CurrentMode = ViewMode.EditStory;
        };
        StoryManager.Instance.OnModeChanged = (oldMode, newMode) =>
        {
            switch (newMode)
            {
                case ViewMode.List:
                    StoryContentPanel.gameObject.SetActive(false);
                    // In list mode, back leaves the comic scene. It loads the launch scene with
                    // the home scene as its target and C.SCENE_LOADING_TIME as its delay.
                    BackButton.AddOnClickActionNoDefaultSound(() =>
                    {
                        AudioManager.Instance.PlaySound(C.BTN_BACK, AudioManager.SoundType.SFX, false);
                        StoryManager.Instance.CurrentMode = ViewMode.None;
                        LaunchSceneScript.DELAY_TIME = C.SCENE_LOADING_TIME;
                        LaunchSceneScript.SCENE_NAME = C.HOME_SCENE_NAME;
                        GameMgr.Instance.LoadScene(C.LAUNCH_SCENE_NAME);
                    });
                    OkBtn.gameObject.SetActive(false);
                    Title.text = "Choose your Story";
                    OpenViewPanel(StoryViewType.StoryList);
                    AudioManager.Instance.PlaySound(C.GetRandomBGM(), AudioManager.SoundType.BackgroundMusic, true);
                    break;
                case ViewMode.EditStory:
                    ControlPanel.SetEnable(true);
                    GlobalTouch.SetEnable(true);
                    // In edit mode, back returns to the list instead of leaving the scene.
                    BackButton.AddOnClickActionNoDefaultSound(() =>
                    {
                        AudioManager.Instance.PlaySound(C.BTN_BACK, AudioManager.SoundType.SFX, false);
                        StoryManager.Instance.CurrentMode = ViewMode.List;
                    });
                    // The capture runs as a coroutine through CoroutineManager because
                    // CaptureComicPages has to wait for the end of the frame.
                    OkBtn.AddOnClickActionNoDefaultSound(() =>
                    {
                        AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK, AudioManager.SoundType.SFX, false);
                        CoroutineManager.Instance.DoAction(CaptureComicPages());
                    });
                    Title.text = "Add your Face!";
                    OkBtn.gameObject.SetActive(true);
                    OpenViewPanel(StoryViewType.StoryEdit);
                    AudioManager.Instance.PlaySound(C.GetRandomBGM(), AudioManager.SoundType.BackgroundMusic, true);
                    break;
            }
        };

        // TakePhotoForFaceMask on a page sets TakePhotoForStory before the selfie scene loads, so
        // coming back here resumes editing instead of showing the list.
        if (StoryManager.Instance.CurrentMode == ViewMode.TakePhotoForStory)
        {
            StoryManager.Instance.CurrentMode = ViewMode.EditStory;
        }
        else
        {
            StoryManager.Instance.CurrentMode = ViewMode.List;
        }
    }

    void Update()
    {
        // Each frame, global touch is enabled only while the control panel reports a selected
        // item.
        if (GlobalTouchScript && ControlPanel.Instance)
        {
            GlobalTouchScript.enabled = ControlPanel.Instance == null ? false : ControlPanel.Instance.IsSelectOne;
        }

    }

    #region Operation


    /// <summary>
    /// Hides the edit panel and waits for the end of the frame. It then saves the on-screen region
    /// of page 0 as an RGB24 PNG under a generated texture name, which the save-and-share scene
    /// receives as its content.
    /// </summary>
    IEnumerator CaptureComicPages()
    {
        CloseViewPanel(StoryViewType.StoryEdit);
        Rect rect = StoryContentPanel.GetPage(0).rectTransform.RectTransformToScreenSpace();
        // Clamps the region horizontally: a negative x becomes 0, and a width larger than the
        // screen becomes Screen.width.
        var x = rect.x < 0 ? 0 : rect.x;
        var width = rect.width > Screen.width ? Screen.width : rect.width;
        // Mirrors the rect vertically within the screen. For example, Screen.height 1920, rect.y
        // 200 and height 1000 give a y of 1920 - 200 - 1000 = 720.
        Rect realRect = new Rect(x, Screen.height - rect.y - rect.height, width, rect.height);
        Debug.Log(rect + "     " + realRect);

        var texName = C.GetTextureName(C.TEX_KEY_LONG_COMIC);
        yield return new WaitForEndOfFrame();
        Screenshot.ShotByRect(realRect, texName, t =>
        {
        },
        TextureFormat.RGB24, Screenshot.ScreenShotImageType.PNG);
        yield return null;
        CloseViewPanel(StoryViewType.StoryEdit);
        // Go to static picture scene
        GameMgr.Instance.SetSceneData(C.SAVE_AND_SHARE_SCENE,
            new SceneData
            {
                SceneTitle = "Save",
                BackSceneName = C.COMIC_SCENE_NAME,
                NextSceneName = C.HOME_SCENE_NAME,
                SceneContent = texName,
                ContentType = ContentType.Texture
            });
        // The scene data registered above lets the save scene go back to the comic scene or on to
        // the home scene.
        GameMgr.Instance.LoadSceneAsync(C.SAVE_AND_SHARE_SCENE, C.COMIC_SCENE_NAME, 0);
    }
    #endregion
    #endregion

    #region Priv Method
    /// <summary>
    /// Activates the panel whose ViewType matches and deactivates every other one, calling
    /// OnViewShow or OnViewHide after each SetActive.
    /// </summary>
    void OpenViewPanel(StoryViewType viewType)
    {
        for (int i = 0; i < m_Panels.Count; i++)
        {
            var panel = m_Panels[i];
            if (panel.ViewType != viewType)
            {
                panel.gameObject.SetActive(false);
                panel.OnViewHide();
            }
            else
            {
                panel.gameObject.SetActive(true);
                panel.OnViewShow();
            }
        }
    }

    /// <summary>
    /// Hides only the matching panel and leaves the others unchanged.
    /// </summary>
    void CloseViewPanel(StoryViewType viewType)
    {
        for (int i = 0; i < m_Panels.Count; i++)
        {
            var panel = m_Panels[i];
            if (panel.ViewType == viewType)
            {
                panel.gameObject.SetActive(false);
                panel.OnViewHide();
            }
        }
    }
    #endregion

    protected override string GetSceneName()
    {
        return C.COMIC_SCENE_NAME;
    }
}
