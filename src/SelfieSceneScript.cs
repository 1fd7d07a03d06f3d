/*
 * The selfie version of the filter camera scene. It assigns OnInitDone before base.Start, so its
 * buttons are wired after the base scene has laid out the icons. Taking a photo captures the
 * screen through GrabFaceScript, limited to the story area in story mode, and saves it as a PNG.
 * The photo then either goes back to the comic scene as the story face or opens in the photo
 * editor. In story mode the album button is also hidden, and Back returns an empty face to the
 * comic scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SelfieSceneScript : FilterCameraSceneScript
{
    public AdvancedButton TakePhotoBtn;
    public Button AlbumBtn;
    public Button CloseFilter;
    public RectTransform Kacha;

    public override void Start()
    {
        Debug.Log("on start");
        // This must be assigned before base.Start, which invokes it.
        OnInitDone = () =>
        {
            TakePhotoBtn.AddOnClickAction(() =>
            {
                Rect rect;
                // Story mode captures only the scene's area rect; other modes capture the full
                // screen.
                if (StoryManager.Instance.CurrentMode == ViewMode.TakePhotoForStory)
                {
                    rect = webCamTextureScene.areaRect;
                }
                else
                {
                    rect = new Rect(0, 0, Screen.width , Screen.height);
                }
                AudioManager.Instance.PlaySound(C.AUDIO_BUTTON_CAMERA, AudioManager.SoundType.SFX, false);
                Kacha.gameObject.SetActive(true);

                var grabFace = Camera.main.GetComponent<GrabFaceScript>();
                // Each tap adds its own handler, which removes itself when its capture is ready.
                System.Action onScreenReady = null;
                onScreenReady = () =>
                {
                    grabFace.ScreenReadyEvent -= onScreenReady;
                    // Runs when ScreenReadyEvent fires. The screenshot is encoded as PNG and
                    // written to the photo path, replacing any earlier file.
                    var bytes = grabFace.screenshot.EncodeToPNG();

                    var path = C.GetTextureName(C.TEX_KEY_PHOTO);

                    Log.d("Save to:" + path);

                    File.WriteAllBytes(path, bytes);

                    Log.d("CurrentMode:" + StoryManager.Instance.CurrentMode);
                    if (StoryManager.Instance.CurrentMode == ViewMode.TakePhotoForStory)
                    {
                        // Story mode hands the saved path to the story page with no landmarks and
                        // loads the comic scene.
                        StoryManager.Instance.SetStoryPageFace(new FaceComicData()
                        {
                            faceTextureName = path,
                            landmarkPoints = null,
                        });
                        GameMgr.Instance.LoadSceneAsync(C.COMIC_SCENE_NAME, C.SELFIE_SCENE_NAME, 0.0f);
                    }
                    else
                    {
                        Kacha.gameObject.SetActive(false);

                        // Other modes hide the shutter overlay and pass the path to the edit
                        // scene, with Back leading to the previous scene.
                        GameMgr.Instance.SetSceneData(C.PHOTO_EDIT_SCENE, new SceneData()
                        {
                            ContentType = ContentType.Texture,
                            SceneTitle = "Edit",
                            BackSceneName = GameMgr.Instance.PreviousSceneName,
                            SceneContent = path
                        });
                        GameMgr.Instance.LoadScene(C.PHOTO_EDIT_SCENE);
                    }
                    
                };
                // The handler is subscribed before TakeScreenshot, so an event raised during that
                // call is still caught.
                grabFace.ScreenReadyEvent += onScreenReady;

                grabFace.TakeScreenshot(rect);
                Log.d(rect + "  Screen " + Screen.width +"   " + Screen.height);
            });

            // Replaces any existing handlers, so the close action runs once per tap.
            CloseFilter.RemoveAllAndAddOnClickAction(()=>{
                AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK, AudioManager.SoundType.SFX, false);
                FilterManager.Instance.CloseFilter();
            });

            if (StoryManager.Instance.CurrentMode == ViewMode.TakePhotoForStory)
            {
                AlbumBtn.gameObject.SetActive(false);
            }
            AlbumBtn.AddOnClickAction(() =>
            {
                AudioManager.Instance.PlaySound(C.BTN_FUNCTION_CLICK, AudioManager.SoundType.SFX, false);
                ImagePickerUtils.Instance.PickOneImage();
            });

            if (PluginManager.Instance.IsAdRemovedByIAP)
            {
                // With ads removed, the button sits 200 units lower than the -677 it gets
                // otherwise.
                TakePhotoBtn.rectTransform.anchoredPosition = new Vector2(0, -877);
            }
            else
            {
                TakePhotoBtn.rectTransform.anchoredPosition = new Vector2(0, -677);
            }
            // The button is 1.35 cells wide and high; a 200-unit cell gives 270.
            TakePhotoBtn.GetComponent<RectTransform>().sizeDelta = m_CellSize * 1.35f;
        };
        base.Start();
        if (StoryManager.Instance.CurrentMode == ViewMode.TakePhotoForStory)
        {
            // In story mode, Back's handlers are replaced. Leaving clears the story face with an
            // empty name and returns to the comic scene.
            BackBtn.RemoveAllAndAddOnClickAction(() =>
            {
                AudioManager.Instance.PlaySound(C.BTN_BACK, AudioManager.SoundType.SFX, false);
                StoryManager.Instance.SetStoryPageFace(new FaceComicData()
                {
                    faceTextureName = string.Empty,
                    landmarkPoints = null,
                });
                GameMgr.Instance.LoadSceneAsync(C.COMIC_SCENE_NAME, C.SELFIE_SCENE_NAME, 0.0f);
            });
            UGUIUtils.UnlockScreen();
        }
    }

    protected override string GetSceneName()
    {
        return C.SELFIE_SCENE_NAME;
    }
}
