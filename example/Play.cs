/*
 * Plays the clip named by the first argument, prints its size and duration, logs each frame's
 * native texture until playback ends, then stops.
 */
#:project ../src/iMTexture
using System;
using UnityEngine;

var player = new iMTexture();
player.Play(args[0]);
Console.WriteLine($"Ready {player.Ready}, {player.iMTextureSize.x}x{player.iMTextureSize.y}, {player.Duration}s");
while (player.isPlaying) {
    var texture = (Texture2D)player.renderer.material.mainTexture;
    Console.WriteLine($"Frame {texture.GetNativeTexturePtr()}: {texture.width}x{texture.height} {texture.format}");
    player.Frame();
}
player.Stop();
Console.WriteLine($"Ready {player.Ready}");
