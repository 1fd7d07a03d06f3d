// One test for each job of the app, driven from the host's scenes by typed commands as a user gives them.
using System.IO;
using System.Linq;
using Plugin_Ext;
using PrincessMirror;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from a fresh boot (Player.Boot or BootToHome) and then moves only by typed
/// commands and waits. The seconds given to each wait are therefore part of what the test checks.
/// </summary>
public class JobTests : GameTest
{
	static string[] Files(string folder, string pattern = "*")
	{
		// A folder that does not exist gives an empty array instead of throwing. This lets
		// Assert.Empty and Single run on Gallery, Outbox or the cache before anything has been
		// written there. AllDirectories makes the pattern match in subfolders too.
		string dir = Path.Combine(DataPath, folder);
		return Directory.Exists(dir) ? Directory.GetFiles(dir, pattern, SearchOption.AllDirectories) : new string[0];
	}

	/// <summary>
	/// Positions after drags come out of float math, so they are compared by distance with 0.01 as
	/// the tolerance. For example, (640, 1010, 0) against (640.005, 1010, 0) passes. The failure
	/// message shows both vectors.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

	static Texture2D Png(string path)
	{
		// LoadImage replaces the 2×2 start size with the file's own size, so width and height can
		// be checked afterwards. The assertion fails the test when the bytes do not decode.
		var tex = new Texture2D(2, 2);
		Assert.True(tex.LoadImage(File.ReadAllBytes(path)));
		return tex;
	}

	// A touch on the middle of that object as it shows on screen.
	static string TouchOn(Component target)
	{
		// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so c[0] and c[2]
		// are opposite corners and their mean is the centre. Corners (100, 200) and (300, 400)
		// give "touch 200 300". Invariant formatting keeps a dot as the decimal separator under
		// any culture.
		var c = new Vector3[4];
		((RectTransform)target.transform).GetWorldCorners(c);
		return System.FormattableString.Invariant($"touch {(c[0].x + c[2].x) / 2} {(c[0].y + c[2].y) / 2}");
	}

	/// <summary>
	/// Takes the first TMP_Text under the named object, in hierarchy order. First throws when the
	/// object has no such text, which fails the test.
	/// </summary>
	static string Message(string window) { return Go(window).GetComponentsInChildren<TMP_Text>().First().text; }

	static AudioSource Source(AudioManager.SoundType type)
	{
		var am = Singleton<AudioManager>.Instance;
		// Background music and SFX each have their own source; every other type, VoiceOver
		// included, maps to the voice-over source.
		return type == AudioManager.SoundType.BackgroundMusic ? am.BgAudioSource : type == AudioManager.SoundType.SFX ? am.SFXAudioSource : am.VoiceOverAudioSource;
	}

	[Fact]
	public void LaunchScalesTheLogoAndLeadsHome()
	{
		Player.Boot("Launch");
		Assert.Equal(new Vector3(2, 2, 2), Go("LogoAnim").transform.localScale);
		// The scene must still be Launch at 4.5 s and be Home by 6 s, which brackets the moment of
		// the switch.
		Run("wait 4.5");
		Assert.Equal("Launch", SceneName);
		Run("wait 1.5");
		Assert.Equal("Home", SceneName);
		Assert.Null(Go("LaunchScene"));
	}

	[Fact]
	public void HomeLogoLinksRatingStoreAndAds()
	{
		BootToHome();
		// The strings are compared in order as written, so any change in the order or arguments of
		// the home ad calls fails here.
		Assert.Equal(new[] { "ShowAd 2722", "ShowAd 2720", "SetPosition 2720 167" }, PluginManager.Instance.adsPlugin.Calls);
		Assert.Equal("home bgm", Source(AudioManager.SoundType.BackgroundMusic).clip.name);
		Run("wait 3");
		Assert.Equal("Logo_Normal/Click", Find<SkeletonGraphic>().AnimationState.GetCurrent(1).Animation.Name);
		var voice = Source(AudioManager.SoundType.VoiceOver);
		// The voice source is checked idle first, so the later isPlaying can only come from the
		// tap on the logo.
		Assert.False(voice.isPlaying);
		Run("tap LogoAnim");
		Assert.True(voice.isPlaying);
		Assert.Equal("VO_logo", voice.clip.name);

		Run("tap PrivacyPolicy", "wait 2");
		Assert.Equal(new[] { "http://www.studio.example/privacy/" }, Player.OpenedUrls);
		Run("tap RateUs", "wait 2");
		Assert.NotNull(Go("RateUsPanel"));
		Assert.Null(Go("MoreGameBtn"));
		Run("tap OkBtn", "wait 1");
		Assert.Null(Go("RateUsPanel"));
		Assert.NotNull(Go("MoreGameBtn"));
		Assert.StartsWith("market://", Player.OpenedUrls.Last());
		Run("tap StoreBtn", "wait 2");
		Assert.NotNull(Go("StorePanel"));
	}

