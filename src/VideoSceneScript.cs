/*
 * Filter camera scene that records a timed video clip and hands it to the save-and-share scene.
 * Start registers OnInitDone before base.Start, and that callback wires and places the record and
 * close-filter buttons. A record press starts the progress-bar coroutine and, once the start sound
 * ends, native capture. A second press, a full bar or the cancel button ends recording through
 * OnStopRecord, which restores the UI and stops capture, then moves on two seconds later if
 * saving. m_IsStopped is the flag these paths read and set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ImageAndVideoPicker;
using System.Collections;
using System.Collections.Generic;

public class VideoSceneScript : FilterCameraSceneScript {
    public AdvancedButton TakePhotoBtn;
    public Button AlbumBtn;
    public Button CloseFilter;
    public Image RecordProgress;

    public iVidCapPro vr;
    public AndroidVideoCapture capture;
    /// <summary>
    /// Set only when capture actually starts; OnStopRecord copies it into m_VideoPath.
    /// </summary>
    private string video_full_path = string.Empty;

    public Image BottomPanelBG;
    public RectTransform FilterPart;

    /// <summary>
    /// True while idle; the progress coroutine, the delayed capture start and Update all read it.
    /// </summary>
    private bool m_IsStopped = true;
    private string m_VideoPath = string.Empty;
    private bool m_IsSaveVideo;

    private void Awake()
    {
    }
    public override void Start () {
        // Assigned before base.Start so the callback is in place for the base class to call.
        OnInitDone = () =>
                                {
                                    TakePhotoBtn.AddOnClickAction(OnClickRecordBtn);
                                    CloseFilter.RemoveAllAndAddOnClickAction(() => { 
                                                                                      AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK);
                                                                                      FilterManager.Instance.CloseFilter();
                                                                                    });
                                    // Both buttons share one y so they stay aligned; when ads are
                                    // removed, both sit 200 units lower.
                                    if (PluginManager.Instance.IsAdRemovedByIAP)
                                    {
                                        TakePhotoBtn.rectTransform.anchoredPosition = new Vector2(0, -877);
                                        CloseFilter.GetComponent<RectTransform>().anchoredPosition = new Vector2(366, -877);
                                    }
                                    else
                                    {
                                        TakePhotoBtn.rectTransform.anchoredPosition = new Vector2(0, -677);
                                        CloseFilter.GetComponent<RectTransform>().anchoredPosition = new Vector2(366, -677);
                                    }
                                    TakePhotoBtn.GetComponent<RectTransform>().sizeDelta = m_CellSize * 1.35f;
            };

        base.Start();
    }

    private void OnClickRecordBtn()
    {
        // The returned clip's length later sets how long capture waits before it begins.
        AudioClip startRecordAudioClip = AudioManager.Instance.PlaySound(C.SFX_RECORD_START);
        // While recording, the close-filter button acts as cancel: it stops without saving and
        // rearms the record button.
        CloseFilter.RemoveAllAndAddOnClickAction(() =>
                                                    {
                                                        m_IsStopped = true;
                                                        OnStopRecord(false);
                                                        TakePhotoBtn.AddOnClickAction(OnClickRecordBtn);
                                                    });
        CloseFilter.GetComponent<AdvancedButton>().sprite = SpriteManager.GetSprite("VideoCancel");
        TakePhotoBtn.sprite = SpriteManager.GetSprite("Video_State");
        RecordProgress.gameObject.SetActive(true);
        // Recording hides the bottom background, the filter strip and the label; OnStopRecord
        // restores each of them.
        BottomPanelBG.color = Color.clear;
        FilterPart.gameObject.SetActive(false);
        LabelScript.gameObject.SetActive(false);
        RecordProgress.fillAmount = 0;

        Log.d("start record");
        m_IsStopped = false;
        StartCoroutine(DoRecordVideo());

        // The record button now stops and saves; after that it is rewired to start a new
        // recording.
        TakePhotoBtn.AddOnClickAction(()=>
                                    {
                                        m_IsStopped = true;
                                        OnStopRecord(true);
                                        TakePhotoBtn.AddOnClickAction(OnClickRecordBtn);
                                    });
        AudioManager.Instance.Replay(AudioManager.SoundType.BackgroundMusic);
        // Capture begins only after the start sound has played for its full length, at half the
        // configured width and height, unless the recording was stopped by then.
        CoroutineManager.Instance.DoActionWithDelay(() =>
                                                                    {
                                                                        if (m_IsStopped) return;
                                                                        video_full_path = C.GetVideoFilePath();
                                                                        capture.StartCapturing(C.VIDEO_WIDTH/2,C.VIDEO_HEIGHT/2,C.VIDEO_FRAME_RATE,C.VIDEO_BITRATE,video_full_path);
                                                                    }, startRecordAudioClip.length);
    }

    private IEnumerator DoRecordVideo()
    {
        while (RecordProgress.fillAmount < 1 && !m_IsStopped)
        {
            // Unscaled time keeps the bar's pace independent of Time.timeScale. If RECORD_DURATION
            // were 10, a 0.02 second frame would add 0.002, and the bar would fill in about 10
            // seconds.
            RecordProgress.fillAmount += Time.unscaledDeltaTime / C.RECORD_DURATION;
            yield return null;
        }
        // Reached only when the bar is full; a stop by button leaves the bar short of full and has
        // already called OnStopRecord, so no second call happens.
        if(RecordProgress.fillAmount >= 1)
        {
            m_IsStopped = true;
            OnStopRecord();
            TakePhotoBtn.AddOnClickAction(OnClickRecordBtn);
        }
    }

    private void OnStopRecord(bool isSave = true)
    {
        // isSave picks the stop or cancel sound and, through m_IsSaveVideo, decides whether the
        // scene changes afterwards.
        if (isSave)
        {
            AudioManager.Instance.PlaySound(C.SFX_RECORD_STOP);
        }
        else
        {
            AudioManager.Instance.PlaySound(C.BTN_CANCEL);
        }
        CloseFilter.GetComponent<AdvancedButton>().sprite = SpriteManager.GetSprite("Filter_Close");
        CloseFilter.RemoveAllAndAddOnClickAction(() => { 
                                                          AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK);
                                                          FilterManager.Instance.CloseFilter();
                                                        });
        BottomPanelBG.color = Color.white;
        FilterPart.gameObject.SetActive(true);
        LabelScript.gameObject.SetActive(true);
        RecordProgress.gameObject.SetActive(false);
        TakePhotoBtn.sprite = SpriteManager.GetSprite("ShotBtn_record");

        capture.StopCapturing();
        m_IsSaveVideo = isSave;
        m_VideoPath = video_full_path;
        // The scene change waits two seconds after StopCapturing; until then, m_IsSaveVideo and
        // m_VideoPath hold the result.
        CoroutineManager.Instance.DoActionWithDelay(OnVideoSaveFinished,delay:2);
    }

    private void OnVideoSaveFinished()
    {
        if (m_IsSaveVideo)
        {
            // The save scene gets the video path as its content, comes back here on back, and goes
            // home on next.
            GameMgr.Instance.SetSceneData(C.SAVE_AND_SHARE_SCENE, new SceneData
            {
                SceneTitle = "Save",
                BackSceneName = C.VIDEO_SCENE_NAME,
                NextSceneName = C.HOME_SCENE_NAME,
                SceneContent = m_VideoPath,
                ContentType = ContentType.Video
            });
            GameMgr.Instance.LoadScene(C.SAVE_AND_SHARE_SCENE);
        }
    }

    private void OnVideoSaveError(iVidCapPro.SessionStatusCode t)
    {
        // Only logs the status code it receives.
        Log.d(t);
    }

    public override void Update()
    {
        base.Update();
        // Runs every frame, so it decides close-filter visibility: shown throughout recording,
        // where it serves as cancel, and otherwise only while LabelScript is neither ToUp nor
        // IsFreezing.
        if (!m_IsStopped)
        {
            CloseFilter.gameObject.SetActive(true);
            return;
        }
        else if (!LabelScript.ToUp && !LabelScript.IsFreezing)
            CloseFilter.gameObject.SetActive(true);
        else
            CloseFilter.gameObject.SetActive(false);
    }

    protected override void OnBottomShow()
    {
        CloseFilter.gameObject.SetActive(true);
    }

    protected override void OnBottomHide()
    {
        CloseFilter.gameObject.SetActive(false);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // Sets the background music volume back to 1 when the scene goes away.
        AudioManager.Instance.SetAudioSourceVolume(1, AudioManager.SoundType.BackgroundMusic);
    }

    protected override string GetSceneName()
    {
        return C.VIDEO_SCENE_NAME;
    }
}
