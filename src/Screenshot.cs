using System.IO;
using UnityEngine;

/// <summary>
/// Helper to capture the screen of a camera as png data, texture or sprite
/// </summary>
public static class Screenshot
{
    /// <summary>
    /// Captures the main camera and saves the png in the persistent data path, returns the file path
    /// </summary>
    public static string CaptureAndSaveToDisk(string imageName)
    {
        // The file is persistentDataPath/imageName.png. An existing file of that name is
        // overwritten.
        string savePath = Application.persistentDataPath + "/";
        byte[] imageData = Capture();
        return StoreToDisk(imageData, savePath, imageName);
    }

    /// <summary>
    /// Captures the main camera in screen size
    /// </summary>
    public static byte[] Capture()
    {
        // Captures at screen size in RGB24, without alpha.
        return Capture(Screen.width, Screen.height, null, TextureFormat.RGB24);
    }

    /// <summary>
    /// Captures the given camera in screen size
    /// </summary>
    public static byte[] Capture(Camera camera)
    {
        return Capture(Screen.width, Screen.height, camera, TextureFormat.RGB24);
    }

    /// <summary>
    /// Captures the given camera, or the main camera if none is given
    /// </summary>
    public static byte[] Capture(int width, int height, Camera camera = null, TextureFormat format = TextureFormat.RGB24)
    {
        // Falls back to Camera.main, which is null when no camera is tagged MainCamera.
        Camera cameraToCapture = camera != null ? camera : Camera.main;
        return CaptureScreen(width, height, cameraToCapture, format);
    }

    /// <summary>
    /// Captures the main camera and returns it as texture
    /// </summary>
    public static Texture2D CaptureAndGetTexture()
    {
        byte[] imageData = Capture();
        // The PNG is decoded again into an ARGB32 texture. LoadImage sizes it to the PNG.
        return ByteArrayToTexture(imageData, TextureFormat.ARGB32, false);
    }

    //renders the camera into a render texture and encodes the result as png
    private static byte[] CaptureScreen(int width, int height, Camera camera, TextureFormat textureFormat)
    {
        // Uses a 24-bit depth buffer so 3D depth sorting still works off screen.
        RenderTexture renderTexture = new RenderTexture(width, height, 24);
        // Renders with 8x multisampling.
        renderTexture.antiAliasing = 8;
        renderTexture.filterMode = FilterMode.Trilinear;
        renderTexture.format = RenderTextureFormat.ARGB32;
        renderTexture.autoGenerateMips = false;
        renderTexture.useMipMap = false;

        // The camera renders into the texture instead of the screen until targetTexture is reset.
        camera.targetTexture = renderTexture;
        Texture2D screenTexture = new Texture2D(width, height, textureFormat, false);
        camera.Render();

        // ReadPixels reads from RenderTexture.active, so it must be set first.
        RenderTexture.active = renderTexture;
        screenTexture.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);

        // Restore the camera and the active target before destroying the render texture.
        camera.targetTexture = null;
        RenderTexture.active = null;
        Object.Destroy(renderTexture);

        // EncodeToPNG encodes the CPU-side pixels written by ReadPixels.
        byte[] pngData = screenTexture.EncodeToPNG();
        Object.Destroy(screenTexture);
        return pngData;
    }

    //writes the png data to disk and returns the file path
    private static string StoreToDisk(byte[] imageData, string savePath, string imageName)
    {
        string filePath = savePath + imageName + ".png";
        File.WriteAllBytes(filePath, imageData);
        return filePath;
    }

    /// <summary>
    /// Loads image data into a new texture
    /// </summary>
    public static Texture2D ByteArrayToTexture(byte[] imageData, TextureFormat textureFormat = TextureFormat.ARGB32, bool mipmap = false)
    {
        // The 1x1 size is only a placeholder. LoadImage replaces the size and pixels.
        Texture2D texture = new Texture2D(1, 1, textureFormat, mipmap);
        texture.LoadImage(imageData);
        return texture;
    }

    /// <summary>
    /// Loads image data into a sprite with a centered pivot
    /// </summary>
    public static Sprite ConvertBytesToSprite(byte[] bytes)
    {
        Texture2D texture = new Texture2D(1, 1);
        texture.LoadImage(bytes);
        // The pivot (0.5, 0.5) is the texture centre.
        return Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