	[Fact]
	public void HomeButtonsNeedPermissionAndRatingComesEveryThirdVisitUntilRated()
	{
		BootToHome();
		// After deny the tap on Selfie leaves the scene on Home; after allow the same tap reaches
		// Selfie.
		Run("deny", "tap Selfie", "wait 3");
		Assert.Equal("Home", SceneName);
		Run("allow", "tap Selfie", "wait 3");
		Assert.Equal("Selfie", SceneName);
		Run("tap BackBtn", "wait 2", "tap Video", "wait 3");
		Assert.Equal("Video", SceneName);
		Run("tap BackBtn", "wait 2");
		Assert.Equal("Home", SceneName);
		// Coming back from Video is the third visit to Home: boot, back from Selfie, back from
		// Video. So the rating panel shows here, and OkBtn stores HasRated = 1.
		Assert.NotNull(Go("RateUsPanel"));
		Run("tap OkBtn", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("HasRated", 0));

		// With ads marked removed and the call log emptied, visits 4 to 6 must raise no ad call.
		// Visit 6 would again be a rating visit, but HasRated keeps the panel away.
		PluginManager.Instance.IsAdRemovedByIAP = true;
		PluginManager.Instance.adsPlugin.Calls.Clear();
		for (int visit = 4; visit <= 6; visit++)
		{
			Run("tap Comic", "wait 3");
			Assert.Equal("Comic", SceneName);
			Run("tap BackButton", "wait 3");
			Assert.Equal("Home", SceneName);
		}
		Assert.Null(Go("RateUsPanel"));
		Assert.Empty(PluginManager.Instance.adsPlugin.Calls);
	}

