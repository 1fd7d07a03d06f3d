// Rules the jobs rest on: scene history, pop-up windows, filter switching, stickers, story faces.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Base for the rule tests: it adds a canvas builder and a vector check to GameTest.
/// </summary>
public abstract class RuleTest : GameTest
{
	/// <summary>A Canvas root over the screen with an EventSystem, as a scene has.</summary>
	protected static RectTransform NewCanvas()
	{
		new GameObject("EventSystem").AddComponent<EventSystem>();
		var go = new GameObject("Canvas", typeof(RectTransform));
		go.AddComponent<Canvas>();
		return (RectTransform)go.transform;
	}

	protected static void Near(Vector2 expected, Vector2 actual)
	{
		// Unity's Vector2 == allows a tiny tolerance, so results such as 172.8 match without exact
		// float equality. On failure the message prints both vectors.
		Assert.True(expected == actual, expected + " != " + actual);
	}
}

public class RuleTests : RuleTest
{
	[Fact]
	public void SceneHistoryGivesThePreviousScene()
	{
		var gm = Singleton<GameMgr>.Instance;
		// A fresh GameMgr already reports Home as the previous scene, before any load.
		Assert.Equal("Home", gm.PreviousSceneName);
		Player.Boot("Launch");
		// The Launch scene is still up at 4.5 seconds and gone by 6, leaving Home.
		Player.RunSeconds(4.5f);
		Assert.NotNull(Go("LaunchScene"));
		Player.RunSeconds(1.5f);
		Assert.Null(Go("LaunchScene"));
		Assert.Equal("Home", SceneName);
		gm.LoadScene("Selfie");
		Player.Frame();
		Assert.Equal("Selfie", SceneName);
		// PreviousSceneName is the scene active before the last LoadScene: Home while in Selfie,
		// Selfie once in Video.
		Assert.Equal("Home", gm.PreviousSceneName);
		gm.LoadScene("Video");
		Player.Frame();
		Assert.Equal("Selfie", gm.PreviousSceneName);
	}

	[Fact]
	public void OneWindowPerNameAndCloseOthers()
	{
		NewCanvas();
		var mgr = Singleton<PopWindowMgr>.Instance;
		var alert = mgr.Open<AlertWindow>(C.ALERT_WINDOW_NAME);
		// Opening a name that is already open returns that same window, even with another
		// animation.
		Assert.Same(alert, mgr.Open<AlertWindow>(C.ALERT_WINDOW_NAME, WindowAnimationType.ScaleFromCenter));
		Player.Frame();
		// closeOthers removes every other window; the destroy lands on the next frame.
		var store = mgr.Open<FullStoreWindow>(C.STORE_WINDOW_NAME, closeOthers: true);
		Player.Frame();
		Assert.True(alert == null);
		Assert.False(store == null);
		Assert.Single(Object.FindObjectsOfType<PopWindow>());
	}

	[Fact]
	public void WindowWithoutAnimationClosesAtOnceInOrder()
	{
		NewCanvas();
		var mgr = Singleton<PopWindowMgr>.Instance;
		var steps = new List<string>();
		var store = mgr.Open<FullStoreWindow>(C.STORE_WINDOW_NAME, onPostClose: () => steps.Add("open's close"));
		Player.Frame();
		// With no animation the close runs at once, before any frame. The pre callback already
		// hears the pop_up_close sound, then the post callback runs, then the onPostClose given to
		// Open.
		store.Close(WindowAnimationType.None,
			() => steps.Add("pre " + Singleton<AudioManager>.Instance.SFXAudioSource.clip.name),
			() => steps.Add("post"));
		Assert.Equal(new[] { "pre pop_up_close", "post", "open's close" }, steps);
		Player.Frame();
		Assert.True(store == null);

		var again = mgr.Open<FullStoreWindow>(C.STORE_WINDOW_NAME);
		Assert.False(again == null);
		Player.Frame();
		mgr.Close(C.STORE_WINDOW_NAME);
		Player.Frame();
		Assert.True(again == null);
		// Closing a name that has no open window must not throw.
		mgr.Close(C.STORE_WINDOW_NAME);
	}

