/*
 * Loads every story's JSON at construction and tracks the chosen story, current page, view mode
 * and face data per story page. Callers are notified through three delegates that start as logging
 * placeholders. EditStory sets CurrentStory before firing OnEditStory, and the face methods depend
 * on that story being set.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Events;

public class StoryManager : Singleton<StoryManager>
{
	private ViewMode m_CurrentMode;

    public int CurrentPage;
    public string PhotoEditTexureName;
    
    /// <summary>
    /// Field initialisers, including mFaceDic and mStoryDic, run before this body, so LoadStories
    /// can fill them. Setting CurrentMode last fires OnModeChanged(None, List) on the placeholder
    /// handler.
    /// </summary>
    private StoryManager ()
	{
		m_CurrentMode = ViewMode.None;
		LoadStories ();
		OnModeChanged = (ViewMode t1, ViewMode t2) => {
			Log.d ("OnModeChanged not set");
		};
        OnEditStory = () =>
        {
            Log.d("OnPreviewStory not set");
        };
		OnSelectStory = () => {
			Log.d ("OnSelectStory not set");
		};
		CurrentMode = ViewMode.List;
	}

    private Dictionary<string, Dictionary<int,FaceComicData>> mFaceDic = new Dictionary<string, Dictionary<int, FaceComicData>>();
	public ViewMode CurrentMode {
		get {
			return m_CurrentMode;
		}
		set {
			// Handlers run before the new value is stored, so CurrentMode still reads the old mode
			// inside them.
			Log.d (m_CurrentMode + " ---> " + value);
			if (OnModeChanged != null) {
				OnModeChanged (m_CurrentMode, value);
			}
			m_CurrentMode = value;
		}
	}

	private List<StoryData> m_Stories;
    private Dictionary<string, StoryData> mStoryDic=new Dictionary<string, StoryData>();
    public List<StoryAssetInfo> StoryInfos=new List<StoryAssetInfo>();

    public FaceComicData GetStoryPageFace(string storyName,int pageInx)
    {
        // Returns null when either the story or the page has no entry.
        if (!mFaceDic.ContainsKey(storyName))
        {
            return null;
        }

        if (!mFaceDic[storyName].ContainsKey(pageInx))
        {
            return null;
        }
        
        return mFaceDic[storyName][pageInx];
    }

    /// <summary>
    /// current story is known. current page is known,so only need track face data.
    /// </summary>
    public void SetStoryPageFace(FaceComicData face)
    {
        // This needs CurrentStory to be set by EditStory. Pages are stored under CurrentPage + 1,
        // so page 0 goes to key 1, and lookups must use the same offset; setting a page again
        // replaces its entry.
        string storyName = CurrentStory.StoryName;
        int pageIdx = CurrentPage + 1;
        if (!mFaceDic.ContainsKey(storyName)) {
            mFaceDic.Add(storyName,new Dictionary<int, FaceComicData>());
        }
        mFaceDic[storyName][pageIdx] = face;
    }

    public void ClearFaceComicData()
    {
        // Empties the current story's page map; does nothing if no faces were stored for that
        // story.
        string storyName = CurrentStory.StoryName;
        if (!mFaceDic.ContainsKey(storyName))
        {
            return;
        }
        mFaceDic[storyName] = new Dictionary<int, FaceComicData>();
    }

	public List<StoryData> Stories {
		get {
			return m_Stories;
		}
	}

	private bool m_IsInited;
	public bool IsInit {
		get {
			return m_IsInited;
		}
		private set {
			m_IsInited = value;
		}
	}

	private void LoadStories ()
	{
		m_Stories = new List<StoryData> ();
		TextAsset ta = Resources.Load<TextAsset> (C.STORY_LIST_DATA_PATH);
		StoryInfos = JsonMapper.ToObject<List<StoryAssetInfo>> (ta.text);
		Resources.UnloadAsset (ta);
		// Each story's Id is its index in the list, and mStoryDic uses the same index as a string
		// key.
		for (int i = 0; i < StoryInfos.Count; i++) {
			StoryAssetInfo sai = StoryInfos [i];
			string path = C.GetStoryData (sai.StoryResPath);
            Log.d(path);
			TextAsset item = Resources.Load<TextAsset> (path);
			StoryData sd = JsonMapper.ToObject<StoryData> (item.text);
			sd.Id = i;
            Log.d(item);
			Resources.UnloadAsset (item);
			mStoryDic.Add (i.ToString (), sd);
			m_Stories.Add (sd);
		}
	}

	public StoryData CurrentStory { get; private set; }

    public UnityAction OnEditStory;
	public UnityAction OnSelectStory;
	public UnityAction<ViewMode, ViewMode> OnModeChanged;

	public void SelectAStory (string storyName)
	{
		OnSelectStory ();
	}

    public void EditStory(string storyName)
    {
        // If no name matches, a message is logged, but CurrentStory still becomes null and
        // OnEditStory still fires.
        StoryData sd = Stories.Find(t=>{return t.StoryName==storyName;});
        if (sd == null)
        {
            Log.d("Please check,no story named :" + storyName);
        }
        CurrentStory = sd;
        OnEditStory();
    }
}

public class FaceComicData
{
	public string faceTextureName;
	public Vector2[] landmarkPoints;
}