	[Fact]
	public void SelfieShowsTheCameraSwitchesFiltersAndTakesAPhoto()
	{
		BootToHome();
		// The camera gives a blue 800×600 picture, and the quad is scaled to that size in pixels.
		Run("camera " + Picture(800, 600, Color.blue), "tap Selfie", "wait 3");
		var quad = Go("PhotoQuad").GetComponent<MeshRenderer>();
		var camera = Assert.IsType<WebCamTexture>(quad.sharedMaterial.mainTexture);
		Assert.Equal(new Vector3(800, 600, 1), quad.transform.localScale);
		// The voice-over clip that plays on entry must be one that loads from
		// Audios/VoiceOver/Common by its own name.
		Assert.NotNull(Resources.Load<AudioClip>("Audios/VoiceOver/Common/" + Source(AudioManager.SoundType.VoiceOver).clip.name));
		Assert.Equal("filter_tropic", Go("FilterIcon2").GetComponent<Image>().sprite.name);
		// Filter 2 starts unlocked and filter 3 locked, as their lockIcon children show.
		Assert.Null(Go("FilterIcon2/lockIcon"));
		Assert.NotNull(Go("FilterIcon3/lockIcon"));

		Run("tap FilterIcon1", "wait 1");
		Assert.StartsWith("Filter_Beach", quad.sharedMaterial.name);
		// Applying a filter swaps the quad's material but keeps the same camera texture on it.
		// Closing the filter returns the quad's own material and removes the Sand effect.
		Assert.Same(camera, quad.sharedMaterial.mainTexture);
		var blend = Go("BlendView").GetComponent<MeshRenderer>().sharedMaterial;
		Assert.Equal("blend_beach", blend.GetTexture("_MainTex").name);
		Assert.Equal("vignette_soft", blend.GetTexture("_VignetteTex").name);
		Assert.NotNull(Go("Sand(Clone)"));
		Assert.True(Source(AudioManager.SoundType.BackgroundMusic).isPlaying);
		Run("tap CloseFilter", "wait 1");
		Assert.StartsWith("PhotoQuad", quad.sharedMaterial.name);
		Assert.Null(Go("Sand(Clone)"));

		Run("tap FilterIcon3", "wait 1");
		Assert.Equal("Filter_pack", Go("givenPack").GetComponent<AdvancedButton>().sprite.name);
		// Filter 3 is locked, so it opens the mini store with the filter pack. Offline, filter 4
		// shows the network alert instead of the mini store.
		Run("tap closeBtn", "wait 1", "offline", "tap FilterIcon4", "wait 0.5");
		Assert.Null(Go("MiniStorePanel"));
		Assert.Equal("Please check your network!", Message("AlertPanel"));
		Run("online", "wait 2");

		var helper = Find<WebCamTextureToMatHelper>();
		string device = helper.GetWebCamTexture().deviceName;
		// Switching must request the rear camera and open a different device. The ad show and
		// close handlers pause and resume the camera.
		Run("tap SwitchCameraBtn", "wait 0.5");
		Assert.False(helper.requestedIsFrontFacing);
		Assert.NotEqual(device, helper.GetWebCamTexture().deviceName);
		var selfie = Find<SelfieSceneScript>();
		selfie.OnAdsShow(AdType.PreLoad);
		Assert.False(helper.IsPlaying());
		selfie.OnCloseVideo(AdType.PreLoad);
		Assert.True(helper.IsPlaying());

		var panel = (RectTransform)Go("BottomPanel").transform;
		float shown = panel.anchoredPosition.y;
		Assert.True(shown > 0);
		// A touch at (540, 1300) brings the bottom panel's y down to 0; a second touch there
		// restores the y it had before.
		Run("touch 540 1300", "wait 1");
		Assert.Equal(0, panel.anchoredPosition.y);
		Run("touch 540 1300", "wait 1");
		Assert.Equal(shown, panel.anchoredPosition.y);

		Run("tap AlbumBtn", "wait 1");
		Assert.Equal("Selfie", SceneName);
		Run("tap TakePhotoBtn", "wait 2");
		Assert.Equal("PhotoEdit", SceneName);
		// The photo taken from the 800×600 camera must be saved as exactly one Photo__ cache file
		// of 1080×1920.
		var photo = Png(Files("Cache/textures", "Photo__*").Single());
		Assert.Equal((1080, 1920), (photo.width, photo.height));
		Run("tap BackBtn", "wait 1");
		Assert.Equal("Selfie", SceneName);
		Run("tap BackBtn", "wait 2");
		Assert.Equal("Home", SceneName);
	}

	[Fact]
	public void VideoRecordsCancelsAndStopsToSaveAndShare()
	{
		BootToHome();
		Run("tap Video", "wait 3", "tap TakePhotoBtn", "wait 1");
		var ring = Go("RecordProgress").GetComponent<Image>();
		// One second into recording the ring must be between 1% and 10% full. After 1 s of the 15
		// s limit, that is about 0.067.
		Assert.InRange(ring.fillAmount, 0.01f, 0.1f);
		// CloseFilter during recording cancels it: the scene stays on Video, the ring hides and
		// the filter part is back. A second cancel, after 0.6 s, must also leave capture stopped.
		Run("tap CloseFilter", "wait 3");
		Assert.Equal("Video", SceneName);
		Assert.False(ring.gameObject.activeSelf);
		Assert.NotNull(Go("FilterPart"));
		Run("tap TakePhotoBtn", "wait 0.6", "tap CloseFilter", "wait 3");
		Assert.False(Find<AndroidVideoCapture>().IsCapturing);

		// Two taps 2 s apart start and then stop a recording and lead to SaveAndShare. The player
		// must hold the pm_*.mp4 whose name sorts last, as Max picks it.
		Run("tap TakePhotoBtn", "wait 2", "tap TakePhotoBtn", "wait 3");
		Assert.Equal("SaveAndShare", SceneName);
		Assert.NotNull(Go("VideoView"));
		var player = Find<RenderHeads.Media.AVProVideo.MediaPlayer>();
		Assert.True(player.IsPlaying);
		Assert.Equal(Path.GetFileName(Files(".", "pm_*.mp4").Max()), Path.GetFileName(player.VideoPath));
		// For a video, the retake button shows its rerecording sprite and goes back to Video.
		Assert.Equal("rerecording", Go("RephotoBtn").GetComponent<AdvancedButton>().sprite.name);
		Run("tap RephotoBtn", "wait 1");
		Assert.Equal("Video", SceneName);
	}

