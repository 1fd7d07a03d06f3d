/*
 * Bridges an image and video picker plugin into the app: the singleton subscribes to
 * PickerEventListener's static events and spawns the listener object, PickOneImage starts a
 * browse, and the loaded image is saved as a PNG and handed to the photo edit scene. Other events
 * only log and append to an internal text trail, and a picked video plays full screen.
 * RotateTexture is a standalone helper that rebuilds a texture pixel by pixel for a given
 * ImageOrientation.
 */
using System;
using System.IO;
using ImageAndVideoPicker;
using UnityEngine;

public class ImagePickerUtils : Singleton<ImagePickerUtils>
{
    /// <summary>
    /// Holds the last loaded texture; it is replaced on each OnImageLoad.
    /// </summary>
    private Texture2D texture;

    /// <summary>
    /// Accumulates a text trail of picker events; each handler appends one or two lines.
    /// </summary>
    private string log = string.Empty;

    /// <summary>
    /// 在构造函数里添加PickerEventListener监听
    /// </summary>
    private ImagePickerUtils()
    {
        PickerEventListener.onImageSelect += OnImageSelect;
        PickerEventListener.onImageLoad += OnImageLoad;
        PickerEventListener.onVideoSelect += OnVideoSelect;
        PickerEventListener.onError += OnError;
        PickerEventListener.onCancel += OnCancel;


        // Kept across scene loads, so the object spawned here outlives the scene that first
        // touched Instance.
        var go = GameObject.Instantiate(Resources.Load<GameObject>("PickerEventListener"));
        go.name = "PickerEventListener";
        GameObject.DontDestroyOnLoad(go);
    }

    public void PickOneImage()
    {
        try
        {
            // Failures from the plugin call are logged with their stack trace rather than thrown
            // to the caller.
            AndroidPicker.BrowseImage(false, 1, 1);
        }
        catch (Exception e)
        {
            Log.d(e.Message + "  \n" + e.StackTrace);
        }
    }

    /// <summary>
    /// 在Clear里移除PickerEventListener监听
    /// </summary>
    public override void Clear()
    {
        // Detaches exactly the five handlers attached in the constructor.
        PickerEventListener.onImageSelect -= OnImageSelect;
        PickerEventListener.onImageLoad -= OnImageLoad;
        PickerEventListener.onVideoSelect -= OnVideoSelect;
        PickerEventListener.onError -= OnError;
        PickerEventListener.onCancel -= OnCancel;
    }


    void OnImageSelect(string imgPath, ImageOrientation imgOrientation)
    {
        Debug.Log("Image Location : " + imgPath);
        log += "\nImage Path : " + imgPath;
        log += "\nImage Orientation : " + imgOrientation;
    }

    void OnImageLoad(string imgPath, Texture2D tex, ImageOrientation imgOrientation)
    {
        Debug.Log("Image Location : " + imgPath);

        texture = tex;

        //直接进入编辑页,写到固定的位置,然后读取
        try
        {
            var imgPngPath = C.GetTextureName("pick");
            // The PNG must be on disk before the scene data points at it, because the scene data
            // carries only its path as SceneContent.
            File.WriteAllBytes(imgPngPath, texture.EncodeToPNG());
            // Scene data is stored before LoadScene so it is in place when the edit scene starts;
            // its back target is GameMgr's PreviousSceneName.
            GameMgr.Instance.SetSceneData(C.PHOTO_EDIT_SCENE, new SceneData
            {
                ContentType = ContentType.Texture,
                SceneTitle = "Edit",
                BackSceneName = GameMgr.Instance.PreviousSceneName,
                SceneContent = imgPngPath
            });
            GameMgr.Instance.LoadScene(C.PHOTO_EDIT_SCENE);
        }
        catch (Exception e)
        {
            Log.e(e.Message + "\n" + e.StackTrace);
            // Any failure in encoding, writing or switching scenes ends here and shows an alert
            // through the plugin manager instead of leaving the edit scene half set up.
            PluginManager.Instance.internalSDk.popAlertDialog("Pick photo failed!");
        }
    }


    void OnVideoSelect(string vidPath)
    {
        Debug.Log("Video Location : " + vidPath);
        log += "\nVideo Path : " + vidPath;

        Handheld.PlayFullScreenMovie("file://" + vidPath, Color.blue,
            FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFill);
    }

