/*
 * Shows one comic page: its content image, a face decal over the page's face region, and an edit
 * button beside that region. SetData stores the page and story, sizes the item and calls Init.
 * Init picks the content image for the view type and maps the page's FaceRect from texture pixels
 * into the item. When StoryManager holds a face for the page, Init shows it with a particle effect
 * and a sound. In edit view, tapping the face or the edit button starts TakePhotoForFaceMask,
 * which moves to the selfie scene once permission is granted.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;



public class StoryItemScript : UGUIBehaviour
{
    private RawImage mContentImage;
    /// <summary>
    /// This and the lookups below find children by name on first use and cache them. First throws
    /// when no child is named content, EditBtn or Face.
    /// </summary>
    private RawImage ContentImage
    {
        get
        {
            if (mContentImage == null)
            {
                mContentImage = GetComponentsInChildren<RawImage>().First(t => t.name == "content");
            }
            return mContentImage;
        }
    }

    private RectTransform mRectTransform;
    private RectTransform RectTransform
    {
        get
        {
            if (mRectTransform == null)
            {
                mRectTransform = GetComponent<RectTransform>();
            }
            return mRectTransform;
        }
    }

    private AdvancedButton mEditButton;
    private AdvancedButton EditButton
    {
        get
        {
            if (mEditButton == null)
            {
                mEditButton = GetComponentsInChildren<AdvancedButton>().First(t => t.name == "EditBtn");
            }
            return mEditButton;
        }
    }

    private RectTransform mEditButtonRectTransform;
    private RectTransform EditButtonRectTransform
    {
        get
        {
            if (mEditButtonRectTransform == null)
            {
                mEditButtonRectTransform =
                        EditButton.GetComponent<RectTransform>();
            }
            return mEditButtonRectTransform;
        }
    }

    #region Priv Variables
    private Decal m_Face;
    private Decal FaceImage
    {
        get
        {
            if (m_Face == null)
            {
                m_Face = GetComponentsInChildren<Decal>().First(t => t.name == "Face");
            }
            return m_Face;
        }
    }

    private RectTransform m_FaceTransform;
    private RectTransform FaceRectTransform
    {
        get
        {
            if (m_FaceTransform == null)
            {
                m_FaceTransform = FaceImage.GetComponent<RectTransform>();
            }
            return m_FaceTransform;
        }
    }

    private Button m_FaceButton;
    private Button FaceButton
    {
        get
        {
            if (m_FaceButton == null)
            {
                m_FaceButton = FaceImage.GetComponent<Button>();
            }
            return m_FaceButton;
        }
    }

    #endregion

    /// <summary>
    /// Copied from the page's Index in SetData.
    /// </summary>
    public int pageIndex;
    // Data
    [SerializeField]
    public StoryData storyData;
    public StoryPage storyPage;
    #region Asset Data
    public string contentImagePath;
    public string contentImageNoFacePath;
    #endregion

    #region Operation
    void Update()
    {

    }
    #endregion

    /// <summary>
    /// Each enable destroys the previous content texture, hides the content and parks the face at x
    /// = -2000. The face stays out of view until Init places it.
    /// </summary>
    private void OnEnable()
    {
        if (ContentImage.texture != null)
        {
            Destroy(ContentImage.mainTexture);
        }
        ContentImage.color = Color.clear;
        ContentImage.texture = null;
        FaceRectTransform.anchoredPosition = new Vector2(-2000, 0);
        FaceImage.color = Color.white;
    }

    /// <summary>
    /// Set once Init applies a saved face; no code here sets it back to false.
    /// </summary>
    private bool m_IsFinished;
    public bool IsFinished { get { return m_IsFinished; } }
    /// <summary>
    /// Destroys the content texture together with the item.
    /// </summary>
    void OnDestroy()
    {
        if (ContentImage && ContentImage.mainTexture)
        {
            Destroy(ContentImage.mainTexture);
        }
    }

    public void Init(StoryViewType viewType)
    {
        // Both buttons start with a sound-only handler. Only the StoryEdit case below binds them
        // to TakePhotoForFaceMask.
        EditButton.AddOnClickActionNoDefaultSound(() =>
        {
            AudioManager.Instance.PlaySound(C.MAGIC_WAND, AudioManager.SoundType.SFX, false);
        });
        FaceButton.RemoveAllAndAddOnClickAction(() =>
        {
            AudioManager.Instance.PlaySound(C.MAGIC_WAND, AudioManager.SoundType.SFX, false);
        });
        // Edit and play use the no-face image and fall back to the full image when that path is
        // null or empty. Preview shows the full image, and the list view shows none.
        var contentPath = contentImagePath;
        switch (viewType)
        {
            case StoryViewType.StoryList:
                ResetPage();
                break;
            case StoryViewType.StoryPreview:
                // Story confirm and save
                var content = TextureUtils.LoadFromStreamingPath(C.GetStoryTexPath(storyData.StoryName, contentImagePath));
                SetPagePrepareWork(content);
                break;
            case StoryViewType.StoryEdit:
                contentPath = contentImageNoFacePath;
                if (string.IsNullOrEmpty(contentPath))
                {
                    contentPath = contentImagePath;
                }

                var contentEdit = TextureUtils.LoadFromStreamingPath(C.GetStoryTexPath(storyData.StoryName, contentPath));
                SetPageWork(contentEdit);
                EditButton.AddOnClickActionNoDefaultSound(() =>
                {
                    AudioManager.Instance.PlaySound(C.MAGIC_WAND, AudioManager.SoundType.SFX, false);
                    TakePhotoForFaceMask();
                });
                FaceButton.RemoveAllAndAddOnClickAction(() =>
                {
                    AudioManager.Instance.PlaySound(C.MAGIC_WAND, AudioManager.SoundType.SFX, false);
                    TakePhotoForFaceMask();
                });

                break;
            case StoryViewType.StoryPlay:
                contentPath = contentImageNoFacePath;
                if (string.IsNullOrEmpty(contentPath))
                {
                    contentPath = contentImagePath;
                }

                var contentPlay = TextureUtils.LoadFromStreamingPath(C.GetStoryTexPath(storyData.StoryName, contentPath));
                SetPageDoneWork(contentPlay);
                break;
        }

        // Without a content texture, as in the list view, placement and face loading are skipped.
        if (ContentImage.texture == null)
        {
            return;
        }
        // Set pos and rotation
        float width = RectTransform.sizeDelta.x;
        float height = RectTransform.sizeDelta.y;
        // wr and hr scale FaceRect from content-texture pixels to the item's size.
        float wr = width / ContentImage.texture.width;
        float hr = height / ContentImage.texture.height;

        float faceWidth = (storyPage.FaceRect.width * wr);
        float faceHeight = (storyPage.FaceRect.height * hr);

        // Centre of FaceRect, relative to the item's centre. For example, width 687 on a 1374-wide
        // texture gives wr 0.5, and FaceRect x 400 with width 200 has its centre at 500, so posX =
        // -343.5 + 250 = -93.5.
        float posX = -width / 2 + (storyPage.FaceRect.x + storyPage.FaceRect.width / 2f) * wr;
        // FaceRect y counts downward from the top, so it is subtracted from half the height. For
        // example, height 1000 on a 2000-high texture gives hr 0.5, and y 300 with height 200 has
        // its centre at 400, so posY = 500 - 200 = 300.
        float posY = height / 2 - (storyPage.FaceRect.y + storyPage.FaceRect.height / 2f) * hr;


        // The edit button is square, using half the face width on both axes.
        float valueW = faceWidth;
        float valueH = faceWidth;

        // With FaceRect x 400, y 300, width 200, height 300 and wr = hr = 0.5: faceWidth is 100
        // and faceHeight 150. rightPadding is 200 + 50 = 250, and topPadding is -150 - 25 - 50 =
        // -225.
        float rightPadding = (storyPage.FaceRect.x) * wr + faceWidth / 2;
        float topPadding = -storyPage.FaceRect.y * hr - Mathf.Abs(faceHeight - faceWidth) / 2 - faceWidth / 2;
        EditButtonRectTransform.sizeDelta = new Vector2(valueW / 2, valueH / 2);
        EditButtonRectTransform.anchoredPosition = new Vector2(rightPadding, topPadding);


        // A stored face texture name marks the page finished and puts that face on the decal.
        var data = StoryManager.Instance.GetStoryPageFace(storyData.StoryName, storyPage.Index);
        if (data != null && !string.IsNullOrEmpty(data.faceTextureName))
        {
            m_IsFinished = true;
            var faceTexture = TextureUtils.LoadFromPath(data.faceTextureName);
            // Only an old face texture whose name starts with Photo is destroyed before it is
            // replaced.
            if (FaceImage.mainTexture != null && FaceImage.mainTexture.name.StartsWith("Photo"))
            {
                Destroy(FaceImage.mainTexture);
            }
            FaceImage.SetTexture(faceTexture);
            ControlPanel.Instance.SelectOne(null);
            PlayParticle(FaceImage.transform);
            AudioManager.Instance.PlaySound(C.SFX_MAGIC_SPELL, AudioManager.SoundType.SFX, false);
            Debug.Log(storyPage.GetSize() + "    " + storyPage.GetPosition() + "   " + storyPage.GetEuler() + "    <-----");
            // A zero stored position counts as no saved layout, including a face saved exactly at
            // the centre. In that case the face is centred on FaceRect at 1.15 times its size and
            // rotated by FaceRect.angle. Otherwise the saved size, position and rotation are
            // applied.
            if (storyPage.GetPosition() != Vector2.zero)
            {
                FaceRectTransform.sizeDelta = storyPage.GetSize();
                FaceRectTransform.anchoredPosition = storyPage.GetPosition();
                FaceRectTransform.localRotation = Quaternion.Euler(storyPage.GetEuler());
            }
            else
            {
                // With faceWidth 100 and faceHeight 150, the face becomes 115 by 172.5.
                FaceRectTransform.sizeDelta = new Vector2(faceWidth, faceHeight) * 1.15f;
                FaceRectTransform.anchoredPosition = new Vector2(posX, posY);
                FaceRectTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, storyPage.FaceRect.angle));
            }
            storyPage.IsSet = true;
        }
    }
    /// <summary>
    /// Size and position are set before Init, because Init reads sizeDelta to place the face and
    /// the edit button.
    /// </summary>
    public void SetData(StoryData story, StoryPage page, Vector2 size, StoryViewType viewType)
    {
        pageIndex = page.Index;
        storyPage = page;
        storyData = story;
        contentImagePath = page.ContentImage;
        contentImageNoFacePath = page.ContentImageNoFace;

        RectTransform.sizeDelta = size;
        RectTransform.anchoredPosition = Vector2.zero;
        Init(viewType);
    }

    /// <summary>
    /// The permission callback is installed before the request and clears itself after any answer,
    /// so each later request must install it again. On a grant, the mode becomes TakePhotoForStory,
    /// which ComicSceneScript.Start reads to resume editing. CurrentPage stores Index - 1, and the
    /// selfie scene loads after one second while the particle effect plays.
    /// </summary>
    public void TakePhotoForFaceMask()
    {
        UGUIUtils.LockScreenWithAutoUnlock(3f);
        PluginManager.Instance.OnPermissionAction = isOk =>
        {
            if (isOk)
            {
                StoryManager.Instance.CurrentMode = ViewMode.TakePhotoForStory;
                StoryManager.Instance.CurrentPage = storyPage.Index - 1;
                PlayParticle(EditButton.rectTransform);

                CoroutineManager.Instance.DoActionWithDelay(() =>
                {
                    GameMgr.Instance.LoadSceneAsync(C.SELFIE_SCENE_NAME, C.COMIC_SCENE_NAME, 0);
                }, 1f);
            }
            PluginManager.Instance.OnPermissionAction = null;
        };

        PluginManager.Instance.permissiom.requestRuntimePermissions(101, 4L);


    }

    /// <summary>
    /// Loads the effect prefab from Resources on every call and places it at the parent's origin at
    /// three times scale. The effect is destroyed after 5 seconds.
    /// </summary>
    public void PlayParticle(Transform parent)
    {
        var template = Resources.Load<GameObject>("Prefabs/Particles/UnlockEffect");
        var effect = Instantiate(template);
        effect.transform.SetParent(parent, false);
        effect.transform.localScale = Vector3.one * 3;
        effect.transform.localPosition = Vector3.zero;
        Destroy(effect, 5);
    }

    /// <summary>
    /// List-view state: face parked off view, edit button and content hidden, content texture
    /// destroyed.
    /// </summary>
    public void ResetPage()
    {
        FaceRectTransform.anchoredPosition = new Vector2(-2000, 0);
        EditButton.color = Color.clear;
        if (ContentImage.texture != null)
        {
            Destroy(ContentImage.texture);
        }
        ContentImage.texture = null;
        ContentImage.color = Color.clear;
    }
    /// <summary>
    /// Edit-view state: face parked until Init places a saved one, edit button visible, new content
    /// shown.
    /// </summary>
    public void SetPageWork(Texture2D texture)
    {
        FaceRectTransform.anchoredPosition = new Vector2(-2000, 0);
        EditButton.color = Color.white;

        // Destroys the previous content texture before replacing it.
        if (ContentImage.mainTexture != null)
        {
            Destroy(ContentImage.mainTexture);
        }
        ContentImage.texture = texture;
        ContentImage.color = Color.white;
    }

    /// <summary>
    /// Play-view state: the face stays where it is, the edit button is hidden and the new content
    /// is shown.
    /// </summary>
    public void SetPageDoneWork(Texture2D content)
    {
        EditButton.color = Color.clear;
        if (ContentImage.mainTexture != null)
        {
            Destroy(ContentImage.mainTexture);
        }
        ContentImage.texture = content;
        ContentImage.color = Color.white;
    }

    /// <summary>
    /// Preview state: face parked, edit button hidden, new content shown.
    /// </summary>
    public void SetPagePrepareWork(Texture2D texture)
    {
        FaceRectTransform.anchoredPosition = new Vector2(-2000, 0);
        EditButton.color = Color.clear;
        if (ContentImage.texture != null)
        {
            Destroy(ContentImage.texture);
        }
        ContentImage.texture = texture;
        ContentImage.color = Color.white;
    }

}
