// The public helpers the scripts offer, each on a path the job tests do not take.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DlibFaceLandmarkDetector;
using ImageAndVideoPicker;
using OpenCVForUnity;
using PrincessMirror;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each fact drives one public helper through branches the job tests leave out. Player, Logs, Run
/// and DataPath come from GameTest, so every fact runs inside the simulated player loop and its
/// captured log.
/// </summary>
public class HelperJobTests : GameTest
{
	/// <summary>
	/// Builds the same canvas root as RuleTest.NewCanvas, repeated here because this class derives
	/// from GameTest directly. The EventSystem is what lets taps issued through Run reach the
	/// buttons.
	/// </summary>
	static RectTransform NewCanvas()
	{
		new GameObject("EventSystem").AddComponent<EventSystem>();
		var go = new GameObject("Canvas", typeof(RectTransform));
		go.AddComponent<Canvas>();
		return (RectTransform)go.transform;
	}

	/// <summary>
	/// Passing false to SetParent keeps the new element's local values, so it sits at its parent's
	/// origin. The 400x200 size gives pointer hits an area to land on.
	/// </summary>
	static T Ui<T>(string name, Transform parent) where T : Component
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		((RectTransform)go.transform).sizeDelta = new Vector2(400, 200);
		return go.AddComponent<T>();
	}

	// A sticker mesh under a face object, as the filter scenes place them.
	static TextureMappingHelper Sticker(RenderType type, string tween = null)
	{
		// The sticker hangs under a separate Face object, so the assertions read its local
		// position, scale and angle.
		var sticker = new GameObject("Sticker", typeof(MeshFilter), typeof(MeshRenderer));
		sticker.transform.SetParent(new GameObject("Face").transform, false);
		var helper = sticker.AddComponent<TextureMappingHelper>();
		helper.RenderType = type;
		helper.TweenName = tween;
		// With both units at 100 the expected scales read directly as hundreds: a Scale of 0.5
		// becomes 50.
		helper.H_UNIT = helper.V_UNIT = 100;
		// A ratio of 1 is neutral; the SPINE fact lowers it to 0.1 to show that the ratio
		// multiplies the unit.
		helper.SpineScaleRatio = 1;
		return helper;
	}

	/// <summary>
	/// Builds 68 points, the count of the 68-point face layout, all at the frame centre (320,240).
	/// Only 36 and 45 are moved, the outer eye corners in that layout, so the eye line alone sets
	/// the angle. Repeat copies the struct, so every entry is independent.
	/// </summary>
	static List<Vector2> Landmarks(Vector2 leftEye, Vector2 rightEye)
	{
		var points = Enumerable.Repeat(new Vector2(320, 240), 68).ToList();
		points[36] = leftEye;
		points[45] = rightEye;
		return points;
	}

	static void Update(TextureMappingHelper helper, List<Vector2> points)
	{
		// The centre and size describe a 640x480 frame whose middle is (320,240), so landmark 29,
		// left at that point, lies at the frame's middle.
		helper.UpdateVertices(points, new Vector2(320, 240), new Vector2(640, 480));
	}

	/// <summary>
	/// Instantiating a copy of the loaded Filter_Sunny material leaves the Resources asset itself
	/// untouched when a fact changes or destroys the material.
	/// </summary>
	static Material NewMaterial() { return new Material(Resources.Load<Material>(C.GetMaterialPath("Filter_Sunny"))); }

	[Fact]
	public void ScreenshotByCameraAndSavedTexturesAreWrittenAsAsked()
	{
		var camera = new GameObject("Camera").AddComponent<Camera>();
		// Three outputs in DataPath: a JPEG from the camera, a file that must never appear, and a
		// PNG from SaveTexture.
		string jpg = Path.Combine(DataPath, "camera.jpg"), none = Path.Combine(DataPath, "none.jpg"), png = Path.Combine(DataPath, "saved.png");
		Texture2D passed = null;
		// The 64.9-pixel width comes back as 64, so fractional rect sizes are truncated. The
		// callback receives the very texture that is returned.
		var shot = Screenshot.ShotVByCamera(camera, new Rect(0, 0, 64.9f, 32), jpg, t => passed = t);
		Assert.Same(shot, passed);
		Assert.Equal((64, 32), (shot.width, shot.height));
		// The camera's target texture must be null again after the shot, or the camera would keep
		// rendering into it instead of the screen.
		Assert.Null(camera.targetTexture);
		var read = new Texture2D(2, 2);
		Assert.True(read.LoadImage(File.ReadAllBytes(jpg)));
		// FF D8 is the JPEG start marker, so the file holds JPEG data.
		Assert.Equal((0xFF, 0xD8), (File.ReadAllBytes(jpg)[0], File.ReadAllBytes(jpg)[1]));
		Assert.Equal((64, 32), (read.width, read.height));

		// With image type None the shot is still taken but nothing is written, and a null callback
		// is accepted.
		Screenshot.ShotVByCamera(camera, new Rect(0, 0, 8, 8), none, null, TextureFormat.RGB24, Screenshot.ScreenShotImageType.None);
		Assert.False(File.Exists(none));
		Screenshot.SaveTexture(shot, png);
		// 0x89 is the first byte of the PNG signature.
		Assert.Equal(0x89, File.ReadAllBytes(png)[0]);
		// ShotByRect reads the screen rather than a camera and overwrites the earlier JPEG.
		// LoadImage resizes the reused texture, so the 16x8 size comes from the new file.
		Screenshot.ShotByRect(new Rect(0, 0, 16, 8), jpg, null, TextureFormat.RGB24, Screenshot.ScreenShotImageType.JPG);
		Assert.True(read.LoadImage(File.ReadAllBytes(jpg)));
		Assert.Equal((16, 8), (read.width, read.height));
	}

	[Fact]
	public void RotateTextureTurnsThePicture()
	{
		// Red is x/4 and green is y, so all eight pixels differ. A single sampled pixel then shows
		// where a source corner went.
		var src = new Texture2D(4, 2);
		for (int x = 0; x < 4; x++)
			for (int y = 0; y < 2; y++) src.SetPixel(x, y, new Color(x / 4f, y, 0, 1));
		src.Apply();
		// Up returns the source instance itself, not a copy.
		Assert.Same(src, ImagePickerUtils.RotateTexture(src, ImageOrientation.Up));
		var down = ImagePickerUtils.RotateTexture(src, ImageOrientation.Down);
		// Down turns the picture 180 degrees: source (3,1), the far corner, lands at (0,0).
		Assert.Equal((4, 2, src.GetPixel(3, 1)), (down.width, down.height, down.GetPixel(0, 0)));
		var left = ImagePickerUtils.RotateTexture(src, ImageOrientation.Left);
		// Left swaps the size to 2x4 and brings source (3,0) to the origin.
		Assert.Equal((2, 4, src.GetPixel(3, 0)), (left.width, left.height, left.GetPixel(0, 0)));
		var right = ImagePickerUtils.RotateTexture(src, ImageOrientation.Right);
		// Right also gives 2x4, with source (0,1) at the origin.
		Assert.Equal((2, 4, src.GetPixel(0, 1)), (right.width, right.height, right.GetPixel(0, 0)));
		var upMirrored = ImagePickerUtils.RotateTexture(src, ImageOrientation.UpMirrored);
		// UpMirrored keeps 4x2 and moves (3,1) to (3,0): columns stay and rows flip.
		Assert.Equal((4, 2, src.GetPixel(3, 1)), (upMirrored.width, upMirrored.height, upMirrored.GetPixel(3, 0)));
		var downMirrored = ImagePickerUtils.RotateTexture(src, ImageOrientation.DownMirrored);
		// DownMirrored moves (3,0) to (0,0): rows stay and columns flip.
		Assert.Equal((4, 2, src.GetPixel(3, 0)), (downMirrored.width, downMirrored.height, downMirrored.GetPixel(0, 0)));
		var leftMirrored = ImagePickerUtils.RotateTexture(src, ImageOrientation.LeftMirrored);
		// LeftMirrored gives 2x4 with source (3,1) at the origin.
		Assert.Equal((2, 4, src.GetPixel(3, 1)), (leftMirrored.width, leftMirrored.height, leftMirrored.GetPixel(0, 0)));
		var rightMirrored = ImagePickerUtils.RotateTexture(src, ImageOrientation.RightMirrored);
		// RightMirrored gives 2x4 and puts source (3,0) at the top-left cell (0,3).
		Assert.Equal((2, 4, src.GetPixel(3, 0)), (rightMirrored.width, rightMirrored.height, rightMirrored.GetPixel(0, 3)));
		// An orientation outside the enum returns null rather than throwing.
		Assert.Null(ImagePickerUtils.RotateTexture(src, (ImageOrientation)99));
	}

	[Fact]
	public void PathsOfAudioAndDecorationsAndTheFolderListing()
	{
		// The Resources path drops the .mp3 extension, since Resources.Load takes names without
		// one.
		Assert.Equal("Audios/FilterBGM/Happy Day", C.GetFilterAudioPath("Happy Day.mp3"));
		// The streaming path adds .mp3 back and uses the Audio folder, not Audios.
		Assert.Equal(Application.streamingAssetsPath + "/Audio/FilterBGM/Happy Day.mp3", C.GetAudioStreamingPath("Happy Day"));
		Assert.Equal("Textures/decorates/crown/left", C.GetDecorateTexPath("crown", "left"));
		Assert.Equal("FilterSetAnim/cloud/skeleton", C.GetDecorateSpineData("cloud", "skeleton"));

		string root = Path.Combine(DataPath, "listed");
		Directory.CreateDirectory(Path.Combine(root, "sub"));
		File.WriteAllText(Path.Combine(root, "sub", "b.txt"), "b");
		File.WriteAllText(Path.Combine(root, "a.txt"), "a");
		// PrintDir walks the whole tree and writes each full file path followed by a newline.
		// Files in the root come before those in sub.
		Assert.Equal(Path.Combine(root, "a.txt") + "\n" + Path.Combine(root, "sub", "b.txt") + "\n", C.PrintDir(root));
		// A folder that does not exist yields an empty string instead of an exception.
		Assert.Equal(string.Empty, C.PrintDir(Path.Combine(DataPath, "missing")));
	}

	[Fact]
	public void StickerIsPlacedOnTheEyeLineAndScaledByTheFaceUnit()
	{
		var single = Sticker(RenderType.SINGLE);
		// Landmark 29 stays at the frame centre, so only scale and angle differ between the two
		// stickers.
		single.FixedOnLandMark = 29;
		single.Scale = new Vector2(0.5f, 2);
		// Eyes at (310,230) and (330,250) make an eye line sloping 45 degrees. With units of 100,
		// the Scale (0.5, 2) becomes a local scale of (50, 200).
		Update(single, Landmarks(new Vector2(310, 230), new Vector2(330, 250)));
		Assert.Equal(new Vector3(50, 200, 0), single.transform.localScale);
		// The angle reads 315, which is -45 degrees, because Unity reports Euler angles within 0
		// to 360. The 2 is the decimal precision.
		Assert.Equal(315, single.transform.localEulerAngles.z, 2);

		var spine = Sticker(RenderType.SPINE);
		spine.FixedOnLandMark = 29;
		// For SPINE the scale is SpineScaleRatio times the unit on both axes: 0.1 × 100 gives (10,
		// 10). Level eyes give angle 0.
		spine.SpineScaleRatio = 0.1f;
		Update(spine, Landmarks(new Vector2(310, 240), new Vector2(330, 240)));
		Assert.Equal(new Vector3(10, 10, 0), spine.transform.localScale);
		Assert.Equal(0, spine.transform.localEulerAngles.z, 2);
	}

	[Fact]
	public void StickerMotionsFallFloatAndShoot()
	{
		var points = Landmarks(new Vector2(310, 240), new Vector2(330, 240));
		var coconut = Sticker(RenderType.SPINE, "FallCoconut");
		Update(coconut, points);
		// FallCoconut starts well above the face, at (-200, 1000), before StartRender.
		Assert.Equal(new Vector3(-200, 1000, 0), coconut.transform.localPosition);
		coconut.StartRender();
		// After one second it has fallen to between 180 and 200. By 3.5 seconds in all, the
		// sticker has switched itself off.
		Player.RunSeconds(1);
		Assert.InRange(coconut.transform.localPosition.y, 180, 200);
		Player.RunSeconds(2.5f);
		Assert.False(coconut.gameObject.activeSelf);

		var cloud = Sticker(RenderType.SPINE, "FloatCloud");
		Update(cloud, points);
		// FloatCloud drifts 20 units per second, so one Update moves it by 20 times the frame's
		// deltaTime.
		Assert.Equal(20 * Time.deltaTime, cloud.transform.localPosition.x, 3);
		// Placed just short of 500, the cloud is wrapped by the next Update to about -500, so it
		// loops across the band from -500 to 500.
		cloud.transform.localPosition = new Vector3(499.9f, 0, 0);
		Update(cloud, points);
		Assert.InRange(cloud.transform.localPosition.x, -500, -499);

		var water = Sticker(RenderType.SINGLE, "ShotingWater");
		water.Offset = new Vector2(30, 40);
		Update(water, points);
		// ShotingWater takes its Offset as x and y, sits at depth -15, and spawns one WaterShot
		// clone as its child.
		Assert.Equal(new Vector3(30, 40, -15), water.transform.localPosition);
		Assert.Equal("WaterShot(Clone)", water.transform.GetChild(0).name);
		water.Reset();
		// Destroy only takes effect at the end of a frame, so a frame must pass before the child
		// count reads zero.
		Player.Frame();
		Assert.Equal(0, water.transform.childCount);
		// After Reset, the next Update spawns the jet again, as a single child.
		Update(water, points);
		Assert.Equal(1, water.transform.childCount);
	}

	[Fact]
	public void TrackedMeshOwnsItsMaterialDrawsOnTopAndFreesItsCopies()
	{
		var go = new GameObject("Part", typeof(MeshFilter), typeof(MeshRenderer));
		var shared = NewMaterial();
		var renderer = go.GetComponent<MeshRenderer>();
		renderer.sharedMaterial = shared;
		go.GetComponent<MeshFilter>().sharedMesh = new Mesh();
		// The helper is added before TrackedMesh, so it already exists when TrackedMesh looks it
		// up.
		var helper = go.AddComponent<TextureMappingHelper>();
		var tracked = go.AddComponent<TrackedMesh>();
		// TrackedMesh makes its own material copy and puts it on the renderer. It also sets the
		// sorting order to short.MaxValue, so the part draws above the rest.
		Assert.NotSame(shared, tracked.Material);
		Assert.Same(tracked.Material, renderer.sharedMaterial);
		Assert.Equal(short.MaxValue, renderer.sortingOrder);
		Assert.Same(helper, tracked.TextureMapHelper);
		// MeshFilter.mesh hands out an instance copy of the shared mesh. Both this copy and the
		// material copy must go when the object is destroyed.
		var mesh = tracked.MeshFilter.mesh;
		Object.Destroy(go);
		Player.Frame();
		// Destroyed Unity objects compare equal to null, which shows the copies were freed while
		// the shared material survives.
		Assert.True(mesh == null && tracked.Material == null);
		Assert.False(shared == null);

		// A renderer with no material only logs an error; adding the component does not throw.
		new GameObject("Bare", typeof(MeshFilter), typeof(MeshRenderer)).AddComponent<TrackedMesh>();
		Assert.Contains(Logs, l => l.Contains("Material does not exist."));
	}

	[Fact]
	public void FaceRectAndLandmarksAreDrawnIntoTheImage()
	{
		var mat = new Mat(50, 60, CvType.CV_8UC3);
		var red = new Scalar(255, 0, 0);
		// The rect spans x 10 to 30 and y 5 to 35. mat.get takes row then column, so (5,10) and
		// (35,30) are its corners, and (20,20) is inside, left unfilled by a 1-pixel outline.
		// Red's first channel is 255.
		OpenCVForUnityUtils.DrawFaceRect(mat, new UnityEngine.Rect(10, 5, 20, 30), red, 1);
		Assert.Equal(255, mat.get(5, 10)[0]);
		Assert.Equal(255, mat.get(35, 30)[0]);
		Assert.Equal(0, mat.get(20, 20)[0]);

		// Four rows of 17 points: the jaw (0-16) is one line, and its end is not joined to the brow (17).
		var face = new Mat(50, 60, CvType.CV_8UC1);
		// Point i sits at x = 5 + 3·(i mod 17), y = 10 + 10·(i div 17), so point 16 is (53,10) and
		// point 17 is (5,20). A line joining them would cross column 29 at row 15, which stays 0.
		var points = Enumerable.Range(0, 68).Select(i => new Vector2(i % 17 * 3 + 5, 10 + i / 17 * 10)).ToList();
		OpenCVForUnityUtils.DrawFaceLandmark(face, points, new Scalar(200), 1);
		Assert.Equal(200, face.get(10, 29)[0]);
		Assert.Equal(0, face.get(15, 29)[0]);

		var dots = new Mat(50, 60, CvType.CV_8UC1);
		// With only three points, each is drawn as a dot. From its centre at (5,10), the dot
		// reaches row 12 but not row 13.
		OpenCVForUnityUtils.DrawFaceLandmark(dots, points.Take(3).ToList(), new Scalar(200), 1);
		Assert.Equal(new double[] { 200, 200, 0 }, new[] { dots.get(10, 5)[0], dots.get(12, 5)[0], dots.get(13, 5)[0] });

		var detector = new FaceLandmarkDetector("model.dat");
		// SetImage hands the Mat's pixels to the detector as 60 wide, 50 high, 3 bytes per pixel.
		// The rect corner at row 5, column 10 starts at byte (5·60 + 10)·3 = 930, which holds
		// red's 255.
		OpenCVForUnityUtils.SetImage(detector, mat);
		Assert.Equal((60, 50, 3), (detector.ImageWidth, detector.ImageHeight, detector.ImageBytesPerPixel));
		Assert.Equal(255, detector.Image[(5 * 60 + 10) * 3]);
	}

	[Fact]
	public void SequenceFromItsJsonLoopsPausesAndStops()
	{
		var go = new GameObject("Sheet", typeof(MeshFilter), typeof(MeshRenderer));
		go.GetComponent<MeshRenderer>().sharedMaterial = NewMaterial();
		go.GetComponent<MeshFilter>().sharedMesh = new Mesh();
		var frames = go.AddComponent<SimpleSequenceFrame>();
		// Two columns in one row, two frames, a 0.2-second duration and looping on. The u of the
		// first vertex, 0 or 0.5, tells which column is shown.
		frames.sequenceInfo = "{\"numX\": 2, \"numY\": 1, \"totalframe\": 2, \"isvertical\": 0, \"duration\": 0.2, \"isloop\": 1}";
		var sheet = new Texture2D(8, 4);
		frames.Initialize(new DecalInfo(), sheet);
		// Initialize puts the sheet on the renderer's material as its main texture.
		Assert.Same(sheet, go.GetComponent<MeshRenderer>().material.mainTexture);
		System.Func<float> column = () => go.GetComponent<MeshFilter>().mesh.uv[0].x;

		frames.Play();
		var seen = new List<float>();
		for (int i = 0; i < 4; i++)
		{
			seen.Add(column());
			Player.RunSeconds(0.1f);
		}
		// Sampled every 0.1 seconds, the column alternates 0, 0.5. So the 0.2 seconds cover both
		// frames, and then the cycle repeats.
		Assert.Equal(new[] { 0f, 0.5f, 0f, 0.5f }, seen);
		frames.Pause();
		// While paused, the frame holds across 0.3 seconds; Play then resumes from it rather than
		// restarting.
		Player.RunSeconds(0.3f);
		Assert.Equal(0f, column());
		frames.Play();
		Player.RunSeconds(0.1f);
		Assert.Equal(0.5f, column());
		frames.Stop();
		// Stop also keeps showing the frame current at that moment.
		Player.RunSeconds(0.3f);
		Assert.Equal(0.5f, column());

		// A sheet that does not loop stops at its last frame, and Play starts it over.
		frames.sequenceInfo = frames.sequenceInfo.Replace("\"isloop\": 1", "\"isloop\": 0");
		// Initialize runs again so the edited sequenceInfo is read.
		frames.Initialize(new DecalInfo(), sheet);
		frames.Play();
		Player.RunSeconds(0.5f);
		// After 0.5 seconds the non-looping sheet rests on its last frame, 0.5. Play then starts
		// it again from frame 0.
		Assert.Equal(0.5f, column());
		frames.Play();
		Player.RunSeconds(0.05f);
		Assert.Equal(0f, column());
	}

	[Fact]
	public void TestComponentRunsTheButtonsActionsInTurnAndFreezesItMeanwhile()
	{
		// The Test component is given the button through ab; one frame lets its start-up run
		// before the tap.
		var ab = Ui<AdvancedButton>("TestBtn", NewCanvas());
		new GameObject("Test").AddComponent<Test>().ab = ab;
		Player.Frame();
		Run("tap TestBtn");
		var button = ab.GetComponent<Button>();
		// The first action logs "before" at once. The button then stays non-interactable with
		// transition None until "after" arrives, between 4.5 and 5 seconds.
		Assert.Contains("before", Logs);
		Assert.DoesNotContain("after", Logs);
		Assert.False(button.interactable);
		Assert.Equal(Selectable.Transition.None, button.transition);
		Run("wait 4.5");
		Assert.DoesNotContain("after", Logs);
		Run("wait 0.5");
		Assert.Contains("after", Logs);
		Assert.True(button.interactable);

		// A sound with no action plays at once and leaves the button usable.
		var sound = Ui<AdvancedButton>("SoundBtn", ab.transform.parent);
		// A default first action plus a second action with only a sound path.
		sound.AddOnClickAction(ActionInfo.GetDefault(), ActionInfo.GetOne(null, 0, "Audios/SFX/cancel"));
		Run("tap SoundBtn", "wait 1");
		Assert.Contains("Play sound: Audios/SFX/cancel", Logs);
		Assert.True(sound.GetComponent<Button>().interactable);
	}

	[Fact]
	public void OkConfirmWindowRunsItsActionAndCloses()
	{
		var bg = Ui<Image>("ConfirmPanel", NewCanvas());
		var window = bg.gameObject.AddComponent<OkConfirmWindow>();
		window.m_FullScreenBg = bg;
		window.m_WindowContent = Ui<Image>("WindowContent", bg.transform).rectTransform;
		window.OkBtn = Ui<AdvancedButton>("OkBtn", window.m_WindowContent);
		window.msgText = Ui<TMP_Text>("Message", window.m_WindowContent);
		window.okText = Ui<TMP_Text>("OkText", window.OkBtn.transform);
		window.Open(WindowAnimationType.ScaleFromCenter);
		window.SetText("Use this photo?", "Yes", "No");
		int done = 0;
		window.SetOkAction(() => done++);
		Run("wait 1");
		Assert.Equal(("Use this photo?", "Yes"), (window.msgText.text, window.okText.text));
		// Tapping OK runs the action exactly once. Within 1.5 seconds the window destroys itself,
		// which Unity's null comparison reveals.
		Run("tap OkBtn", "wait 1.5");
		Assert.Equal(1, done);
		Assert.True(window == null);
	}

	[Fact]
	public void StoriesLoadInOrderAndModeChangesAreAnnounced()
	{
		var sm = Singleton<StoryManager>.Instance;
		// The stories load with ids 0, 1, 2 and 3, 2, 3 pages. Each page carries a face rect
		// angle, 5 on the first page of story 1.
		Assert.Equal(new[] { 0, 1, 2 }, sm.Stories.Select(s => s.Id));
		Assert.Equal(new[] { 3, 2, 3 }, sm.Stories.Select(s => s.PagesData.Count));
		Assert.Equal(5, sm.Stories[1].PagesData[0].FaceRect.angle);
		var steps = new List<string>();
		sm.OnModeChanged = (from, to) => steps.Add(from + ">" + to);
		sm.OnEditStory = () => steps.Add("edit " + (sm.CurrentStory == null ? "none" : sm.CurrentStory.StoryName));
		sm.OnSelectStory = () => steps.Add("select");
		sm.EditStory("Pool Party");
		// An unknown name still raises OnEditStory with CurrentStory null, and it logs a message.
		sm.EditStory("No Such Story");
		sm.SelectAStory("Beach Day");
		// Setting CurrentMode raises OnModeChanged with the old and new modes; the mode was List
		// before.
		sm.CurrentMode = ViewMode.EditStory;
		Assert.Equal(new[] { "edit Pool Party", "edit none", "select", "List>EditStory" }, steps);
		Assert.Contains("Please check,no story named :No Such Story", Logs);
	}
}
