/*
 * Shows a natively played video as a Unity texture. Play asks the native side whether the URL can
 * play, starts it, and runs a coroutine that puts the current frame into a material each frame.
 * Frames come from iMTexture2D, which wraps the native frame handle in an external Texture2D that
 * is created once and then updated. When native playback stops reporting as playing, the
 * coroutine's loop ends and saves its material. Resume restarts native playback with a new
 * coroutine that reuses that saved material.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Runtime.InteropServices;

public class iMTexture : MonoBehaviour {
    [DllImport ("__Internal")] private static extern bool _CanPlayiMTexture (string videoURL);
    [DllImport ("__Internal")] private static extern bool _iMTextureReady ();
    [DllImport ("__Internal")] private static extern float _DurationSecondsiMTexture ();
    [DllImport ("__Internal")] private static extern void _ExtentsiMTexture (ref int width, ref int height);
    [DllImport ("__Internal")] private static extern int _CurFrameiMTexture ();
    [DllImport ("__Internal")] private static extern void _PlayiMTexture (string videoURL);
    [DllImport ("__Internal")] private static extern void _PauseiMTexture ();
    [DllImport ("__Internal")] private static extern void _ResumeiMTexture ();
    [DllImport ("__Internal")] private static extern bool _isPlayingiMTexture ();
    [DllImport ("__Internal")] private static extern void _StopiMTexture ();

    /// <summary>
    /// Passed to CreateExternalTexture, so it has to match the pixel layout of the native frame.
    /// </summary>
    public TextureFormat iMTextureFormat = TextureFormat.BGRA32;
    private Texture2D _iMTexture2D = null;
    private Material lastMaterial = null;
    
    public bool Ready {
        get {
            return _iMTextureReady();
        }
    }
    
    public float Duration {
        get {
            return _DurationSecondsiMTexture();
        }
    }
    
    public Vector2 iMTextureSize {
        get {
            int width = 0;
            int height = 0;
            _ExtentsiMTexture(ref width, ref height);
            return new Vector2(width, height);
        }
    }
    
    public Texture2D iMTexture2D {
        get {
            // A handle of 0, from a player that is not ready or has no frame, clears the cached
            // texture. The next non-zero handle then builds a fresh texture at the current video
            // extents.
            int nativeHandle = Ready ? _CurFrameiMTexture(): 0;
            if(nativeHandle != 0) {
                if(this._iMTexture2D == null) {
                    _iMTexture2D = Texture2D.CreateExternalTexture ((int)iMTextureSize.x,
                                                                    (int)iMTextureSize.y,
                                                                    iMTextureFormat,
                                                                    false, false,
                                                                    (IntPtr)nativeHandle);
                    _iMTexture2D.filterMode = FilterMode.Bilinear;
                    _iMTexture2D.wrapMode = TextureWrapMode.Repeat;
                }
                // Runs on every read, so the same Texture2D object follows each new native frame
                // handle.
                _iMTexture2D.UpdateExternalTexture ((IntPtr)nativeHandle);
            } else {
                _iMTexture2D = null;
            }
            return _iMTexture2D;
        }
    }
    
    public void Play(string videoURL) {
        Play(videoURL, null);
    }
    
    public void Play(string videoURL, Material material) {
        if (_CanPlayiMTexture(videoURL) == true) {
            _PlayiMTexture(videoURL);
            StartCoroutine(UpdateiMTexture(material, false));
        }
    }
    
    private IEnumerator UpdateiMTexture(Material material, bool isResume) {
        if(isResume == true) {
            material = lastMaterial;
        }
        // Waits until native playback reports playing; otherwise the drawing loop below could end
        // at once.
        while (isPlaying == false) {
            yield return null;
        }
        while (isPlaying == true) {
            // With no material given, the frame goes to this object's own renderer material.
            if(!material) {
                renderer.material.mainTexture = iMTexture2D;
            } else {
                material.mainTexture = iMTexture2D;
            }
            yield return new WaitForEndOfFrame();
        }
        // Saved here so that Resume, which passes null with isResume set, draws into the same
        // material again.
        lastMaterial = material;
    }
    
    public void Pause() {
        _PauseiMTexture();
    }
    
    public void Resume() {
        _ResumeiMTexture();
        StartCoroutine(UpdateiMTexture(null, true));
    }
    
    public bool isPlaying {
        get {
            return _isPlayingiMTexture();
        }
    }
    
    public void Stop() {
        _StopiMTexture();
    }
}
