/*
 * Drives the home screen: shows ads unless they were removed by purchase, wires the feature
 * buttons, loops the logo animation, starts background music and prompts for a rating after enough
 * visits. Each feature button runs an immediate particle-and-sound action, then a delayed action.
 * The delayed action either asks PluginManager for a runtime permission and continues in
 * OnPermissionAction, or goes straight on. Scene changes go through the launch scene, after
 * LaunchSceneScript's static DELAY_TIME and SCENE_NAME have been set. Static fields count visits
 * and mark the first entry across scene reloads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine;

public class HomeSceneScript : SceneBaseScript
{
	/// <summary>
	/// Static, so it survives scene reloads and counts each Start of the home screen until the
	/// rating prompt resets it.
	/// </summary>
	private static int HOME_TIMES = 0;
    
	public AdvancedButton PrivacyPolicy;
	public GameObject Logo;
    public AdvancedButton RateUs;
    public AdvancedButton Selfie;
    public AdvancedButton Video;
    public AdvancedButton Album;
    public AdvancedButton Comic;
    public GameObject particles;
	private GameObject m_Particles;
    public AdvancedButton StoreBtn;

    private static float storeIconHeight=0;
    public Camera camera;
    public MoreGameButton MoreGameBtn;

    /// <summary>
    /// True only for the first home Start in a run; Start clears it, so the extra ad request in
    /// Start happens only on later visits.
    /// </summary>
    private static bool firstIn = true;

    public Spine.Unity.SkeletonGraphic LogoAnim;

    private void Awake()
    {
        // Ads are requested only when they have not been removed by purchase; the numbers are
        // passed straight to the ads plugin.
        if (!PluginManager.Instance.IsAdRemovedByIAP)
        {
            PluginManager.Instance.adsPlugin.ShowAd(2722);

            PluginManager.Instance.adsPlugin.ShowAd(2720);
            PluginManager.Instance.adsPlugin.SetPosition(2720, 167);
        }
                
        // Awake places the store button by anchor here; Start later sets its Y again from the
        // camera.
        StoreBtn.rectTransform.SetAnchorPositionY(C.AdAreaHeight);
    }

    /// <summary>
    /// Waits 3 s, then replays the logo click animation on track 1 every 4 s; it runs until this
    /// object is destroyed, because Unity stops a behaviour's coroutines then.
    /// </summary>
    IEnumerator RunLogo()
    {
        
        yield return new WaitForSeconds(3);
        while (true)
        {
            LogoAnim.AnimationState.SetAnimation(1, "Logo_Normal/Click", false);
            yield return new WaitForSeconds(4f);
        }
    }
    
	private void Start ()
    {
        // Module entry is delayed 0.3 s after Start.
        CoroutineManager.Instance.DoActionWithDelay (()=>{
            ModuleManager.Instance.EnterModule(C.MODULE_NAME_HOME, false);
            Debug.Log("Enter Home");
        },0.3f);

        LogoAnim.GetComponent<Button>().RemoveAllAndAddOnClickAction(() =>
        {
            AudioManager.Instance.PlaySound(C.VO_LOGO, AudioManager.SoundType.VoiceOver, false);
        });
        StartCoroutine(RunLogo());

        HOME_TIMES++;
		// Clears any permission callback left over from an earlier visit, so a late result is not
		// handled by old code.
		PluginManager.Instance.OnPermissionAction = null;

		// The first action runs at once with the click effect; the second runs after
		// C.BUTTON_ACTION_DELAY_WITH_SOUND with the feature's voice-over.
		Selfie.AddOnClickAction (
			ActionInfo.GetOne (() => {
				CreateParticle (Selfie.transform);
                AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK);
			}, 0f, C.BTN_FUNCTION_CLICK, AudioManager.SoundType.SFX),
			ActionInfo.GetOne (() => {
                // The callback is set before the request so the result can reach it; whatever the
                // result, it destroys the particles and clears itself.
                PluginManager.Instance.OnPermissionAction = (isOk) =>
                    {
                        if (isOk)
                        {
                            ModuleManager.Instance.EnterModule(C.MODULE_NAME_SELFIE, false);
                            // LaunchSceneScript reads these statics in its Start, so they must be
                            // set before the launch scene loads.
                            LaunchSceneScript.DELAY_TIME = C.SCENE_LOADING_TIME;
                            LaunchSceneScript.SCENE_NAME = C.SELFIE_SCENE_NAME;
                            GameMgr.Instance.LoadScene(C.LAUNCH_SCENE_NAME);
                        }
                        Destroy(m_Particles);
                        PluginManager.Instance.OnPermissionAction = null;
                    };
                PluginManager.Instance.permissiom.requestRuntimePermissions(101, 4L);
			}, C.BUTTON_ACTION_DELAY_WITH_SOUND, C.VO_SELFIE, AudioManager.SoundType.VoiceOver),
			BAT.ShakeScale);

        Comic.AddOnClickAction(
            ActionInfo.GetOne(() =>
            {
                CreateParticle(Comic.transform);
                AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK);
            }, 0f, C.BTN_FUNCTION_CLICK, AudioManager.SoundType.SFX),
            ActionInfo.GetOne(() =>
            {
                // Comic needs no permission and navigates directly from the delayed action.
                ModuleManager.Instance.EnterModule(C.MODULE_NAME_COMIC, false);
                Destroy(m_Particles);
                LaunchSceneScript.DELAY_TIME = C.SCENE_LOADING_TIME;
                LaunchSceneScript.SCENE_NAME = C.COMIC_SCENE_NAME;
                GameMgr.Instance.LoadScene(C.LAUNCH_SCENE_NAME);
            }, C.BUTTON_ACTION_DELAY_WITH_SOUND, C.VO_COMIC, AudioManager.SoundType.VoiceOver),
            BAT.ShakeScale);

		Video.AddOnClickAction (
			ActionInfo.GetOne (() => {
				CreateParticle (Video.transform);
                AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK);
			}, 0f, C.BTN_FUNCTION_CLICK, AudioManager.SoundType.SFX),
			ActionInfo.GetOne (() => {
                PluginManager.Instance.OnPermissionAction = (isOk) =>
                {
                    if (isOk)
                    {
                        ModuleManager.Instance.EnterModule(C.MODULE_NAME_VIDEO, false);
                        LaunchSceneScript.DELAY_TIME = C.SCENE_LOADING_TIME;
                        LaunchSceneScript.SCENE_NAME = C.VIDEO_SCENE_NAME;
                        GameMgr.Instance.LoadScene(C.LAUNCH_SCENE_NAME);
                    }
                    Destroy(m_Particles);
                    PluginManager.Instance.OnPermissionAction = null;
                };
                PluginManager.Instance.permissiom.requestRuntimePermissions(101, 4L);
            }, C.BUTTON_ACTION_DELAY_WITH_SOUND, C.VO_RECORD, AudioManager.SoundType.VoiceOver),
			BAT.ShakeScale);

		Album.AddOnClickAction (
			ActionInfo.GetOne (() => {
				CreateParticle (Album.transform);
                AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK);
			}, 0f, C.BTN_FUNCTION_CLICK, AudioManager.SoundType.SFX),
			ActionInfo.GetOne (() => {
				// Particles are cleared both here and in the callback, and each clear is guarded
				// by Unity's null test for destroyed objects.
				if (m_Particles) {
					Destroy (m_Particles.gameObject);
				}

                PluginManager.Instance.OnPermissionAction = (isOk) =>
                    {
                        if (isOk)
                        {
                            // On success, Album stays on the home scene and opens the image picker
                            // instead of loading a scene.
                            ModuleManager.Instance.EnterModule(C.MODULE_NAME_ALBUM, false);
                            AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK);

                            ImagePickerUtils.Instance.PickOneImage();
                        }

                        if (m_Particles)
                        {
                            Destroy(m_Particles.gameObject);
                        }
                        PluginManager.Instance.OnPermissionAction = null;
                    };
                PluginManager.Instance.permissiom.requestRuntimePermissions(101, 8388608L);

			}, C.BUTTON_ACTION_DELAY_WITH_SOUND, C.VO_ABLUM, AudioManager.SoundType.VoiceOver),
			BAT.ShakeScale);


        if (!firstIn && !PluginManager.Instance.IsAdRemovedByIAP)
        {
            // Awake already requests this ad; Start requests it again only on visits after the
            // first.
            PluginManager.Instance.adsPlugin.ShowAd(2722);
        }
        firstIn = false;


        RateUs.AddOnClickAction(
            ActionInfo.GetDefault(),
            ActionInfo.GetOne(() =>
                {
                    // The callbacks given to Open turn the more-games button off and back on
                    // around the window.
                    RateUsWindow window = PopWindowMgr.Instance.Open<RateUsWindow>(C.RATEUS_WINDOW_NAME, 
                        WindowAnimationType.ScaleFromCenter,
                        () =>
                        {
                            MoreGameBtn.gameObject.SetActive(false);
                        },
                        null,
                        () =>
                        {
                            MoreGameBtn.gameObject.SetActive(true);
                        },
                        true);
                    // Unlike the automatic prompt below, OK here does not set C.HasRated, so the
                    // automatic prompt can still appear.
                    window.SetOkAction(() =>
                    {
                        PluginManager.Instance.RateUs();
                    });
                }, C.BUTTON_ACTION_DELAY_WITH_SOUND, string.Empty, AudioManager.SoundType.SFX),
            BAT.ShakeScale
            );

        StoreBtn.AddOnClickAction(
            ActionInfo.GetDefault(),
            ActionInfo.GetOne(() =>
                {
                    PopWindowMgr.Instance.Open<FullStoreWindow>(C.STORE_WINDOW_NAME,WindowAnimationType.ScaleFromCenter,()=>
                        {
                            MoreGameBtn.gameObject.SetActive(false);
                        },null,()=>
                        {
                            MoreGameBtn.gameObject.SetActive(true);
                        },true);
                }, C.BUTTON_ACTION_DELAY_WITH_SOUND, string.Empty, AudioManager.SoundType.SFX),
            BAT.ShakeScale
            );
        
        PrivacyPolicy.AddOnClickAction(
            ActionInfo.GetDefault(),
            ActionInfo.GetOne(() =>
            {
                Application.OpenURL("http://www.studio.example/privacy/");
            }, C.BUTTON_ACTION_DELAY_WITH_SOUND, string.Empty, AudioManager.SoundType.SFX),
            BAT.ShakeScale
            );
        
        AudioManager.Instance.PlaySound(C.VO_LOGO, AudioManager.SoundType.VoiceOver, false);
        Debug.Log("HOMETIMES: " + HOME_TIMES);
        // The prompt shows when visits reach C.HOME_TIMES_BEFORE_RATEUS and HasRated is not 1. For
        // example, with a threshold of 3, the third home entry opens it 0.5 s later, and the
        // counter restarts at 0.
        if (HOME_TIMES>=C.HOME_TIMES_BEFORE_RATEUS && PlayerPrefs.GetInt(C.HasRated, 0) != 1)
        {
            CoroutineManager.Instance.DoActionWithDelay(() =>
                {
                    RateUsWindow window = PopWindowMgr.Instance.Open<RateUsWindow>(C.RATEUS_WINDOW_NAME,
                        WindowAnimationType.ScaleFromCenter,
                        () =>
                        {
                            MoreGameBtn.gameObject.SetActive(false);
                        },
                        null,
                        () =>
                        {
                            MoreGameBtn.gameObject.SetActive(true);
                        },
                        true);
                    window.SetOkAction(() =>
                    {
                        // Storing 1 stops this automatic prompt from appearing again.
                        PlayerPrefs.SetInt(C.HasRated, 1);
                        PluginManager.Instance.RateUs();
                    });
                }, 0.5f);
            
            HOME_TIMES = 0;
        }
        
        // This is the world Y of the screen's top edge; the store button goes to its negation plus
        // 1.54, so a top of 5 gives -3.46.
        float cameraTopY = camera.ScreenToWorldPoint(new Vector3(0, Screen.height)).y;
        storeIconHeight = -cameraTopY + 1.54f;
        StoreBtn.transform.SetPosY(storeIconHeight);

        AudioManager.Instance.PlaySound(C.HOME_BGM,AudioManager.SoundType.BackgroundMusic,true);
    }

	protected override string GetSceneName ()
	{
		return C.HOME_SCENE_NAME;
	}

	/// <summary>
	/// Replaces m_Particles with a new instance under the given button at local origin and unit
	/// scale, so only the latest instance is tracked for later destruction.
	/// </summary>
	private Transform CreateParticle(Transform parent){
		m_Particles = Instantiate(particles);
		m_Particles.transform.SetParent(parent);
		m_Particles.transform.localScale = Vector3.one;
		m_Particles.transform.localPosition = Vector3.zero;
		return m_Particles.transform;
	}
}