	[Fact]
	public void VideoStopsByItselfAfterFifteenSecondsAndSavesToTheGallery()
	{
		BootToHome();
		// After 14 s of recording the scene is still Video; by 18 s the 15 s limit has stopped it
		// and SaveAndShare is open.
		Run("tap Video", "wait 3", "tap TakePhotoBtn", "wait 14");
		Assert.Equal("Video", SceneName);
		Run("wait 4");
		Assert.Equal("SaveAndShare", SceneName);
		string video = Find<RenderHeads.Media.AVProVideo.MediaPlayer>().VideoPath;
		// The recording is read as text and must contain "seconds 1". Saving must then leave a
		// single gallery file with exactly the same text.
		Assert.Contains("seconds 1", File.ReadAllText(video));
		Run("tap SaveBtn", "wait 1");
		Assert.Equal(File.ReadAllText(video), File.ReadAllText(Files("Gallery").Single()));
		Assert.Equal("Video saved to album!", Message("AlertPanel"));
	}

	[Fact]
	public void AlbumOpensThePickedPictureInPhotoEdit()
	{
		BootToHome();
		// pick readies a blue 300×200 picture for the picker. With permission denied, Album leaves
		// the scene on Home.
		Run("deny", "pick " + Picture(300, 200, Color.blue), "tap Album", "wait 3");
		Assert.Equal("Home", SceneName);
		Run("allow", "tap Album", "wait 3");
		Assert.Equal("PhotoEdit", SceneName);
		var photo = (Texture2D)Go("PhotoView").GetComponent<RawImage>().texture;
		Assert.Equal((300, 200), (photo.width, photo.height));
		// The edit view must show the picture as picked: same size and the same blue at pixel (10,
		// 10). Exactly one pick__ copy sits in the texture cache.
		Assert.Equal(Color.blue, photo.GetPixel(10, 10));
		Assert.StartsWith("pick__", Path.GetFileName(Files("Cache/textures").Single()));

		// Back twice returns to Home. Album again, with no new pick given, stays on Home, so one
		// pick serves only one opening.
		Run("tap BackBtn", "wait 1", "tap BackBtn", "wait 2", "tap Album", "wait 3");
		Assert.Equal("Home", SceneName);
	}

