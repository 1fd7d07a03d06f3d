/*
 * Drives the photo edit screen. Start loads the captured photo named in the scene data, sizes the
 * photo view and its mask to the screen, binds each sticker icon to its DecalInfo and places the
 * sticker panel above the ad area. Icons call SetFrame to swap the frame overlay and resize the
 * mask. The OK button hides the edit UI, screenshots the masked area and hands the shot's name to
 * the save-and-share scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PhotoEditSceneScript : SceneBaseScript
{
    public RawImage PhotoFrame;
    public Mask PhotoMask;
    public RectTransform PhotoArea;
    /// <summary>
    /// Sorted by GameObject name in Start, so page order, and with it the DecalInfos index each
    /// page draws from, follows the names.
    /// </summary>
    StickerPageScript[] stickerPageScripts;
    ScrollSnapRect ScrollSnapRect;
    Texture2D EditResult;
    Texture2D PhotoResult;
    Vector2 m_CellSize;

    public RectTransform HeaderPart;
    public RectTransform BottomStickerPart;
    public LabelScript LabelScript;
    public RawImage PhotoView;

    public RectTransform EditAreaPanel;
    public Button OkBtn;

    public GlobalTouch GlobalTouchScript;

    private float posy;

    override public void Start()
    {
        // base.Start must run first because it loads m_SceneData used below; the back handler it
        // adds is then wiped by SetActionForButton's RemoveAllListeners, so back leads to the
        // selfie scene instead of home.
        base.Start();
        GlobalTouch.SetEnable(true);

        ControlPanel.SetEnable(true);

        // action 
        SetActionForButton(this.BackBtn, OnBackToSelfieScene);
        if (this.OkBtn)
        {
            this.OkBtn.RemoveAllAndAddOnClickAction(this.OnClickOkBtn);
        }
        DecalManager.Instance.DecalRoot = EditAreaPanel;

        ScrollSnapRect = GameObject.FindObjectOfType<ScrollSnapRect>();

        if (stickerPageScripts == null)
        {
            stickerPageScripts = GameObject.FindObjectsOfType<StickerPageScript>().OrderBy(t => t.name).ToArray();
        }

        PhotoResult = TextureUtils.LoadFromPath(m_SceneData.SceneContent);
        PhotoView.texture = PhotoResult;

        float height = PanelScalar.ScreenSize.y;
        // Fits the photo to full screen height keeping its aspect ratio, then caps width at screen
        // width: a 1080x1920 photo on a 1920-high screen gets width 1080.
        float width = (float)PhotoResult.width / PhotoResult.height * height;
        width = Mathf.Min(width, PanelScalar.ScreenSize.x);
        PhotoView.rectTransform.sizeDelta = new Vector2(width, height);


        float photoWidth = width > PhotoArea.rect.width ? PhotoArea.rect.width : width;
        photoWidth = Mathf.Min(photoWidth, PanelScalar.ScreenSize.x);
        PhotoMask.rectTransform.sizeDelta = new Vector2(photoWidth, height);

        Debug.Log("viewport:" + ScrollSnapRect.TargetScroll.viewport.rect.size);

        for (int i = 0; i < stickerPageScripts.Length; i++)
        {
            StickerPageScript pageScript = stickerPageScripts[i];
            pageScript.rectTransform.sizeDelta = new Vector2(PanelScalar.ScreenSize.x - 348f, 0);
            this.m_CellSize = pageScript.ReLayout();

            for (int j = 0; j < pageScript.Items.Length; j++)
            {
                StickerIconScript iconScript = pageScript.Items[j];
                // Icons map to DecalInfos by page and slot: with StickerCount 10, page 1 item 3
                // reads entry 13, so the list needs an entry for every slot reached.
                iconScript.SetDecalInfo(DecalManager.Instance.DecalInfos[i * StickerPageScript.StickerCount + j]);
                iconScript.SetOwnner(this);

            }
        }

        // The panel is 2.8 cell heights tall and sits above the ad area: cells of 180 give 504,
        // plus AdAreaHeight for its raised y, which posy keeps for MoveBottomPanel.
        var pageHeight = 2.8f * this.m_CellSize.y;
        var panelTop = pageHeight + C.AdAreaHeight;
        BottomStickerPart.sizeDelta = new Vector2(BottomStickerPart.sizeDelta.x, pageHeight);
        BottomStickerPart.anchoredPosition = new Vector2(0, panelTop);
        posy = panelTop;

        LabelScript.SetOnClick(MoveBottomPanel);

        GlobalTouch.SetArea(panelTop / PanelScalar.ScreenSize.y);
        this.ScrollSnapRect.Init();
        PluginManager.Instance.OnAdsRemoveHandler += OnCloseVideo;
        PluginManager.Instance.OnAdsShowHandler += OnAdsShow;
        AudioManager.Instance.PlaySound(C.HOME_BGM, AudioManager.SoundType.BackgroundMusic, true);
    }

    private void Update()
    {
        if (GlobalTouchScript && ControlPanel.Instance)
        {
            GlobalTouchScript.enabled = ControlPanel.Instance == null ? false : ControlPanel.Instance.IsSelectOne;
        }
    }

    private void OnClickOkBtn()
    {
        AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK, AudioManager.SoundType.SFX, false);
        var texname = C.GetTextureName(C.TEX_KEY_PHOTO_WITH_STICKER);
        // Steps run in list order through ActionOneByOne: the edit box and panels are hidden first
        // so they stay out of the captured rect, and the scene changes only after the shot is
        // requested.
        List<System.Action> actions = new List<Action>()
        {
           () =>
           {
               // 取消编辑框
               ControlPanel.Instance.SelectOne(null);
               HeaderPart.gameObject.SetActive(false);
               BottomStickerPart.gameObject.SetActive(false);
           },
           () =>
           {
               var rect = PhotoMask.rectTransform.RectTransformToScreenSpace();
               // Flips y to count from the opposite screen edge: Screen.height 1920, y 100, height
               // 1200 gives 620.
               var shotRect = new Rect(rect.x, Screen.height - rect.y - rect.height, rect.width, rect.height);
               Debug.Log(shotRect);
               Screenshot.ShotByRect(shotRect,
                   texname, (t) => { EditResult = t; });

           },
           () =>
           {
               GameMgr.Instance.SetSceneData(C.SAVE_AND_SHARE_SCENE,
                   new SceneData()
                   {
                       ContentType = ContentType.Texture,
                       SceneTitle = "Save",
                       BackSceneName = C.PHOTO_EDIT_SCENE,
                       SceneContent = texname
                   });
               GameMgr.Instance.LoadScene(C.SAVE_AND_SHARE_SCENE);
           }
       };
        CoroutineManager.Instance.DoAction(CoroutineRunner.ActionOneByOne(actions));
    }

    private void OnBackToSelfieScene()
    {
        AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK, AudioManager.SoundType.SFX, false);
        GameMgr.Instance.LoadScene(C.SELFIE_SCENE_NAME);
    }

    private void SetActionForButton(Button btn, System.Action action)
    {
        if (btn)
        {
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(action.Invoke);
        }
    }

    public void SetFrame(Texture2D tex)
    {
        Debug.Log("viewport1:" + ScrollSnapRect.TargetScroll.viewport.rect.size);
        // The previous frame texture is destroyed before replacement, since each icon tap loads a
        // fresh texture from disk.
        if (PhotoFrame.texture != null)
        {
            DestroyObject(PhotoFrame.texture);
        }

        // A null texture hides the frame and widens the mask back to the whole photo view.
        if (tex == null)
        {
            PhotoFrame.color = Color.clear;
            PhotoMask.rectTransform.sizeDelta = PhotoView.rectTransform.rect.size;
        }
        else
        {
            PhotoFrame.color = Color.white;
            PhotoFrame.name = tex.name;
            PhotoFrame.texture = tex;
            // Frame height matches the photo area with aspect kept; the mask width is then capped
            // by the photo view and screen widths.
            var height = PhotoArea.rect.height;
            var width = (float)tex.width / tex.height * height;
            PhotoFrame.rectTransform.sizeDelta = new Vector2(width, height);

            if (width > PhotoView.rectTransform.rect.width)
            {
                width = PhotoView.rectTransform.rect.width;
            }
            width = Mathf.Min(width, PanelScalar.ScreenSize.x);
            PhotoMask.rectTransform.sizeDelta = new Vector2(width, height);

        }
    }

    protected override string GetSceneName()
    {
        return C.PHOTO_EDIT_SCENE;
    }

    private void MoveBottomPanel(bool toUp)
    {
        // Raising restores the touch area fraction set in Start; lowering slides the panel to y 0
        // and sets the area to zero.
        if (toUp)
        {
            GlobalTouch.SetArea(posy / PanelScalar.ScreenSize.y);
            BottomStickerPart.DOAnchorPosY(posy, LabelScript.duration);
        }
        else
        {
            GlobalTouch.SetArea(0f);
            BottomStickerPart.DOAnchorPosY(0, LabelScript.duration);
        }
    }

    private void OnDestroy()
    {
        // Handlers come off the PluginManager singleton, and runtime-loaded photo and frame
        // textures are destroyed, when the scene goes.
        PluginManager.Instance.OnAdsRemoveHandler -= OnCloseVideo;
        PluginManager.Instance.OnAdsShowHandler -= OnAdsShow;
        if (PhotoView && PhotoView.mainTexture)
        {
            Destroy(PhotoView.mainTexture);
        }
        if (PhotoFrame && PhotoFrame.texture)
        {
            Destroy(PhotoFrame.texture);
        }
    }


    public void OnCloseVideo(AdType adType)
    {
        // The label is frozen while a video ad plays and unfrozen when it is removed; other ad
        // types are ignored.
        if (adType == AdType.VideoAd)
        {
            LabelScript.Unfreeze();
        }
    }
    public void OnAdsShow(AdType adType)
    {
        Debug.Log("video ad play!!!" + adType);
        if (adType == AdType.VideoAd)
        {
            LabelScript.Freeze();
        }
    }
}
