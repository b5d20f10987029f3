// Stand-in for the Unity engine: what iMTexture uses, and Frame() as one engine frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object {
    /// <summary>
    /// Unity also gives false for destroyed objects; here only null does.
    /// </summary>
    public static implicit operator bool(Object o) {
        return o != null;
    }
}

public class Material : Object {
    public Texture mainTexture;
}

public class Texture : Object { }

public class Texture2D : Texture {
    public int width, height;
    public TextureFormat format;
    public FilterMode filterMode;
    public TextureWrapMode wrapMode;
    private IntPtr nativeTex;

    public static Texture2D CreateExternalTexture(int width, int height, TextureFormat format, bool mipChain, bool linear, IntPtr nativeTex) {
        return new Texture2D { width = width, height = height, format = format, nativeTex = nativeTex };
    }

    public void UpdateExternalTexture(IntPtr nativeTex) {
        this.nativeTex = nativeTex;
    }

    public IntPtr GetNativeTexturePtr() {
        return nativeTex;
    }
}

public enum TextureFormat { BGRA32 = 1 }
public enum FilterMode { Bilinear = 1 }
public enum TextureWrapMode { Repeat }

public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) {
        this.x = x;
        this.y = y;
    }
}

public class WaitForEndOfFrame { }

public class Renderer {
    public Material material = new();
}

public class MonoBehaviour {
    public Renderer renderer = new();
    private List<IEnumerator> routines = new();

    public void StartCoroutine(IEnumerator routine) {
        if (routine.MoveNext()) {
            routines.Add(routine);
        }
    }

    public void Frame() {
        // Ignores yielded values, unlike Unity, which waits on them, such as WaitForEndOfFrame.
        routines.RemoveAll(routine => !routine.MoveNext());
    }
}