	[Fact]
	public void PhotoEditPlacesStickersFramesAndTextAndCapturesThePhoto()
	{
		BootToHome();
		Run("pick " + Picture(500, 1000, Color.blue), "tap Album", "wait 3");
		// A 500×1000 picture is shown at 1920×3840, scaled by 3.84 to 1920 wide with its 1:2 ratio
		// kept. The mask is sized to match.
		Assert.Equal(new Vector2(1920, 3840), Go("PhotoView").GetComponent<RawImage>().rectTransform.sizeDelta);
		Assert.Equal(new Vector2(1920, 3840), ((RectTransform)Go("PhotoMask").transform).sizeDelta);
		Assert.Equal("icon_sunglasses", Go("StickerIcon2").GetComponent<Image>().sprite.name);

		// Text first: a press after a tap on the background moves the pressed sticker by the distance from that tap
		// (GlobalTouch keeps the tap's point as its last one).
		Run("tap StickerIcon4", "wait 0.5", "touch 540 960", "touch 540 960", "type Hello");
		Assert.Equal("Hello", Go("EditAreaPanel").GetComponentInChildren<TextBubbleDecal>().InputScript.text);

		Run("tap StickerIcon2", "wait 0.5");
		// The sunglasses sticker is the last Decal under EditAreaPanel. A touch on its spot
		// selects it, shown by ControlPanel/CurrentSelection.
		var decal = Go("EditAreaPanel").GetComponentsInChildren<Decal>().Last();
		Assert.Equal("sunglasses.png", decal.texture.name);
		Run("touch 540 960");
		Assert.NotNull(Go("ControlPanel/CurrentSelection"));
		// A drag from (540, 960) by (100, 50) must move the sticker to (640, 1010). Pinch and
		// twist then act at that new point.
		Run("drag 540 960 100 50");
		Near(new Vector3(640, 1010), decal.transform.position);
		// A pinch of 100 must double the scale to 2, compared to 3 decimals.
		Run("pinch 640 1010 100");
		Assert.Equal(2, decal.transform.localScale.x, 3);
		Run("twist 640 1010 30");
		Assert.Equal(30 * Mathf.PI / 2, decal.transform.localEulerAngles.z, 1);
		// A touch away from the sticker clears the selection.
		Run("touch 540 1500");
		Assert.Null(Go("ControlPanel/CurrentSelection"));

		var frame = Go("PhotoFrame").GetComponent<RawImage>();
		// Sticker 0 puts the beach frame into PhotoFrame. Tapping it again clears the frame by
		// making its colour fully transparent.
		Run("tap StickerIcon0", "wait 0.5");
		Assert.Equal("frame_beach.png", frame.texture.name);
		Run("tap StickerIcon0", "wait 0.5");
		Assert.Equal(Color.clear, frame.color);

		// Sticker 7 is locked and opens the mini store with the decoration pack. After closeBtn,
		// OkBtn captures the edit and goes to SaveAndShare.
		Run("tap StickerIcon7", "wait 1");
		Assert.Equal("Decoration_Pack", Go("givenPack").GetComponent<AdvancedButton>().sprite.name);
		Run("tap closeBtn", "wait 1", "tap OkBtn", "wait 1");
		Assert.Equal("SaveAndShare", SceneName);
		// The capture is 960×1920: half as wide as it is tall, like the 500×1000 picture.
		var shot = Png(Files("Cache/textures", "PhotoWithSticker__*").Single());
		Assert.Equal((960, 1920), (shot.width, shot.height));
	}

	[Fact]
	public void ComicListsStoriesOpensOneAndGoesBack()
	{
		BootToHome();
		Run("tap Comic", "wait 3");
		var covers = Go("StoryList").GetComponentsInChildren<StoryCoverScript>();
		// Covers come in list order, so indexes 0 to 2 are Beach Day, Pool Party and Island Trip.
		Assert.Equal(new[] { "Beach Day", "Pool Party", "Island Trip" }, covers.Select(c => c.Title.text));
		Assert.Equal("pool_party_cover.png", covers[1].GetComponentsInChildren<RawImage>().First().texture.name);
		Vector3[] list = new Vector3[4], last = new Vector3[4];
		((RectTransform)Go("StoryList").transform).GetWorldCorners(list);
		covers[2].rectTransform.GetWorldCorners(last);
		// Corner 0 is bottom-left, so the last cover's bottom edge must not lie below the list's
		// bottom edge; all three fit without scrolling.
		Assert.True(last[0].y >= list[0].y, last[0].y + " < " + list[0].y);
		// Island Trip is locked and opens the mini store with the comic pack. Beach Day opens the
		// story editor with three pages.
		Run(TouchOn(covers[2]), "wait 2");
		Assert.Equal("Comic_pack", Go("givenPack").GetComponent<AdvancedButton>().sprite.name);
		Run("tap closeBtn", "wait 1", TouchOn(covers[0]), "wait 2");
		Assert.Null(Go("StoryListPanel"));
		Assert.Equal("Add your Face!", Go("Title").GetComponent<TMP_Text>().text);
		var pages = Go("ContentRoot").GetComponentsInChildren<StoryItemScript>();
		Assert.Equal(3, pages.Length);
		Assert.Equal("beach_day_2_noface.png", pages[1].GetComponentsInChildren<RawImage>().First().texture.name);
		// The first BackButton goes from the story to the list; the second goes Home.
		Run("tap BackButton", "wait 1");
		Assert.NotNull(Go("StoryListPanel"));
		Assert.Null(Go("StoryEditPanel"));
		Run("tap BackButton", "wait 2");
		Assert.Equal("Home", SceneName);
	}

