using Plugin_Ext;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SaveShareSceneScript : SceneBaseScript
{
	public TMP_Text Title;
	public AdvancedButton OkBtn;

	public RawImage PhotoView;

	public RenderHeads.Media.AVProVideo.DisplayUGUI VideoView;

	public AdvancedButton SaveBtn;
	public AdvancedButton ShareBtn;
	public AdvancedButton RephotoBtn;

	public RectTransform BottomSavePanel;

	// face to face share
	public RectTransform SharePanel;
	public AdvancedButton MsgButton;
	public AdvancedButton MailButton;

	public PanelScalar PanelScalarScript;

	private string lMsg = string.Empty;
	private string lSubject = string.Empty;

	private string contentPath = string.Empty;
	private System.Action m_OnShareFailed, m_OnShareSucceed;

	int frameWidth;
	int frameHeight;
	Texture2D videoFrameTexture;

	public RenderHeads.Media.AVProVideo.MediaPlayer VideoPlayer;

	override public void Start()
	{
		SetSharePanelVisible(false);
		base.Start();
		BottomSavePanel.anchoredPosition = new Vector2(0, C.AdAreaHeight);
		BackBtn.AddOnClickAction(() =>
		{
			GameMgr.Instance.LoadScene(m_SceneData.BackSceneName);
		});

		Title.text = this.m_SceneData.SceneTitle;
		// set title
		OkBtn.AddOnClickAction(() =>
		{
			LaunchSceneScript.DELAY_TIME = C.SCENE_LOADING_TIME;
			LaunchSceneScript.SCENE_NAME = C.HOME_SCENE_NAME;
			GameMgr.Instance.LoadScene(C.LAUNCH_SCENE_NAME);
		});

		// set RePhoto button

		float height = PanelScalarScript.rectTransform.rect.height;
		float width = 0;

		switch (m_SceneData.ContentType)
		{
			case ContentType.Texture:
				if (m_SceneData.BackSceneName == C.COMIC_SCENE_NAME)
				{
					RephotoBtn.sprite = SpriteManager.GetSprite("RePlay");
					RephotoBtn.AddOnClickAction(() =>
					{
						GameMgr.Instance.LoadSceneAsync(C.COMIC_SCENE_NAME, C.SAVE_AND_SHARE_SCENE);
					});
				}
				else
				{
					RephotoBtn.sprite = SpriteManager.GetSprite("RePhoto");
					RephotoBtn.AddOnClickAction(() =>
					{
						GameMgr.Instance.LoadScene(C.SELFIE_SCENE_NAME);
					});
				}

				PhotoView.gameObject.SetActive(true);
				PhotoView.texture = TextureUtils.LoadFromPath(m_SceneData.SceneContent);

				width = PhotoView.texture.width * height / PhotoView.texture.height;
				PhotoView.rectTransform.sizeDelta = new Vector2(width, height);
				break;
			case ContentType.Video:
				RephotoBtn.sprite = SpriteManager.GetSprite("rerecording");
				RephotoBtn.AddOnClickAction(() =>
				{
					GameMgr.Instance.LoadScene(C.VIDEO_SCENE_NAME);
				});
				VideoView.gameObject.SetActive(true);
				PlayVideo(m_SceneData.SceneContent);
				break;
		}

		SaveBtn.AddOnClickAction(() =>
		{
			PluginManager.Instance.OnPermissionAction = isOk =>
			{
				if (isOk)
				{
					switch (m_SceneData.ContentType)
					{
						case ContentType.Texture:
							if (PhotoView.texture != null)
							{
								var tex = PhotoView.texture as Texture2D;
								var data = tex.EncodeToJPG();
								PluginManager.Instance.sharePlugin.SaveImage(C.PROJECT_NAME, data, data.Length);
							}
							break;
						case ContentType.Video:
							if (!string.IsNullOrEmpty(m_SceneData.SceneContent))
							{
								PluginManager.Instance.sharePlugin.SaveVideo(m_SceneData.SceneContent, C.PROJECT_NAME);
							}
							break;
					}
				}
				else if (Application.platform == RuntimePlatform.Android)
				{
					// If the user denied permission, display the error message. 
					OnImageSaveFailed();
				}
				PluginManager.Instance.OnPermissionAction = null;
			};
			PluginManager.Instance.RequestPermission();
		});

		ShareBtn.AddOnClickAction(() =>
		{
			PluginManager.Instance.OnPermissionAction = isOk =>
			{
				if (isOk)
				{
					lSubject = "Check out my summer party look !";
					contentPath = m_SceneData.SceneContent;
					lMsg = "Hey, my friend. I just took a selfie with the new & hot app, Summer Party Makeup - Selfie Lense Camera  from @Example Studio. I love it! What do you think?";
					PluginManager.Instance.OnShareDidFailed -= m_OnShareFailed;
					PluginManager.Instance.OnShareDidSuccessed -= m_OnShareSucceed;
					PluginManager.Instance.OnShareDidFailed += m_OnShareFailed = () => { Log.d("share failed"); };
					PluginManager.Instance.OnShareDidSuccessed += m_OnShareSucceed = () => { Log.d("share succeed"); var win = PopWindowMgr.Instance.Open<AlertWindow>(C.ALERT_WINDOW_NAME); win.SetText("Shared succeed!"); };
					this.SetSharePanelVisible(true);
				}
				PluginManager.Instance.OnPermissionAction = null;
			};
			PluginManager.Instance.RequestPermission();
		});

		MsgButton.gameObject.SetActive(false);
		MsgButton.AddOnClickAction(this.OnMsgBtn);
		MailButton.AddOnClickAction(this.OnEmailBtn);
		PluginManager.Instance.OnImageSaveFailed += OnImageSaveFailed;
		PluginManager.Instance.OnImageSaveSuccessed += OnImageSaveSucceed;
		Plugin_Ext.PluginManager.Instance.sharePlugin.SetGameObjectNameForVideo(gameObject.name);
	}

	private void OnEmailBtn()
	{
		SetSharePanelVisible(false);

		if (m_SceneData.ContentType == ContentType.Texture)
		{
#if UNITY_IOS
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				var tex = PhotoView.texture as Texture2D;
				byte[] data = tex.EncodeToJPG();
				Plugin_Ext.PluginManager.Instance.sharePlugin.ShareToEmail(this.lSubject, this.lMsg, data);
			}
#elif UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android)
			{
				var tex = PhotoView.texture as Texture2D;
				byte[] data = tex.EncodeToJPG();
				Plugin_Ext.PluginManager.Instance.sharePlugin.ShareToEmail(this.lSubject, this.lMsg, data);
			}
#endif
		}
		else if (m_SceneData.ContentType == ContentType.Video)
		{
#if UNITY_IOS
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				Plugin_Ext.PluginManager.Instance.sharePlugin.ShareVideoToEmail(this.lSubject, this.lMsg, m_SceneData.SceneContent);
			}
#elif UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android)
			{
				Plugin_Ext.PluginManager.Instance.sharePlugin.ShareVideoToEmail(this.lSubject, this.lMsg, m_SceneData.SceneContent);
			}
#endif
		}
	}

	private void OnMsgBtn()
	{
		if (m_SceneData.ContentType == ContentType.Texture)
		{
#if UNITY_IOS
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				var tex = PhotoView.texture as Texture2D;
				byte[] data = tex.EncodeToJPG();
				Plugin_Ext.PluginManager.Instance.sharePlugin.ShareToMessage(this.lMsg, data);
			}
#elif UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android)
			{
				var tex = PhotoView.texture as Texture2D;
				byte[] data = tex.EncodeToJPG();
				Plugin_Ext.PluginManager.Instance.sharePlugin.ShareToMessage(this.lMsg, data);
			}
#endif
		}
		else if (m_SceneData.ContentType == ContentType.Video)
		{
#if UNITY_IOS
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				Plugin_Ext.PluginManager.Instance.sharePlugin.ShareVideoToMessage(this.lMsg, m_SceneData.SceneContent);
			}
