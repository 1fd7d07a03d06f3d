// Rules the jobs rest on: C's voice-over cadence and store ids, audio, gestures, screen rects, textures and file copies.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class RuleTestsMedia : RuleTest
{
	[Fact]
	public void VoiceOverEveryFourthCall()
	{
		// Over eight calls only the 1st and 5th return a clip path, one in every four. Both paths
		// load as AudioClips from Resources.
		for (int i = 0; i < 8; i++)
		{
			string selfie = C.GetRandomVOselfie(), edit = C.GetRandomVOedit();
			Assert.Equal(i % 4 == 0, selfie.Length > 0);
			Assert.Equal(i % 4 == 0, edit.Length > 0);
			if (i % 4 == 0)
			{
				Assert.NotNull(Resources.Load<AudioClip>(selfie));
				Assert.NotNull(Resources.Load<AudioClip>(edit));
			}
		}
	}

	[Fact]
	public void StoreIdsForGooglePlay()
	{
		string all = C.GetIAPID(C.IAP_ITEM_ALL_KEY);
		Assert.EndsWith(".unlockall", all);
		// All store ids share one root, and each item appends its own suffix to it.
		string root = all.Substring(0, all.Length - ".unlockall".Length);
		Assert.Equal(root + ".comic", C.GetIAPID(C.IAP_ITEM_COMIC_KEY));
		Assert.Equal(root + ".filter", C.GetIAPID(C.IAP_ITEM_FILTER_KEY));
		Assert.Equal(root + ".decorations", C.GetIAPID(C.IAP_ITEM_DECORATION_KEY));
		Assert.Equal(root + ".noads", C.GetIAPID(C.IAP_ITEM_NOADS_KEY));
		// A key that is not one of the item keys yields an empty string.
		Assert.Equal(string.Empty, C.GetIAPID("filters"));
	}

	[Fact]
	public void RawAudioIsBigEndianIntegersOverTwoToThe31()
	{
		// Each sample is a 4-byte big-endian signed integer divided by 2^31: 0x40000000 is 2^30,
		// giving 0.5, and 0xC0000000 gives -0.5. The last two bytes do not fill a sample and are
		// dropped.
		var bytes = new byte[] { 0x40, 0, 0, 0, 0xC0, 0, 0, 0, 7, 7 };
		var clip = AudioManager.CreateAudioClipFromBytes(bytes, "raw");
		Assert.Equal(2, clip.samples);
		Assert.Equal(44100, clip.frequency);
		var data = new float[2];
		clip.GetData(data, 0);
		Assert.Equal(new[] { 0.5f, -0.5f }, data);
	}

	[Fact]
	public void PlayEventsFollowTheClipInGameTime()
	{
		var am = Singleton<AudioManager>.Instance;
		var events = new List<string>();
		am.OnStartPlay += (s, c) => events.Add("start " + c.name + (s == am.BgAudioSource));
		am.OnStopPlay += (s, c) => events.Add("stop " + c.name);
		// The tone lasts one second at 44100 Hz. OnStartPlay names the background source, and
		// OnStopPlay comes between 0.9 and 1.1 seconds of game time.
		am.PlaySound(AudioClip.Create("tone", 44100, 1, 44100, false), AudioManager.SoundType.BackgroundMusic);
		Player.RunSeconds(0.1f);
		Assert.Equal(new[] { "start toneTrue" }, events);
		Player.RunSeconds(0.8f);
		Assert.Single(events);
		Player.RunSeconds(0.2f);
		Assert.Equal(new[] { "start toneTrue", "stop tone" }, events);
	}

	[Fact]
	public void TwoFingersZoomAndRotate()
	{
		var touch = new GameObject("GlobalTouch", typeof(RectTransform));
		touch.transform.SetParent(NewCanvas(), false);
		touch.AddComponent<GlobalTouch>();
		float zoom = 0, turn = 0;
		GlobalTouch.OnZoom = z => zoom += z;
		GlobalTouch.OnRotate = r => turn += r;
		// Gestures act around the point (540, 960). A pinch of 100 sums to zoom 1 with no turn, a
		// twist of 30 sums to 30·π/2, and the reverse twist brings the total back to 0.
		Player.Pinch(540, 960, 100);
		Assert.Equal(1f, zoom, 3);
		Assert.Equal(0f, turn, 3);
		Player.Twist(540, 960, 30);
		Assert.Equal(1f, zoom, 3);
		Assert.Equal(30 * Mathf.PI / 2, turn, 2);
		Player.Twist(540, 960, -30);
		Assert.Equal(0f, turn, 2);
	}

	[Fact]
	public void RectInScreenSpaceFromTheTop()
	{
		var panel = (RectTransform)new GameObject("Panel", typeof(RectTransform)).transform;
		panel.SetParent(NewCanvas(), false);
		panel.localScale = new Vector3(0.5f, 0.5f, 1);
		var rt = (RectTransform)new GameObject("Item", typeof(RectTransform)).transform;
		rt.SetParent(panel, false);
		rt.sizeDelta = new Vector2(400, 200);
		rt.pivot = new Vector2(0.25f, 0.75f);
		rt.position = new Vector3(100, 1800, 0);
		// The size halves with the panel's 0.5 scale, to 200x100. x is the left edge, 100 −
		// 0.25·200 = 50. y is measured from the top of a 1920-high screen: 1920 − (1800 +
		// 0.25·100) = 95.
		var r = rt.RectTransformToScreenSpace();
		Near(new Vector2(50, 95), r.position);
		Near(new Vector2(200, 100), r.size);
	}

	[Fact]
	public void TexturesLoadFromPathBytesAndStreamingAssets()
	{
		string png = Picture(30, 20, Color.white);
		var fromPath = TextureUtils.LoadFromPath(png);
		// Textures loaded from a path are named after the file name.
		Assert.Equal((30, 20, Path.GetFileName(png)), (fromPath.width, fromPath.height, fromPath.name));
		var fromBytes = TextureUtils.LoadFromBytes(File.ReadAllBytes(png));
		Assert.Equal((30, 20), (fromBytes.width, fromBytes.height));
		// Streaming paths are relative to StreamingAssets.
		var sticker = TextureUtils.LoadFromStreamingPath("Stickers/lips.png");
		Assert.Equal((200, 100, "lips.png"), (sticker.width, sticker.height, sticker.name));
	}

	[Fact]
	public void TextureErrorPaths()
	{
		// An empty path gives a 2-pixel placeholder named Error_…, a missing file throws an
		// IOException, and a missing streaming file gives null.
		var placeholder = TextureUtils.LoadFromPath(string.Empty);
		Assert.Equal(2, placeholder.width);
		Assert.StartsWith("Error_", placeholder.name);
		Assert.ThrowsAny<IOException>(() => TextureUtils.LoadFromPath(Path.Combine(DataPath, "none.png")));
		Assert.Null(TextureUtils.LoadFromStreamingPath("Stickers/none.png"));
	}

	[Fact]
	public void StreamingFileCopiedOnceUnlessRefreshed()
	{
		byte[] source = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "Stickers", "sun.png"));
		// The first call copies the streaming file under DataPath; a leading slash does not change
		// the destination.
		string dest = GeneralUtils.getFilePath("/Stickers/sun.png");
		Assert.Equal(Path.GetFullPath(Path.Combine(DataPath, "melvotro", "Stickers", "sun.png")), Path.GetFullPath(dest));
		Assert.Equal(source, File.ReadAllBytes(dest));
		// A copy already present is kept even when its content differs, until the refresh flag
		// forces a new copy.
		File.WriteAllBytes(dest, new byte[] { 1 });
		Assert.Equal(dest, GeneralUtils.getFilePath("Stickers/sun.png"));
		Assert.Single(File.ReadAllBytes(dest));
		GeneralUtils.getFilePath("Stickers/sun.png", true);
		Assert.Equal(source, File.ReadAllBytes(dest));
		// A source that does not exist returns an empty string and writes nothing.
		Assert.Equal(string.Empty, GeneralUtils.getFilePath("Stickers/none.png"));
		Assert.False(File.Exists(Path.Combine(DataPath, "melvotro", "Stickers", "none.png")));
	}

	[Fact]
	public void StreamingFileCopiedInACoroutine()
	{
		string got = null, missing = null;
		var cm = Singleton<CoroutineManager>.Instance;
		// The async variant copies into the folder named by its last argument and calls back
		// within one frame. A missing source gets an empty string.
		cm.DoAction(GeneralUtils.getFilePathAsync("Stickers/sun.png", p => got = p, false, "async"));
		cm.DoAction(GeneralUtils.getFilePathAsync("Stickers/none.png", p => missing = p));
		Player.Frame();
		Assert.Equal(Path.GetFullPath(Path.Combine(DataPath, "async", "Stickers", "sun.png")), Path.GetFullPath(got));
		Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "Stickers", "sun.png")), File.ReadAllBytes(got));
		Assert.Equal(string.Empty, missing);
	}

	[Fact]
	public void CurrentMilisecondsCountsMilliseconds()
	{
		// CurrentMiliseconds counts from the same zero as DateTime.Now.Ticks, in milliseconds.
		long before = System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
		Assert.InRange(GeneralUtils.CurrentMiliseconds, before, before + 1000);
	}
}