	[Fact]
	public void ComicTakesTheFaceFromTheCameraAndCapturesThePage()
	{
		BootToHome();
		Run("camera " + Picture(400, 300, Color.blue), "tap Comic", "wait 3");
		Run(TouchOn(Find<StoryCoverScript>()), "wait 2");
		Run(TouchOn(Find<StoryItemScript>().GetComponentsInChildren<AdvancedButton>().First(b => b.name == "EditBtn")), "wait 3");
		// The first page's EditBtn leads to Selfie without the album button. Leaving with BackBtn
		// brings no photo, so the face decal stays at x = -2000.
		Assert.Equal("Selfie", SceneName);
		Assert.Null(Go("AlbumBtn"));
		Run("tap BackBtn", "wait 1");
		Assert.Equal("Comic", SceneName);
		Assert.Equal(-2000, Find<StoryItemScript>().GetComponentsInChildren<Decal>().First().rectTransform.anchoredPosition.x);

		// RephotoBtn then TakePhotoBtn returns to Comic with a Photo__ texture on the face, and
		// the face moves off x = -2000.
		Run("tap RephotoBtn", "wait 3", "tap TakePhotoBtn", "wait 2");
		Assert.Equal("Comic", SceneName);
		var face = Find<StoryItemScript>().GetComponentsInChildren<Decal>().First();
		Assert.StartsWith("Photo__", face.texture.name);
		Assert.NotEqual(-2000, face.rectTransform.anchoredPosition.x);
		// A drag on the face selects and moves it; only a tap on it takes a new photo.
		var k = new Vector3[4];
		face.rectTransform.GetWorldCorners(k);
		Vector3 at = face.transform.position;
		// The press lands 20 units inside the face's bottom-left corner, so it starts on the face,
		// then drags by (-30, 20). The scene must stay Comic and the face must move more than 10
		// units.
		string press = System.FormattableString.Invariant($"{k[0].x + 20} {k[0].y + 20}");
		Run("drag " + press + " -30 20", "wait 2");
		Assert.Equal("Comic", SceneName);
		Assert.True(Vector3.Distance(at, face.transform.position) > 10);

		Run("tap OkBtn", "wait 2");
		Assert.Equal("SaveAndShare", SceneName);
		var shot = Png(Files("Cache/textures", "comic__*").Single());
		// The captured page keeps StoryContentScript.CELL_RATIO as width over height, to 2
		// decimals. For a comic, the retake button shows RePlay and returns to Comic.
		Assert.Equal(shot.width * 1f / shot.height, StoryContentScript.CELL_RATIO, 2);
		Assert.Equal("RePlay", Go("RephotoBtn").GetComponent<AdvancedButton>().sprite.name);
		Run("tap RephotoBtn", "wait 2");
		Assert.Equal("Comic", SceneName);
	}

