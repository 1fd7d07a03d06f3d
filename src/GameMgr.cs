/*
 * Keeps a short history of requested scene names plus per-scene SceneData, and loads scenes either
 * at once or through a coroutine. LoadSceneAsync records the name, then hands the private
 * LoadScene coroutine to CoroutineManager. That coroutine loads additively, holds activation until
 * a minimum time has passed, unloads the given scene and frees unused assets. PreviousSceneName
 * reads the history that both load methods append to.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The constructor sends both back and next to the home scene and leaves title and content empty,
/// with Texture as the content type.
/// </summary>
public class SceneData
{
	public string BackSceneName;
	public string NextSceneName;
	public string SceneTitle;
	public string SceneContent;
	public ContentType ContentType;

	public SceneData ()
	{
		BackSceneName = C.HOME_SCENE_NAME;
		NextSceneName = C.HOME_SCENE_NAME;
		SceneTitle = string.Empty;
		ContentType = ContentType.Texture;
		SceneContent = string.Empty;
	}
}

public class GameMgr : Singleton<GameMgr>
{
	private float loadedTime;

	private Dictionary<string,SceneData> m_SceneDataDic = new Dictionary<string, SceneData> ();
	private List<string> m_SceneNames = new List<string> ();

	private GameMgr ()
	{
        Application.targetFrameRate = 60;
	}

	public void LoadScene (string sceneName)
	{
		// The history is capped: once it holds 11 names, the oldest is dropped before each add, so
		// it stays at 11.
		if (m_SceneNames.Count > 10) {
			m_SceneNames.RemoveAt (0);
		}
		m_SceneNames.Add (sceneName);
		SceneManager.LoadScene (sceneName);
	}

	public void LoadSceneAsync (string sceneName, string unloadSceneName, float loadingTime = 0f)
	{
		if (m_SceneNames.Count > 10) {
			m_SceneNames.RemoveAt (0);
		}
		m_SceneNames.Add (sceneName);
		CoroutineManager.Instance.DoAction (LoadScene (sceneName, unloadSceneName, loadingTime));
	}

	private IEnumerator LoadScene (string sceneName, string unloadSceneName, float loadingTime)
	{
		// With no scene name, the coroutine ends before locking the screen, so nothing is left
		// locked.
		if (string.IsNullOrEmpty (sceneName)) {
			Log.e ("the given scene name is empty or null");
			yield break;
		}
		// The screen stays locked from here until the unlock at the end, after loading, unloading
		// and asset cleanup have finished.
		UGUIUtils.LockScreen ();
		loadedTime = 0;
		AsyncOperation loadSceneOp = SceneManager.LoadSceneAsync (sceneName, LoadSceneMode.Additive);
		loadSceneOp.allowSceneActivation = false;
		// Unity holds async progress at 0.9 while activation is off, so this loop ends when
		// loading is ready or the elapsed time passes loadingTime. For example, with loadingTime 5
		// and loading ready at 1.2 s, the wait below adds 3.8 s.
		while (loadSceneOp.progress < 0.9f && loadedTime <= loadingTime) {
			Debug.Log (loadedTime);
			loadedTime += Time.deltaTime;
			yield return null;
		}
		if (loadedTime < loadingTime) {
			yield return new WaitForSeconds (loadingTime - loadedTime);
		}
		loadSceneOp.allowSceneActivation = true;
		yield return loadSceneOp;
		if (!string.IsNullOrEmpty (unloadSceneName)) {
			SceneManager.UnloadScene (unloadSceneName);
		}
		yield return Resources.UnloadUnusedAssets ();
		UGUIUtils.UnlockScreen ();
	}

	public string PreviousSceneName {
		get {
			// The last entry is the current scene, so the one before it is the previous scene;
			// with fewer than two entries, home is returned.
			if (m_SceneNames == null || m_SceneNames.Count < 2) {
				return C.HOME_SCENE_NAME;
			}
			return m_SceneNames [m_SceneNames.Count - 2];
		}
	}

	public void SetSceneData (string sceneName, SceneData sd)
	{
		// Adds a new entry or replaces the existing one for the same name.
		if (m_SceneDataDic.ContainsKey (sceneName)) {
			m_SceneDataDic [sceneName] = sd;
		} else {
			m_SceneDataDic.Add (sceneName, sd);
		}
	}

	public SceneData GetSceneData (string sceneName)
	{
		// A missing name returns a fresh default SceneData that is not stored, so changes made to
		// it are not kept.
		if (m_SceneDataDic.ContainsKey (sceneName)) {
			return m_SceneDataDic [sceneName];
		} else {
			Log.d ("there is no scene data for " + sceneName);
			return new SceneData ();
		}
	}
}
