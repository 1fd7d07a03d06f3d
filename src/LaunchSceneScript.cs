/*
 * Scales the logo to the screen width and starts loading the next scene, unloading the launch
 * scene after at least DELAY_TIME seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LaunchSceneScript : SceneBaseScript {
	public static float LOGO_RATIO;
	public RectTransform LogoAnim;
    public static float DELAY_TIME=5f;
    public static string SCENE_NAME=string.Empty;
	
    private static bool isFirst=true;
	// Use this for initialization
	void Start () {
        // For example, a width of 1080 with a 400-wide logo and root scale 1 gives 1080 / 1200 * 2
        // = 1.8.
        LOGO_RATIO = Screen.width / (LogoAnim.sizeDelta.x * 3) / LogoAnim.root.localScale.x * 2;
        LogoAnim.localScale = new Vector3(LOGO_RATIO, LOGO_RATIO, LOGO_RATIO);
		// The first launch always goes home; later launches use the SCENE_NAME set by the caller.
		if (isFirst) {
            GameMgr.Instance.LoadSceneAsync(C.HOME_SCENE_NAME, C.LAUNCH_SCENE_NAME, DELAY_TIME);
            isFirst = false;    
        }
        else
        {
            GameMgr.Instance.LoadSceneAsync(SCENE_NAME, C.LAUNCH_SCENE_NAME, DELAY_TIME);
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