	[Fact]
	public void FilterSwitchReachesTheSceneAndCloses()
	{
		Player.Boot("Selfie");
		Player.RunSeconds(1f);
		var fm = Singleton<FilterManager>.Instance;
		var icons = Object.FindObjectsOfType<FilterIconScript>().OrderBy(t => t.name).ToArray();
		var quad = Go("PhotoQuad").GetComponent<MeshRenderer>();
		var blend = Go("BlendView").GetComponent<MeshRenderer>();
		// The Selfie scene starts on filter 1. Icons are sorted by name, so index 2 is a stable
		// pick.
		Assert.Equal(1, fm.CurrentSelectedInfo.FilterId);

		fm.SwitchFilterSet(fm.FilterInfoDic[3], icons[2]);
		Player.RunSeconds(0.2f);
		// Within 0.2 seconds the switch has set the quad's material, both blend textures, the
		// filter's particle object, the selected icon and the music.
		Assert.StartsWith("Filter_Tropic", quad.sharedMaterial.name);
		Assert.Equal("blend_tropic", blend.material.GetTexture("_MainTex").name);
		Assert.Equal("vignette_soft", blend.material.GetTexture("_VignetteTex").name);
		Assert.NotNull(Go("Leaves(Clone)"));
		Assert.Null(Go("Bubbles(Clone)"));
		Assert.False(icons[0].selectIcon.gameObject.activeSelf);
		Assert.True(icons[2].selectIcon.gameObject.activeSelf);
		Assert.True(Singleton<AudioManager>.Instance.BgAudioSource.isPlaying);

		int loads = Logs.Count(l => l.Contains("load blend load1"));
		// Switching to the filter already selected changes nothing, so the blend is not loaded
		// again.
		fm.SwitchFilterSet(fm.FilterInfoDic[3], icons[2]);
		Player.RunSeconds(0.2f);
		Assert.Equal(loads, Logs.Count(l => l.Contains("load blend load1")));

		// CloseFilter clears the selection, restores the quad's own material and removes the
		// particles. A second close loads nothing.
		fm.CloseFilter();
		Player.RunSeconds(0.2f);
		Assert.Null(fm.CurrentSelectedInfo);
		Assert.StartsWith("PhotoQuad", quad.sharedMaterial.name);
		Assert.Null(Go("Leaves(Clone)"));
		Assert.False(icons[2].selectIcon.gameObject.activeSelf);
		loads = Logs.Count(l => l.Contains("load blend load1"));
		fm.CloseFilter();
		Player.RunSeconds(0.2f);
		Assert.Equal(loads, Logs.Count(l => l.Contains("load blend load1")));
	}

	[Fact]
	public void StickerSizeFollowsItsType()
	{
		// The expected sizes assume a screen 1080 wide: 0.4 of it is 432, and 432·120/300 = 172.8
		// keeps the picture's ratio.
		DecalManager.Instance.DecalRoot = NewCanvas();
		// type 1, 0.4 of the screen width, a 300x120 picture
		Near(new Vector2(432, 172.8f), DecalManager.Instance.AddDecalByID(3).rectTransform.sizeDelta);
		// type 0 is a frame: no size
		Near(Vector2.zero, DecalManager.Instance.AddDecalByID(1).rectTransform.sizeDelta);
		// Type 6 takes its ratio from the sequence cell rather than the picture: 0.5·1080 = 540
		// wide and 540·50/100 = 270 high.
		var info = new DecalInfo { id = 99, type = 6, name = "sun.png", size_rate_w = 0.5, sequence = new SequenceFrameInfo { cell_width = 100, cell_height = 50 } };
		Near(new Vector2(540, 270), DecalManager.Instance.AddDecal(info).rectTransform.sizeDelta);
	}

	[Fact]
	public void StickerWithTextFieldBecomesTextBubble()
	{
		DecalManager.Instance.DecalRoot = NewCanvas();
		var plain = DecalManager.Instance.AddDecalByID(6);
		// Decal 5 has a text field and decal 6 does not, so only 5 comes back as a
		// TextBubbleDecal.
		var bubble = DecalManager.Instance.AddDecalByID(5);
		Assert.IsNotType<TextBubbleDecal>(plain);
		var text = Assert.IsType<TextBubbleDecal>(bubble);
		// After a frame, the input field sits under the bubble, anchored from (0.15, 0.35).
		Player.Frame();
		Assert.Same(bubble.transform, text.InputScript.transform.parent);
		Near(new Vector2(0.15f, 0.35f), text.InputRectTransform.anchorMin);
	}

	[Fact]
	public void FacesAreKeptPerStoryUnderOneBasedPages()
	{
		var sm = Singleton<StoryManager>.Instance;
		var beach = new FaceComicData { faceTextureName = "beach" };
		var pool = new FaceComicData { faceTextureName = "pool" };
		sm.EditStory("Beach Day");
		sm.CurrentPage = 0;
		// SetStoryPageFace stores under CurrentPage + 1. Page 0 of Beach Day is therefore read
		// back as page 1, and nothing is kept under 0.
		sm.SetStoryPageFace(beach);
		sm.EditStory("Pool Party");
		sm.CurrentPage = 1;
		sm.SetStoryPageFace(pool);
		Assert.Same(beach, sm.GetStoryPageFace("Beach Day", 1));
		Assert.Null(sm.GetStoryPageFace("Beach Day", 0));
		Assert.Same(pool, sm.GetStoryPageFace("Pool Party", 2));

		// ClearFaceComicData clears only the story being edited, Pool Party, and leaves Beach
		// Day's face.
		sm.ClearFaceComicData();
		Assert.Null(sm.GetStoryPageFace("Pool Party", 2));
		Assert.Same(beach, sm.GetStoryPageFace("Beach Day", 1));
	}
}
