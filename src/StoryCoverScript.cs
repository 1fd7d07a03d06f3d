/*
 * Shows one story's cover tile in the story list and handles taps on it. SetStoryData stores the
 * story and its cover path. Update loads the cover from streaming assets while the shown texture
 * does not match that path. A tap on a locked story opens the comics pack in the mini store, or
 * the no-network handler when offline. A tap on an unlocked story asks StoryManager to edit it
 * after one second. Lock state comes from purchase rights for the story's id.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class StoryCoverScript : LockItemScript
{
    public Button button;
    private RawImage m_Cover;
    private string m_CoverPath;

    public TMP_Text Title;

    private RawImage Cover
    {
        get
        {
            if (m_Cover == null)
            {
                // First throws if no child RawImage is named Cover. The result is cached after the
                // first lookup.
                m_Cover = GetComponentsInChildren<RawImage>().First(t => t.name == "Cover");
            }
            return m_Cover;
        }
    }
    // Use this for initialization
    void Start()
    {
        LockIcon.gameObject.SetActive(false);
        // The cover stays invisible until Update loads a texture and turns it white.
        Cover.color = Color.clear;
        button = GetComponent<Button>();
        button.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK, AudioManager.SoundType.SFX, false);
            // Locks screen input; the lock releases itself after 2 seconds.
            UGUIUtils.LockScreenWithAutoUnlock(2f);
            if (IsLocked)
            {
                if (!PluginManager.netAvailable)
                {
                    OnNetUnavailable();
                    return;
                }
                // Stores the tapped comic's type, its id and this tile in the inherited fields.
                var locker = PopWindowMgr.Instance.Open<MiniStoreWindow>(C.MINISTORE_WINDOW_NAME);
                locker.LoadPack("comics");
                CurrentClickedItemType = ItemType.eComic;
                CurrentClickedItemId = storyData.Id;
                CurrentClickItem = this;
            }
            else
            {
                CoroutineManager.Instance.DoAction(CoroutineRunner.ActionAfterDelay(() =>
                {
                    StoryManager.Instance.EditStory(storyData.StoryName);
                }, 1f));
            }
        });
    }

    protected override void CheckIsLocked()
    {
        if (storyData != null)
        {
            // Locked means there is no purchase right for this comic's id. Nothing changes while
            // no story data is set.
            var isLock = !IapManager.instance.CheckRights(ItemType.eComic, storyData.Id);
            IsLocked = isLock;
            LockIcon.gameObject.SetActive(IsLocked);
        }
    }

    private StoryData storyData;
    public void SetStoryData(StoryData sd)
    {
        storyData = sd;
        SetCover(C.GetStoryTexPath(storyData.StoryName, storyData.CoverImage));
        SetTitle(storyData.StoryName);
    }

    private void SetCover(string imgName)
    {
        m_CoverPath = imgName;
    }

    public override void Update()
    {
        base.Update();
        // Loads when no texture is shown, or when the path does not contain the shown texture's
        // name. Once a loaded texture's name is part of the path, later frames skip loading.
        if (Cover.mainTexture == null || !m_CoverPath.Contains(Cover.mainTexture.name))
        {
            Cover.color = Color.white;
            Texture2D cover = TextureUtils.LoadFromStreamingPath(m_CoverPath);
            if (cover == null)
            {
                // A failed load returns early, so the load is tried again on the next frame.
                Log.e("Can not load comic cover :" + m_CoverPath);
                return;
            }
            Log.d("set cover:" + cover.name);
            Cover.texture = cover;
        }
    }
    private void SetTitle(string title)
    {
        Title.text = title;
    }
}