	[Fact]
	public void SaveAndShareSavesToTheGallerySharesByMailAndLeaves()
	{
		BootToHome();
		Run("pick " + Picture(400, 800, Color.blue), "tap Album", "wait 3", "tap OkBtn", "wait 1");
		Assert.Equal("Save", Go("Title").GetComponent<TMP_Text>().text);
		var photo = (Texture2D)Go("PhotoView").GetComponent<RawImage>().texture;
		// Even without stickers, the photo goes through capture, so the shown texture is a
		// PhotoWithSticker__ one.
		Assert.StartsWith("PhotoWithSticker__", photo.name);

		// Denied, saving shows a failure alert and writes nothing to Gallery. Allowed, it writes
		// one .jpg the size of the shown photo.
		Run("deny", "tap SaveBtn", "wait 1");
		Assert.StartsWith("Photo save to album failed", Message("AlertPanel"));
		Assert.Empty(Files("Gallery"));
		Run("allow", "wait 3", "tap SaveBtn", "wait 1");
		Assert.Equal("Photo saved into album!", Message("AlertPanel"));
		var saved = Png(Files("Gallery", "*.jpg").Single());
		Assert.Equal((photo.width, photo.height), (saved.width, saved.height));

		// After two ShareBtn taps the share panel must be open and OkBtn absent.
		Run("wait 2", "tap ShareBtn", "wait 1", "tap ShareBtn", "wait 1");
		Assert.NotNull(Go("SharePanel"));
		Assert.Null(Go("OkBtn"));
		Run("tap MailButton", "wait 1");
		Assert.Null(Go("SharePanel"));
		// Mail sharing closes the panel and writes email_1.txt and a non-empty email_1.jpg to
		// Outbox. Assert.Single requires the success line to be logged exactly once.
		Assert.StartsWith("Subject: Check out my summer party look !", File.ReadAllText(Files("Outbox", "email_1.txt").Single()));
		Assert.True(new FileInfo(Files("Outbox", "email_1.jpg").Single()).Length > 0);
		Assert.Equal("Shared succeed!", Message("AlertPanel"));
		Assert.Single(Logs, "share succeed");

		// Back from SaveAndShare goes to PhotoEdit; OkBtn there returns to SaveAndShare, where
		// RephotoBtn then opens Selfie.
		Run("wait 2", "tap BackBtn", "wait 1");
		Assert.Equal("PhotoEdit", SceneName);
		Run("tap OkBtn", "wait 1", "tap RephotoBtn", "wait 1");
		Assert.Equal("Selfie", SceneName);
		Run("tap TakePhotoBtn", "wait 1", "tap OkBtn", "wait 1", "tap OkBtn", "wait 2");
		Assert.Equal("Home", SceneName);
		// Once on Home, a SaveImage call given "Other" as its first argument must raise no alert.
		PluginManager.Instance.sharePlugin.SaveImage("Other", new byte[] { 1 }, 1);
		Run("wait 0.5");
		Assert.Null(Go("AlertPanel"));
	}

	[Fact]
	public void FullStoreAnswersUnpaidRestoresNothingAndNeedsTheNetwork()
	{
		BootToHome();
		// With nothing paid, buying the full pack logs "not paid", restoring finds 0 products, and
		// ads stay on.
		Run("tap StoreBtn", "wait 3", "tap fullPack", "wait 1", "tap restorePurchases", "wait 1");
		Assert.Contains("IapPlugin: purchase " + C.GetIAPID(C.IAP_ITEM_ALL_KEY) + " not paid", Logs);
		Assert.Contains("restored 0 products", Logs);
		Assert.False(PluginManager.Instance.IsAdRemovedByIAP);
		// Offline, no-ads shows the network alert, and no log line may name its id.
		Run("offline", "tap noAds", "wait 1");
		Assert.Equal("Please check your network!", Message("AlertPanel"));
		Assert.DoesNotContain(Logs, l => l.Contains(C.GetIAPID(C.IAP_ITEM_NOADS_KEY)));
		// Closing the store removes its panel and brings MoreGameBtn back.
		Run("online", "wait 2", "tap closeBtn", "wait 1");
		Assert.Null(Go("StorePanel"));
		Assert.NotNull(Go("MoreGameBtn"));
	}

	[Fact]
	public void MiniStoreSellsThePacksOpensTheStoreAndGivesAFreeTry()
	{
		BootToHome();
		Run("tap Selfie", "wait 3", "tap FilterIcon3", "wait 1.5");
		// After 1.5 s, the pack and store buttons in the mini store must both be at scale 1.
		Assert.Equal((1f, 1f), (Go("givenPack").transform.localScale.x, Go("StoreBtn").transform.localScale.x));
		// Each of three ways closes the mini store: an unpaid purchase, the free-try reward video,
		// and StoreBtn, which also opens the full store.
		Run("tap fullPack", "wait 1");
		Assert.Contains("IapPlugin: purchase " + C.GetIAPID(C.IAP_ITEM_ALL_KEY) + " not paid", Logs);
		Assert.Null(Go("MiniStorePanel"));
		Run("tap FilterIcon3", "wait 1.5", "tap GetItFreeBtn", "wait 2");
		Assert.Contains("PluginManager: reward video ended", Logs);
		Assert.Null(Go("MiniStorePanel"));
		Run("tap FilterIcon3", "wait 1.5", "tap StoreBtn", "wait 1");
		Assert.Null(Go("MiniStorePanel"));
		Assert.NotNull(Go("StorePanel"));
		Run("tap closeBtn", "wait 1");

		// Paid only because the test owns the pack: the icon that opened the store unlocks.
		Run("tap FilterIcon3", "wait 1.5");
		PluginManager.Instance.iapPlugin.Grant(C.GetIAPID(C.IAP_ITEM_FILTER_KEY));
		Run("tap givenPack", "wait 1");
		Assert.Contains("purchase paid: " + C.GetIAPID(C.IAP_ITEM_FILTER_KEY), Logs);
		// The icon that opened the mini store unlocks: an unlock effect appears under FilterIcon3
		// and its lock goes. The next tap then applies the sunset filter.
		Assert.NotNull(Go("FilterIcon3/UnlockEffect(Clone)"));
		Assert.Null(Go("FilterIcon3/lockIcon"));
		Run("tap FilterIcon3", "wait 1");
		Assert.StartsWith("Filter_Sunset", Go("PhotoQuad").GetComponent<MeshRenderer>().sharedMaterial.name);
	}

