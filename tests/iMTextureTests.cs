/*
 * Drives iMTexture over a three-frame Y4M clip written to a temp file, one engine frame per Frame
 * call. Assertions read the texture's native handle as the number of the frame shown, covering its
 * own renderer, a given material with pause and resume, stopping, and a missing file.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class iMTextureTests {
    static string Clip() {
        var path = Path.GetTempFileName();
        // W4 H2 F2:1 is 4x2 at 2 fps; each 4:2:0 frame is 8 luma plus 4 chroma bytes, so three
        // frames last 1.5 s.
        File.WriteAllText(path, "YUV4MPEG2 W4 H2 F2:1\nFRAME\nxxxxxxxxxxxxFRAME\nxxxxxxxxxxxxFRAME\nxxxxxxxxxxxx");
        return path;
    }

    static int Handle(Texture texture) {
        return (int)((Texture2D)texture).GetNativeTexturePtr();
    }

    [Fact]
    public void PlaysOntoOwnRenderer() {
        var player = new iMTexture();
        player.Play(Clip());
        var texture = (Texture2D)player.renderer.material.mainTexture;
        Assert.Equal((true, true, 1.5f, new Vector2(4, 2)), (player.Ready, player.isPlaying, player.Duration, player.iMTextureSize));
        Assert.Equal((4, 2, TextureFormat.BGRA32, FilterMode.Bilinear, TextureWrapMode.Repeat), (texture.width, texture.height, texture.format, texture.filterMode, texture.wrapMode));
        for (int frame = 1; frame <= 3; frame++) {
            // Handles run 1, 2, 3; the third Frame ends playback.
            Assert.Equal(frame, Handle(player.renderer.material.mainTexture));
            player.Frame();
        }
        Assert.False(player.isPlaying);
    }

    [Fact]
    public void PlaysOntoMaterialWithPauseAndResume() {
        var player = new iMTexture();
        var material = new Material();
        player.Play(Clip(), material);
        player.Pause();
        // While paused, Frame calls leave both the material and the player's texture on frame 1.
        player.Frame();
        player.Frame();
        Assert.Equal((1, 1), (Handle(material.mainTexture), Handle(player.iMTexture2D)));
        player.Resume();
        player.Frame();
        Assert.Equal(3, Handle(material.mainTexture));
        Assert.Null(player.renderer.material.mainTexture);
    }

    [Fact]
    public void Stops() {
        var player = new iMTexture();
        player.Play(Clip());
        player.Stop();
        Assert.False(player.Ready);
        Assert.Null(player.iMTexture2D);
    }

    [Fact]
    public void MissingFileDoesNotPlay() {
        var player = new iMTexture();
        // Stop before any Play must not throw.
        player.Stop();
        player.Play("missing.y4m");
        player.Frame();
        Assert.False(player.Ready || player.isPlaying);
        Assert.Null(player.renderer.material.mainTexture);
    }
}