    void OnError(string errorMsg)
    {
        Debug.Log("Error : " + errorMsg);
        log += "\nError :" + errorMsg;
    }

    void OnCancel()
    {
        Debug.Log("Cancel by user");
        log += "\nCancel by user";
    }

    /// <summary>
    /// Returns a texture whose pixels are remapped for the given orientation; Up returns the same
    /// instance, not a copy, and an unknown value returns null. Each other case allocates a new
    /// texture, writes every pixel with SetPixel and calls Apply once.
    /// </summary>
    public static Texture2D RotateTexture(Texture2D texture, ImageOrientation orientation)
    {
        Texture2D newTexture = null;
        switch (orientation)
        {
            case ImageOrientation.Up:
                return texture;
            case ImageOrientation.Down:
                // Both axes reversed, a half turn: for a 4x2 source the new pixel (0,0) reads
                // (3,1).
                newTexture = new Texture2D(texture.width, texture.height);
                for (int i = 0; i < newTexture.width; ++i)
                {
                    for (int j = 0; j < newTexture.height; ++j)
                    {
                        newTexture.SetPixel(i, j, texture.GetPixel(newTexture.width - 1 - i, newTexture.height - 1 - j));
                    }
                }

                newTexture.Apply();
                return newTexture;
            case ImageOrientation.Left:
                // Width and height swap for quarter turns. For a 4x2 source the 2x4 result's pixel
                // (0,0) reads (3,0).
                newTexture = new Texture2D(texture.height, texture.width);
                for (int i = 0; i < newTexture.width; ++i)
                {
                    for (int j = 0; j < newTexture.height; ++j)
                    {
                        newTexture.SetPixel(i, j, texture.GetPixel(newTexture.height - 1 - j, i));
                    }
                }

                newTexture.Apply();
                return newTexture;
            case ImageOrientation.Right:
                // Same size swap; for a 4x2 source the new pixel (0,0) reads (0,1).
                newTexture = new Texture2D(texture.height, texture.width);
                for (int i = 0; i < newTexture.width; ++i)
                {
                    for (int j = 0; j < newTexture.height; ++j)
                    {
                        newTexture.SetPixel(i, j, texture.GetPixel(j, newTexture.width - 1 - i));
                    }
                }

                newTexture.Apply();
                return newTexture;
            case ImageOrientation.UpMirrored:
                // Rows reversed, columns kept: a top-bottom flip.
                newTexture = new Texture2D(texture.width, texture.height);
                for (int i = 0; i < newTexture.width; ++i)
                {
                    for (int j = 0; j < newTexture.height; ++j)
                    {
                        newTexture.SetPixel(i, j, texture.GetPixel(i, newTexture.height - 1 - j));
                    }
                }

                newTexture.Apply();
                return newTexture;
            case ImageOrientation.DownMirrored:
                // Columns reversed, rows kept: a left-right flip.
                newTexture = new Texture2D(texture.width, texture.height);
                for (int i = 0; i < newTexture.width; ++i)
                {
                    for (int j = 0; j < newTexture.height; ++j)
                    {
                        newTexture.SetPixel(i, j, texture.GetPixel(newTexture.width - 1 - i, j));
                    }
                }

                newTexture.Apply();
                return newTexture;
            case ImageOrientation.LeftMirrored:
                // Flipped as UpMirrored, then turned as Left. For a 4x2 source the new pixel (0,0)
                // reads the source pixel (3,1).
                newTexture = new Texture2D(texture.height, texture.width);
                for (int i = 0; i < newTexture.width; ++i)
                {
                    for (int j = 0; j < newTexture.height; ++j)
                    {
                        newTexture.SetPixel(i, j, texture.GetPixel(newTexture.height - 1 - j, newTexture.width - 1 - i));
                    }
                }

                newTexture.Apply();
                return newTexture;
            case ImageOrientation.RightMirrored:
                // Flipped as UpMirrored, then turned as Right: the new pixel (i,j) reads (j,i).
                newTexture = new Texture2D(texture.height, texture.width);
                for (int i = 0; i < newTexture.width; ++i)
                {
                    for (int j = 0; j < newTexture.height; ++j)
                    {
                        newTexture.SetPixel(i, j, texture.GetPixel(j, i));
                    }
                }

                newTexture.Apply();
                return newTexture;
            default:
                return null;
        }
    }
}
