/*
 * Base for scene controllers: Start gives BackBtn a handler that plays the back sound and routes
 * through the launch scene to home, then fetches this scene's data under the name GetSceneName
 * returns, which subclasses override; the default is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneBaseScript : UGUIBehaviour
{
    public Button BackBtn;
    protected SceneData m_SceneData;


    public virtual void Start()
    {
        if (BackBtn)
        {
            BackBtn.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlaySound(C.BTN_BACK, AudioManager.SoundType.SFX, false);
                LaunchSceneScript.DELAY_TIME = C.SCENE_LOADING_TIME;
                LaunchSceneScript.SCENE_NAME = C.HOME_SCENE_NAME;
                GameMgr.Instance.LoadScene(C.LAUNCH_SCENE_NAME);
            });
        }

        m_SceneData = GameMgr.Instance.GetSceneData(GetSceneName());
    }

    protected virtual string GetSceneName()
    {
        return string.Empty;
    }
}