#elif UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android)
			{
				Plugin_Ext.PluginManager.Instance.sharePlugin.ShareVideoToMessage(this.lMsg, m_SceneData.SceneContent);
			}
#endif
		}
		SetSharePanelVisible(false);
	}

	private void SetSharePanelVisible(bool isVisible)
	{
		this.SharePanel.gameObject.SetActive(isVisible);
		this.OkBtn.gameObject.SetActive(!isVisible);
		this.BackBtn.gameObject.SetActive(!isVisible);
	}

	private void Update()
	{
		if (this.SharePanel.gameObject.activeSelf)
		{
			if (!UGUIUtils.CheckMouseOnUGUI())
			{
				if (Input.touchCount > 0 || Input.GetMouseButton(0))
				{
					this.SetSharePanelVisible(false);
				}
			}
		}
	}

	private void OnDestroy()
	{
		PluginManager.Instance.OnShareDidFailed -= m_OnShareFailed;
		PluginManager.Instance.OnShareDidSuccessed -= m_OnShareSucceed;
		PluginManager.Instance.OnImageSaveFailed -= OnImageSaveFailed;
		PluginManager.Instance.OnImageSaveSuccessed -= OnImageSaveSucceed;
		if (PhotoView && PhotoView.mainTexture)
		{
			GameObject.Destroy(PhotoView.mainTexture);
			this.m_SceneData.SceneContent = string.Empty;
			PluginManager.Instance.OnPermissionAction = null;
		}
	}

	private void OnImageSaveFailed()
	{
		var win = PopWindowMgr.Instance.Open<AlertWindow>(C.ALERT_WINDOW_NAME);
		win.WindowDuration = 2.4f;
		win.SetText("Photo save to album failed, please check permission to access your photo library!");
	}
	/// iOS callback function
	public void OnImageSaveSucceed()
	{
		var win = PopWindowMgr.Instance.Open<AlertWindow>(C.ALERT_WINDOW_NAME);
		win.SetText("Photo saved into album!");
	}
	/// iOS callback
	public void OnSaveVideoSuccessed()
	{
		var win = PopWindowMgr.Instance.Open<AlertWindow>(C.ALERT_WINDOW_NAME);
		win.SetText("Video saved to album!");
	}
	/// iOS callback
	public void OnSaveVideoFailed()
	{
		var win = PopWindowMgr.Instance.Open<AlertWindow>(C.ALERT_WINDOW_NAME);
		win.WindowDuration = 2.4f;
		win.SetText("Video save to album failed, please check permission to access your photo library!");
	}

	private void PlayVideo(string videoPath)
	{
		var isSuccessed = VideoPlayer.OpenVideoFromFile(RenderHeads.Media.AVProVideo.MediaPlayer.FileLocation.AbsolutePathOrURL, videoPath);

		if (!isSuccessed)
		{
			var win = PopWindowMgr.Instance.Open<AlertWindow>(C.ALERT_WINDOW_NAME);
			win.SetText("Could not encode video on this phone hardware!");
			return;
		}

		VideoPlayer.Play();
	}

	protected override string GetSceneName()
	{
		return C.SAVE_AND_SHARE_SCENE;
	}

}
