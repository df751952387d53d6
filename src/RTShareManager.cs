/*
 * Captures the game and UI cameras into a screenshot texture, which can be shown on a RawImage,
 * saved as a PNG and shared. At the end of a frame, RenderToTexture renders both cameras into one
 * offscreen render texture and copies its pixels into screenShot. screenShot is the only state
 * kept between calls; OnShareButton sends whichever image was captured last.
 * CaptureTargetScreenAndShare waits for the capture to finish before sharing, so the share uses
 * the new image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class RTShareManager : MonoBehaviour 
{
    public Camera gameCamera;
    public Camera uiCamera;
    public RectTransform sizeCanvas;
	public RawImage uitextureRawImage;

    private Texture2D screenShot;

    /// <summary>
    /// The first instance to wake is kept; later instances leave this reference unchanged.
    /// </summary>
    public static RTShareManager instance = null;

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

	/// <summary>
	/// Set only by the CaptureTargetScreen overloads and cleared when the render coroutine ends;
	/// the share path leaves it untouched.
	/// </summary>
	public bool nowCapturing { get; private set; }
	public void CaptureTargetScreen(bool isWriteToRawImage = true, bool isWriteToFile = false)
    {
		CaptureTargetScreen(0, 0, Screen.width, Screen.height, isWriteToRawImage, isWriteToFile);
    }

	public void CaptureTargetScreen(int x, int y, int width, int height, bool isWriteToRawImage = true, bool isWriteToFile = false)
    {
		nowCapturing = true;
		StartCoroutine(RenderToTexture(width, height, uitextureRawImage, isWriteToRawImage, isWriteToFile));
    }

	public IEnumerator CaptureTargetScreenAndShare()
	{
		yield return StartCoroutine(RenderToTexture(Screen.width, Screen.height, uitextureRawImage, false, true));
		OnShareButton ();
	}

	IEnumerator RenderToTexture(int renderSizeWidth, int renderSizeHeight, RawImage textureForSave, bool isWriteToRawImage = true, bool isWriteToFile = false)
    {
        // Waiting until the end of the frame lets both cameras render a complete frame before the
        // pixels are read.
        yield return new WaitForEndOfFrame();

        RenderTexture rawImageRenderTexture = new RenderTexture(renderSizeWidth, renderSizeHeight, 24);
		textureForSave.texture = rawImageRenderTexture;
        
		// These sizes come from the render texture just created, so they equal the requested
		// render size.
		int targetWidth = textureForSave.texture.width;
        int targetHeight = textureForSave.texture.height;

		RenderTexture rt = new RenderTexture(renderSizeWidth, renderSizeHeight, 24);
        gameCamera.targetTexture = rt;
        uiCamera.targetTexture = rt;
        // The game camera renders first and the UI camera second into the same target, so the UI
        // is drawn over the scene.
        gameCamera.Render();
        uiCamera.Render();
        // ReadPixels reads from the active render texture, so rt must be active before the copy
        // below.
        RenderTexture.active = rt;
    
		// Any previous screenshot is destroyed before it is replaced, so repeated captures do not
		// pile up textures.
		if (screenShot != null) Destroy(screenShot);
		screenShot = new Texture2D(targetWidth, targetHeight, TextureFormat.ARGB32, false);
		screenShot.ReadPixels(new Rect(0, 0, renderSizeWidth, renderSizeHeight), 0, 0);
		screenShot.Apply();

        if(isWriteToRawImage)
        {
            uitextureRawImage.texture = screenShot;
            Destroy(rawImageRenderTexture);
        }

        if(isWriteToFile)
        {
			byte[] data = screenShot.EncodeToPNG();
			// The file name is fixed, so each capture overwrites the last PNG.
			File.WriteAllBytes(Application.persistentDataPath + "/capture.png", data);
        }
        
        // The cameras go back to rendering to the screen; rt is destroyed only after its pixels
        // are copied.
        RenderTexture.active = null;
        gameCamera.targetTexture = null;
        uiCamera.targetTexture = null;
        Destroy(rt);
		// screenShot is kept for OnShareButton until the next capture replaces it.
		nowCapturing = false;
		yield return 0;
    }

    /// <summary>
    /// Uses the current screenShot, which is null until a capture has completed.
    /// </summary>
    public void OnShareButton()
    {
        GeneralShare share = new GeneralShare();
		share.shareImageWithText("9maker", "make 9! #9maker", "https://play.google.com/store/apps/details?id=com.brilalia.ninemaker", screenShot);
    }
}
