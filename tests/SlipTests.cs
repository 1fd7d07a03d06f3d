// The slips that gave wrong results: each test failed before its mend.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SlipTests : GameTest
{
	/// <summary>
	/// When the page texture's aspect differs from the page size, the face's vertical position must
	/// be scaled by the height ratio alone.
	/// </summary>
	[Fact]
	public void FaceOnAPageOfAnotherAspectIsPlacedByTheHeightRatio()
	{
		new GameObject("ControlPanel").AddComponent<ControlPanel>();
		var canvas = new GameObject("Canvas", typeof(RectTransform));
		canvas.AddComponent<Canvas>();
		StoryManager.Instance.EditStory(StoryManager.Instance.Stories[0].StoryName);
		StoryPage page = StoryManager.Instance.CurrentStory.PagesData[0];
		// CurrentPage is set to one less than the page's Index.
		StoryManager.Instance.CurrentPage = page.Index - 1;
		StoryManager.Instance.SetStoryPageFace(new FaceComicData { faceTextureName = Picture(40, 40, Color.blue) });
		var item = Resources.Load<GameObject>("Prefabs/UIElement/StoryPage").Add<StoryItemScript>(canvas.transform);
		Player.Frame();

		// The page texture is taller than the page, so the two ratios differ.
		var size = new Vector2(687, 500);
		item.SetData(StoryManager.Instance.CurrentStory, page, size, StoryViewType.StoryEdit);

		var content = item.GetComponentsInChildren<UnityEngine.UI.RawImage>().First(t => t.name == "content");
		float hr = size.y / content.texture.height;
		var face = item.GetComponentsInChildren<Decal>().First(t => t.name == "Face").rectTransform;
		// This checks that the texture's aspect really differs from the page's, so a width-based
		// ratio would give a different answer.
		Assert.True(content.texture.height != content.texture.width * size.y / size.x);
		// The expected y is the page's half-height minus the face centre scaled by hr. For
		// example, with a texture height of 1000, hr is 0.5; a face at y 200 with height 100 then
		// gives 250 − 250·0.5 = 125.
		Assert.Equal(size.y / 2 - (page.FaceRect.y + page.FaceRect.height / 2f) * hr, face.anchoredPosition.y, 3);
	}

	/// <summary>
	/// All 68 landmarks sit at the picture centre except 36 and 45, which lie one pixel to either
	/// side. The sticker fixed on landmark 29 must end at local (−30, −40), which cancels the
	/// parent's (30, 40) and puts it at the world origin.
	/// </summary>
	[Fact]
	public void LandmarkAtThePictureCentreLandsWhereTheXRulePutsIt()
	{
		var parent = new GameObject("Face");
		parent.transform.position = new Vector3(30, 40, 0);
		var sticker = new GameObject("Sticker", typeof(MeshFilter), typeof(MeshRenderer));
		sticker.transform.SetParent(parent.transform, false);
		var helper = sticker.AddComponent<TextureMappingHelper>();
		helper.FixedOnLandMark = 29;
		helper.H_UNIT = helper.V_UNIT = 100;
		var centre = new Vector2(320, 240);
		var points = Enumerable.Repeat(centre, 68).ToList();
		points[36] = centre + Vector2.left;
		points[45] = centre + Vector2.right;

		helper.UpdateVertices(points, centre, new Vector2(640, 480));

		Assert.Equal(-30f, sticker.transform.localPosition.x, 3);
		Assert.Equal(-40f, sticker.transform.localPosition.y, 3);
	}

	[Fact]
	public void SheetFramesStayInsideTheTextureInBothDirections()
	{
		var material = new Material(Resources.Load<Material>("Shaders/_FilterMat/" + FilterManager.Instance.FilterInfos[0].FilterShaderName));
		// Both a horizontal 4×2 sheet and a vertical 2×4 sheet of 8 frames are tried on a 400×100
		// texture.
		foreach (var (numX, numY, vertical) in new[] { (4, 2, 0), (2, 4, 1) })
		{
			var go = new GameObject("Sequence", typeof(MeshFilter), typeof(MeshRenderer));
			go.GetComponent<MeshRenderer>().sharedMaterial = material;
			go.GetComponent<MeshFilter>().sharedMesh = new Mesh();
			var frames = go.AddComponent<SimpleSequenceFrame>();
			var info = new DecalInfo { sequence = new SequenceFrameInfo { numX = numX, numY = numY, totalframe = 8, isvertical = vertical, duration = 0.8 } };
			frames.Initialize(info, new Texture2D(400, 100));

			frames.Play();
			var seen = new List<Vector2>();
			// 60 frames cover the 0.8 s loop several times. A maximum u and v of exactly 1 shows
			// that the edges are reached and never passed.
			for (int i = 0; i < 60; i++)
			{
				Player.Frame();
				seen.AddRange(go.GetComponent<MeshFilter>().mesh.uv);
			}
			Assert.Equal(new Vector2(1, 1), new Vector2(seen.Max(t => t.x), seen.Max(t => t.y)));
		}

		// A sticker's sheet picks its cell by the frame count; a vertical sheet fills each column first.
		var sticker = new GameObject("Sticker", typeof(MeshFilter), typeof(MeshRenderer));
		sticker.GetComponent<MeshRenderer>().sharedMaterial = material;
		var helper = sticker.AddComponent<TextureMappingHelper>();
		helper.RenderType = RenderType.SEQUENCE;
		helper.SequenceInfos = new[] { new SequenceFrameInfo { numX = 2, numY = 4, isvertical = 1 } };
		helper.StartRender();
		// The material's private offset table is read through reflection, so the _MainTex offset
		// can be sampled in each frame.
		var offsets = (Dictionary<string, Vector2>)typeof(Material).GetField("m_Offsets", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(helper.mats[0]);
		var cells = new List<Vector2>();
		for (int i = 0; i < 8; i++)
		{
			Player.Frame();
			cells.Add(offsets["_MainTex"]);
		}
		// In a 2×4 grid a cell is 0.5 wide and 0.25 tall, so the largest offsets 0.5 and 0.75 mean
		// the last column and the top row, both still inside the texture.
		Assert.Equal(new Vector2(0.5f, 0.75f), new Vector2(cells.Max(t => t.x), cells.Max(t => t.y)));
	}
}