	[Fact]
	public void AlertClosesByItselfAndTheBackKeyAsksBeforeQuitting()
	{
		BootToHome();
		// Offline, a story cover shows the network alert, which closes by itself within 2.5 s of
		// the tap.
		Run("offline", "tap Comic", "wait 3", "tap StoryCover(Clone)", "wait 0.5");
		Assert.NotNull(Go("AlertPanel"));
		Run("wait 2");
		Assert.Null(Go("AlertPanel"));

		// Escape on Home asks before quitting and hides MoreGameBtn. Cancel undoes both without
		// quitting; OK on a second escape sets QuitRequested.
		Run("tap BackButton", "wait 2", "key escape", "wait 1");
		Assert.Equal("Are you sure you want to quit this game?", Message("OkCancelPanel"));
		Assert.Null(Go("MoreGameBtn"));
		Run("tap CancelBtn", "wait 1");
		Assert.Null(Go("OkCancelPanel"));
		Assert.NotNull(Go("MoreGameBtn"));
		Assert.False(Player.QuitRequested);
		Run("key escape", "wait 1", "tap OkBtn", "wait 1");
		Assert.True(Player.QuitRequested);
	}

	[Fact]
	public void AudioPlaysMusicEffectsAndVoiceWithEventsVolumeAndRawClips()
	{
		BootToHome();
		var am = Singleton<AudioManager>.Instance;
		var events = new System.Collections.Generic.List<string>();
		// The handlers record starts and stops by clip name. Within 3 s of the Video tap, the
		// button sound must both start and stop, and VO_record must start.
		am.OnStartPlay += (s, c) => events.Add("start " + c.name);
		am.OnStopPlay += (s, c) => events.Add("stop " + c.name);
		var music = Source(AudioManager.SoundType.BackgroundMusic);
		Assert.True(music.isPlaying && music.loop);
		Run("tap Video", "wait 3");
		Assert.Contains("start anniu_katong5", events);
		Assert.Contains("stop anniu_katong5", events);
		Assert.Contains("start VO_record", events);
		// In Video, the music is a clip that loads from C.FILTER_AUDIO_ROOT by its own name.
		Assert.NotNull(Resources.Load<AudioClip>(C.FILTER_AUDIO_ROOT + music.clip.name));

		// The call without a type must bring music to 0.3, while the voice-over source alone gets
		// 0.6. Leaving the scene puts music back to 1.
		am.SetAudioSourceVolume(0.3f);
		am.SetAudioSourceVolume(0.6f, AudioManager.SoundType.VoiceOver);
		Assert.Equal((0.3f, 0.6f), (music.volume, Source(AudioManager.SoundType.VoiceOver).volume));
		Run("tap BackBtn", "wait 2");
		Assert.Equal(1f, music.volume);

		// The raw clip plays on the SFX source with 2205 samples at 44100 Hz, that is 0.05 s. A
		// file must then exist at nexa/Audio/chime.nexa under DataPath.
		am.PlayStreamingAssetsSound("Audio/chime.nexa");
		var raw = Source(AudioManager.SoundType.SFX);
		Assert.True(raw.isPlaying);
		Assert.Equal(("chime.nexa", 2205, 44100), (raw.clip.name, raw.clip.samples, raw.clip.frequency));
		Assert.True(File.Exists(Path.Combine(DataPath, "nexa/Audio/chime.nexa")));
	}
}
