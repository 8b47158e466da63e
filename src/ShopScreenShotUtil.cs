/*
 * Renders one camera into an off-screen texture scaled to 512 pixels wide and writes the result as
 * a PNG into persistent data. The static Shot and Camera members go through the instance
 * registered in Awake. A component must therefore have awoken before they are used, and the last
 * one to wake is the one used.
 */
using System.IO;
using UnityEngine;

using TallaFen.Tools.Shop;

public class ShopScreenShotUtil : MonoBehaviour
{
    const float SCREEN_SHOT_WIDTH = 512;

    public const string CAPTURE_FILE_NAME = "ShopLotteryShare.png";

    private static ShopScreenShotUtil mInstance;
    private static string mPicturePath;

    public Camera captureCamera;

    void Awake()
    {
        mInstance = this;
    }

    public static void Shot()
    {
        mInstance.TackCapture();
    }

    void TackCapture()
    {
        // Example: a 1080x1920 screen gives a scale of about 0.474, producing a 512x910 capture
        // once the int casts truncate the height.
        float scale = SCREEN_SHOT_WIDTH / (float)Screen.width;
        CaptureCamera(captureCamera, new Rect(0, 0, Screen.width * scale, Screen.height * scale), GetPicturePath());
    }

    void CaptureCamera(Camera camera, Rect rect,string imgPath)  
    {  
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 24);  
        camera.targetTexture = rt;  
        camera.Render ();  
        // ReadPixels copies from the active render texture, which is why rt is made active after
        // rendering.
        RenderTexture.active = rt;  
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);  
        screenShot.ReadPixels(rect, 0, 0);  
        screenShot.Apply ();  
        // Detaching the target lets the camera render to the screen again, and the temporary
        // textures are then destroyed.
        camera.targetTexture = null;  
        RenderTexture.active = null;  
        GameObject.Destroy(rt);  
        byte[] bytes = screenShot.EncodeToPNG();  
        GameObject.Destroy(screenShot);
        System.IO.File.WriteAllBytes(imgPath, bytes);  
    }  

    public static string GetPicturePath()
    {
        if (string.IsNullOrEmpty(mPicturePath))
        {
            // Built once and cached, and it names the same file as CAPTURE_FILE_NAME.
            mPicturePath = Application.persistentDataPath + "/ShopLotteryShare.png";
        }
        return mPicturePath;
    }

    public static Camera Camera
    {
        get { return mInstance.captureCamera; }
        set { mInstance.captureCamera = value; }
    }
}
