/*
 * Runs a camera scene with a filter picker. Start finds the filter sets and webcam objects, and
 * fills each icon with its FilterInfo. It sizes the bottom panel from the icon cell size. It also
 * registers the FilterManager callbacks that swap the photo quad's material, the blend and
 * vignette textures, and the particle effect. Half a second after start, the first icon is clicked
 * so that a filter shows at once. A single-touch press and release off the UI toggles the label,
 * and ad show and close events pause and resume the webcam. Subclasses hook in through OnInitDone,
 * KeepPos, OnBottomShow and OnBottomHide.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using PrincessMirror;
using UnityEngine;
using UnityEngine.UI;

public class FilterCameraSceneScript : SceneBaseScript
{
    protected WebCamTextureScene webCamTextureScene;
    protected WebCamTextureToMatHelper webCamTextureToMatHelper;
    protected ScrollSnapRect ScrollSnapRect;

    private FilterSetScript[] m_FilterSetScripts;

    /// <summary>
    /// Finds every FilterSetScript on first use and sorts them by object name. Set i then pairs
    /// with block i of FilterInfos in Start.
    /// </summary>
    protected FilterSetScript[] filterSetScripts
    {
        get
        {
            if (m_FilterSetScripts == null)
            {
                m_FilterSetScripts = FindObjectsOfType<FilterSetScript>().OrderBy(t => t.name).ToArray();
            }
            return m_FilterSetScripts;
        }
    }

    protected Material m_OriginalMat;

    public Button SwitchCameraBtn;
    public MeshRenderer BlendView;
    public TrackedMeshOverlay DecoratePartPrefabs;

    public MeshRenderer PhotoQuadMesh;
    public RectTransform BottomPanel;
    public LabelScript LabelScript;
    protected Vector2 m_CellSize;
    protected System.Action OnInitDone;

    public override void Start()
    {
        base.Start();
        // Keeps the quad's starting material so OnChangeShader can fall back to it when a filter
        // has no material.
        m_OriginalMat = PhotoQuadMesh.material;

        // Sorting by name fixes which block of the flat FilterInfos list each set receives.
        m_FilterSetScripts = FindObjectsOfType<FilterSetScript>().OrderBy(t => t.name).ToArray();
        ScrollSnapRect = FindObjectOfType<ScrollSnapRect>();


        webCamTextureScene = FindObjectOfType<WebCamTextureScene>();
        webCamTextureToMatHelper = webCamTextureScene.webCamTextureToMatHelper;
        SwitchCameraBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK, AudioManager.SoundType.SFX, false);
            webCamTextureScene.OnChangeCameraButton();
        });

        ScrollSnapRect.Init();
        
        for (int i = 0; i < filterSetScripts.Length; i++)
        {
            var filterSetScript = filterSetScripts[i];
            filterSetScript.SetTarget(ScrollSnapRect.TargetScroll.viewport);

            // Each set overwrites m_CellSize, so the last set's cell size is what BottomPanelHight
            // and the subclass's photo button read.
            m_CellSize = filterSetScript.ReLayout();

            for (var j = 0; j < filterSetScript.Items.Length; j++)
            {
                var filterIconScript = filterSetScript.Items[j];
                // Each set owns FilterCount consecutive entries. With FilterCount 5, set 1 icon 2
                // reads index 1*5+2 = 7. A list shorter than sets times icons throws an index
                // exception here.
                filterIconScript.SetFilterInfo(FilterManager.Instance
                    .FilterInfos[i*FilterSetScript.FilterCount + j]);
            }
        }

        // The panel starts at its raised position, which is its height plus the ad area.
        BottomPanel.sizeDelta = new Vector2(BottomPanel.sizeDelta.x, BottomPanelHight);
        BottomPanel.anchoredPosition = new Vector2(0, BottomPanelPosY);
        LabelScript.SetOnClick(MoveBottomPanel);


        // The clip argument is not used; an audio change plays a random background track on loop.
        FilterManager.Instance.OnChangeAudio = (clip =>
        {
            AudioManager.Instance.PlaySound(C.GetRandomBGM(), AudioManager.SoundType.BackgroundMusic, true);
        });

       

        FilterManager.Instance.OnChangeBlend = OnChangeBlendImp;


        // Carries the quad's current texture over to the new material and passes the quad's scale
        // as _Width and _Height. A null material restores the saved original.
        FilterManager.Instance.OnChangeShader = (mat =>
        {
            // This is read before the material is replaced, so the texture shown now moves onto
            // the new material.
            var texture = PhotoQuadMesh.sharedMaterial.mainTexture;
            if (mat == null)
            {
                mat = m_OriginalMat;
            }
            mat.mainTexture = texture;
            mat.SetFloat("_Width", PhotoQuadMesh.transform.localScale.x);
            mat.SetFloat("_Height", PhotoQuadMesh.transform.localScale.y);

            PhotoQuadMesh.material = mat;
        });


        // Destroys the previous filter's particles, skipping ones already destroyed, then spawns
        // the new prefab unless it is null. The list therefore holds at most one object
        // afterwards.
        FilterManager.Instance.OnChangeParticle = (prefab =>
        {
            for (int i = 0; i < m_Particles.Count; i++)
            {
                if (m_Particles[i])
                {
                    Destroy(m_Particles[i].gameObject);
                }
            }
            m_Particles.Clear();
            if (prefab == null)
            {
                return;
            }
            var go = Instantiate(prefab);
            var particleTrans = go.transform;
            
            m_Particles.Add(particleTrans);
        });

        // Sizes BlendView from the camera and screen aspect. With orthographicSize 5, the height
        // is 20; on a 1080×1920 screen, the width is 20*1080/1920 = 11.25.
        var height = Camera.main.orthographicSize * 4f;
        var width = height * Screen.width / Screen.height;
        BlendView.transform.localScale = new Vector3(width, height, 1);
        


        // The subclass setup runs after the icons and m_CellSize are ready and before the delayed
        // first click.
        if (OnInitDone != null)
            OnInitDone();


        // After 0.5 s, simulates a click on the first icon. This selects the first filter, or
        // opens the store if that filter is locked.
        CoroutineManager.Instance.DoAction(CoroutineRunner.ActionAfterDelay(() =>
        {
            filterSetScripts[0].Items[0].GetComponent<Button>().onClick.Invoke();
        }, 0.5f));

        // These subscriptions are removed again in OnDestroy.
        PluginManager.Instance.OnAdsRemoveHandler += OnCloseVideo;
        PluginManager.Instance.OnAdsShowHandler += OnAdsShow;
    }

    /// <summary>
    /// Sets tex1 as the blend texture and tex2 as _VignetteTex on BlendView's material. A previous
    /// texture with a different name is unloaded first. A null texture only logs and leaves that
    /// slot unchanged.
    /// </summary>
    void OnChangeBlendImp(Texture2D tex1, Texture2D tex2)
    {
        
        if (tex1 == null)
        {
            Log.d("blend image load failed");
        }
        else
        {
            // The name check keeps a texture from being unloaded when the same one is set again.
            if (BlendView.material.mainTexture != null
                && BlendView.material.mainTexture.name != tex1.name)
            {
                Resources.UnloadAsset(BlendView.material.mainTexture);
            }

            BlendView.material.SetTexture("_MainTex", tex1);
        }
        if (tex2 == null)
        {
            Log.d("vignette image load failed");
        }
        else
        {
            var oldTex =  BlendView.material.GetTexture("_VignetteTex");
            if (oldTex!= null
                && oldTex.name!= tex2.name)
            {
                Resources.UnloadAsset(oldTex);
            }
            BlendView.material.SetTexture("_VignetteTex", tex2);
        }
    }

    /// <summary>
    /// The panel is 2.9 cell heights tall; a 200-unit cell gives 580.
    /// </summary>
    private float BottomPanelHight
    {
        get { return 2.9f * m_CellSize.y; }
    }

    private float BottomPanelPosY
    {
        // MoveBottomPanel tweens between this raised value and 0.
        get { return BottomPanelHight + C.AdAreaHeight; }
    }

    /// <summary>
    /// Set when a press starts off the UI; the matching release toggles the label.
    /// </summary>
    private bool _isDown = false;

    protected virtual void KeepPos()
    {
    }

    public virtual void Update()
    {
        // Mouse button state is only read while at least one touch is present, and two or more
        // touches are ignored.
        if (Input.touchCount == 0)
        {
            return;
        }
        else if (Input.touchCount < 2)
        {
            // Presses and releases over UI are skipped, so tapping a button does not toggle the
            // label.
            if (UGUIUtils.CheckMouseOnUGUI()) return;
            if (Input.GetMouseButtonDown(0))
            {
                if (!_isDown)
                {
                    _isDown = true;
                }
            }
            else if (_isDown)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    _isDown = false;
                    LabelScript.SwitchShow();
                }
            }
        }
    }

    /// <summary>
    /// Objects spawned for the current filter, replaced each time OnChangeParticle runs.
    /// </summary>
    private List<Transform> m_Particles = new List<Transform>();

    public virtual void OnDestroy()
    {
        PluginManager.Instance.OnAdsRemoveHandler -= OnCloseVideo;
        PluginManager.Instance.OnAdsShowHandler -= OnAdsShow;
    }

    /// <summary>
    /// For PreLoad ads only, resumes the webcam and unfreezes the label; other ad types are
    /// ignored.
    /// </summary>
    public void OnCloseVideo(AdType adType)
    {
        if (adType == AdType.PreLoad)
        {
            webCamTextureToMatHelper.Play();
            LabelScript.Unfreeze();
        }
    }

    /// <summary>
    /// For PreLoad ads, pauses the webcam if it is playing, initialises it if it has not been, and
    /// freezes the label.
    /// </summary>
    public void OnAdsShow(AdType adType)
    {
        if (adType == AdType.PreLoad)
        {
            if (webCamTextureToMatHelper.IsPlaying())
            {
                webCamTextureToMatHelper.Pause();
            }
            if (!webCamTextureToMatHelper.IsInited())
            {
                webCamTextureToMatHelper.Init();
            }
            LabelScript.Freeze();
        }
    }

    protected override string GetSceneName()
    {
        return C.SELFIE_SCENE_NAME;
    }

    /// <summary>
    /// Calls the show or hide hook, then tweens the panel's anchored Y to the raised position or to
    /// 0 over LabelScript.duration. KeepPos is called on every tween update so subclasses can
    /// follow the panel.
    /// </summary>
    private void MoveBottomPanel(bool toUp)
    {
        if (toUp)
        {
            OnBottomShow();
            BottomPanel.DOAnchorPosY(BottomPanelPosY, LabelScript.duration)
                .OnUpdate(() =>
                {
                    KeepPos();
                });
        }
        else
        {
            OnBottomHide();
            BottomPanel.DOAnchorPosY(0, LabelScript.duration)
                .OnUpdate(() =>
                {
                    KeepPos();
                });
        }
    }

    protected virtual void OnBottomHide()
    {
            
    }

    protected virtual void OnBottomShow()
    {
            
    }
}
