/*
 * Captures the screen or a camera into a Texture2D and optionally saves it as PNG or JPG, handing
 * the texture back through a callback or return value. ShotVByCamera renders one camera into a
 * temporary screen-sized RenderTexture and reads from that instead of the screen.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 屏幕截图的UnityDemo
/// 本示例综合展示了截图的基础方法，具体可见接口文档。
/// 1. 存储示例
/// 2. 区域截图
/// 3. 摄像机截屏
/// 
/// </summary>
public class Screenshot
{
    /// <summary>
    /// 使用Unity原生的截图，存储为一张图片
    /// </summary>
    /// <param name="path">完整保存路径</param>
    public static void ShotByUnity(string path)
    {
        Application.CaptureScreenshot(path);
    }
    
    /// <summary>
    /// 通过区域截图，获取Texture2D格式的图片
    /// 通过imageType设置存储格式为PNG或JPG
    /// </summary>
    /// <param name="rect">指定的区域范围</param>
    /// <param name="path">存储的路径</param>
    /// <param name="callBack">回调返回截图图片</param>
    /// <param name="format">生成图片的格式</param>
    public static void ShotByRect(Rect rect, string path, System.Action<Texture2D> callBack = null, TextureFormat format = TextureFormat.RGB24, ScreenShotImageType imageType = ScreenShotImageType.PNG)
    {
        // Rect size is truncated to whole pixels, e.g. 100.7 wide becomes 100.
        Texture2D texture2D = new Texture2D((int)rect.width, (int)rect.height, format, false);
        // Reads from whichever render target is active at call time, by default the screen,
        // placing the area at the texture's origin.
        texture2D.ReadPixels(rect, 0, 0);
        // Apply uploads the read pixels to the GPU before the texture is handed on.
        texture2D.Apply();
        byte[] bytes = new byte[] { };
        // Encoding happens even when path is empty; only the file write below is skipped.
        if (imageType == ScreenShotImageType.JPG)
        {
            bytes = texture2D.EncodeToJPG(100);
        }
        else if (imageType == ScreenShotImageType.PNG)
        {
            bytes = texture2D.EncodeToPNG();
        }
        
        //保存图片
        if (!string.IsNullOrEmpty(path))
        {
            File.WriteAllBytes(path, bytes);
            Debug.Log(string.Format("Screenshot: {0}", path));
        }

        //返回图片
        if (callBack != null)
        {
            callBack(texture2D);
        }
    }

    /// <summary>
    /// 根据相机获取屏幕截图数据
    /// </summary>
    /// <param name="camera">相机对象</param>
    /// <param name="rect">区域范围</param>
    /// <param name="path">存储路径</param>
    /// <param name="callBack">回调，返回图片对象Texture2D</param>
    /// <param name="format">生成图片的格式</param>
    public static Texture2D ShotVByCamera(Camera camera, Rect rect, string path, System.Action<Texture2D> callBack = null, TextureFormat format = TextureFormat.RGB24, ScreenShotImageType imageType = ScreenShotImageType.JPG)
    {
        // A full-screen-size target, so rect is in screen pixel coordinates of the camera's
        // output.
        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 0);
        camera.targetTexture = rt;
        camera.Render();
        // Making the target active redirects ReadPixels from the screen to the camera's output.
        RenderTexture.active = rt;

        Texture2D texture2D = new Texture2D((int)rect.width, (int)rect.height, format, false);
        texture2D.ReadPixels(rect, 0, 0);
        texture2D.Apply();

        // Both are reset before the target is destroyed so neither the camera nor later reads keep
        // referring to it.
        camera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(rt);

        // None skips encoding and saving entirely; the texture is still passed to the callback and
        // returned.
        if (imageType != ScreenShotImageType.None)
        {
            byte[] bytes = new byte[] { };
            if (imageType == ScreenShotImageType.JPG)
            {
                bytes = texture2D.EncodeToJPG(100);
            }
            else if (imageType == ScreenShotImageType.PNG)
            {
                bytes = texture2D.EncodeToPNG();
            }

            if (!string.IsNullOrEmpty(path))
            {
                File.WriteAllBytes(path, bytes);
                Debug.Log(string.Format("Screenshot: {0}", path));
            }
        }

        if (callBack != null)
        {
            callBack(texture2D);
        }

        return texture2D;
    }

    public enum ScreenShotImageType
    {
        None,
        PNG,
        JPG
    }

    /// <summary>
    /// 存储截图
    /// </summary>
    /// <param name="tex">图片对象</param>
    /// <param name="path">存储的路径</param>
    /// <param name="format">存储格式</param>
    public static void SaveTexture(Texture2D tex, string path, ScreenShotImageType format = ScreenShotImageType.PNG)
    {
        byte[] bytes = new byte[] { };
        switch (format)
        {
            case ScreenShotImageType.PNG:
                bytes = tex.EncodeToPNG();
                break;
            case ScreenShotImageType.JPG:
                // JPG here uses Unity's default quality, unlike the 100 used by the shot methods.
                bytes = tex.EncodeToJPG();
                break;
        }
        // Logs before writing, so the path appears even if the write then throws.
        Debug.Log(string.Format("Screenshot: {0}", path));
        File.WriteAllBytes(path, bytes);
    }
}
