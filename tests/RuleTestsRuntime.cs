// Rules the jobs rest on: store rights and purchases, coroutine order and waits, the screen lock.
using System;
using System.Collections.Generic;
using Plugin_Ext;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTestsRuntime : RuleTest
{
	/// <summary>
	/// Looks up the store id for the key with C.GetIAPID and grants it on the iap plugin directly,
	/// so the item counts as owned without calling BuyItems.
	/// </summary>
	static void Grant(string key) { PluginManager.Instance.iapPlugin.Grant(C.GetIAPID(key)); }

	/// <summary>
	/// Filter 1 is open from the start, but filter 4 needs the filter pack. Decorate 8 and a locked
	/// story stay closed after the filter pack and open only with the all pack.
	/// </summary>
	[Fact]
	public void RightsFollowTheDataAndOwnedPacks()
	{
		var iap = IapManager.instance;
		// The story data must hold at least one locked story: otherwise Find returns null and
		// reading Id throws.
		int lockedStory = Singleton<StoryManager>.Instance.Stories.Find(s => s.IsLocked).Id;
		Assert.True(iap.CheckRights(ItemType.eFilter, 1));
		Assert.False(iap.CheckRights(ItemType.eFilter, 4));
		Grant(C.IAP_ITEM_FILTER_KEY);
		Assert.True(iap.CheckRights(ItemType.eFilter, 4));
		Assert.False(iap.CheckRights(ItemType.eDecorate, 8));
		Assert.False(iap.CheckRights(ItemType.eComic, lockedStory));
		Grant(C.IAP_ITEM_ALL_KEY);
		Assert.True(iap.CheckRights(ItemType.eDecorate, 8));
		Assert.True(iap.CheckRights(ItemType.eComic, lockedStory));
	}

	/// <summary>
	/// Buying a pack that was never granted, or buying a granted pack that does not cover the
	/// clicked item, must leave the item locked. Only a granted filter pack unlocks filter 4.
	/// </summary>
	[Fact]
	public void OnlyAPaidPurchaseThatCoversTheItemUnlocksIt()
	{
		var item = new GameObject("Item", typeof(RectTransform)).AddComponent<LockItemScript>();
		item.transform.SetParent(NewCanvas(), false);
		// Purchase handling reads these static click fields to find the item to unlock and where
		// to put the effect.
		LockItemScript.CurrentClickItem = item;
		LockItemScript.CurrentClickedItemType = ItemType.eFilter;
		LockItemScript.CurrentClickedItemId = 4;
		var iap = IapManager.instance;
		iap.BuyItems(C.IAP_ITEM_FILTER_KEY);
		iap.BuyItems(C.IAP_ITEM_NOADS_KEY);
		Grant(C.IAP_ITEM_COMIC_KEY);
		iap.BuyItems(C.IAP_ITEM_COMIC_KEY);
		// One frame passes before the checks, so an unlock effect spawned late would still be
		// counted.
		Player.Frame();
		Assert.Equal(0, item.transform.childCount);
		Assert.Same(item, LockItemScript.CurrentClickItem);
		Assert.False(iap.CheckRights(ItemType.eFilter, 4));
		Assert.False(PluginManager.Instance.IsAdRemovedByIAP);

		Grant(C.IAP_ITEM_FILTER_KEY);
		iap.BuyItems(C.IAP_ITEM_FILTER_KEY);
		Player.Frame();
		// The unlock shows as an UnlockEffect clone placed under the clicked item, and the click
		// item is then cleared.
		Assert.Equal("UnlockEffect(Clone)", item.transform.GetChild(0).name);
		Assert.Null(LockItemScript.CurrentClickItem);
		Grant(C.IAP_ITEM_NOADS_KEY);
		iap.BuyItems(C.IAP_ITEM_NOADS_KEY);
		Assert.True(PluginManager.Instance.IsAdRemovedByIAP);
	}

	/// <summary>
	/// The first action runs in the frame DoAction is called (a0), then one action in each
	/// following frame.
	/// </summary>
	[Fact]
	public void ActionsRunOneAFrameInOrder()
	{
		var done = new List<string>();
		int start = Time.frameCount;
		Singleton<CoroutineManager>.Instance.DoAction(new List<Action>
		{
			() => done.Add("a" + (Time.frameCount - start)),
			() => done.Add("b" + (Time.frameCount - start)),
			() => done.Add("c" + (Time.frameCount - start)),
		});
		Player.Frame();
		Player.Frame();
		Player.Frame();
		Assert.Equal(new[] { "a0", "b1", "c2" }, done);
	}

	/// <summary>
	/// The 0.5 s delay has not fired at 0.45 s but has at 0.55 s. The waiting action runs in the
	/// first frame after its predicate turns false.
	/// </summary>
	[Fact]
	public void DelayAndWaitWhile()
	{
		bool delayed = false, waited = false, hold = true;
		var cm = Singleton<CoroutineManager>.Instance;
		cm.DoActionWithDelay(() => delayed = true, 0.5f);
		cm.DoAction(CoroutineRunner.WaitBeforeAction(() => hold, () => waited = true));
		Player.RunSeconds(0.45f);
		Assert.False(delayed);
		Player.RunSeconds(0.1f);
		Assert.True(delayed);
		Assert.False(waited);
		hold = false;
		Player.Frame();
		Assert.True(waited);
	}

	[Fact]
	public void DelayedActionOutlivesASceneLoad()
	{
		Player.Boot("Home");
		bool ran = false;
		Singleton<CoroutineManager>.Instance.DoActionWithDelay(() => ran = true, 0.3f);
		// The delayed action still runs after LoadScene, so the coroutine manager's work is not
		// dropped with the Home scene.
		Singleton<GameMgr>.Instance.LoadScene("Selfie");
		Player.RunSeconds(0.4f);
		Assert.True(ran);
	}

	/// <summary>
	/// Builds a 200×200 image button on a new canvas and lets one frame pass before returning. The
	/// returned function reads the live click counter.
	/// </summary>
	static Func<int> Clicks()
	{
		var btn = new GameObject("Btn", typeof(RectTransform));
		btn.transform.SetParent(NewCanvas(), false);
		((RectTransform)btn.transform).sizeDelta = new Vector2(200, 200);
		btn.AddComponent<Image>();
		int clicks = 0;
		btn.AddComponent<Button>().onClick.AddListener(() => clicks++);
		Player.Frame();
		return () => clicks;
	}

	[Fact]
	public void LockedScreenIgnoresTaps()
	{
		var clicks = Clicks();
		UGUIUtils.LockScreen();
		// Locking twice and then unlocking once opens the screen again, so locks are not counted.
		UGUIUtils.LockScreen();
		// Tap still returns true here, yet no click reaches the button.
		Assert.True(Player.Tap("Btn"));
		Assert.Equal(0, clicks());
		UGUIUtils.UnlockScreen();
		Player.Tap("Btn");
		Assert.Equal(1, clicks());
	}

	[Fact]
	public void AutoUnlockAfterItsTime()
	{
		var clicks = Clicks();
		// Taps are blocked at 0.5 s and pass at 1.1 s, once the 1 s auto-unlock has run.
		UGUIUtils.LockScreenWithAutoUnlock(1f);
		Player.RunSeconds(0.5f);
		Player.Tap("Btn");
		Assert.Equal(0, clicks());
		Player.RunSeconds(0.6f);
		Player.Tap("Btn");
		Assert.Equal(1, clicks());
	}
}
