/* Stand-in for iMTexture's native iOS half: plays .y4m files; a frame's number is its texture handle. */
#include <stdio.h>
#include <string.h>

typedef struct { int width, height, num, den, frames; } Video;
static Video video;
static int ready, playing, frame;

static int Open(const char *url, Video *v) {
    char line[256];
    FILE *f = fopen(strncmp(url, "file://", 7) ? url : url + 7, "rb");
    int ok = f && fgets(line, sizeof line, f) && sscanf(line, "YUV4MPEG2 W%d H%d F%d:%d", &v->width, &v->height, &v->num, &v->den) == 4;
    if (ok) {
        long start = ftell(f);
        fseek(f, 0, SEEK_END);
        v->frames = (ftell(f) - start) / (v->width * v->height * 3 / 2 + 6);
    }
    if (f) fclose(f);
    return ok;
}

int _CanPlayiMTexture(const char *url) {
    Video v;
    return Open(url, &v);
}

void _PlayiMTexture(const char *url) {
    ready = playing = Open(url, &video);
    frame = 0;
}

int _iMTextureReady() {
    return ready;
}

float _DurationSecondsiMTexture() {
    return video.num ? (float)video.frames * video.den / video.num : 0;
}

void _ExtentsiMTexture(int *width, int *height) {
    *width = video.width;
    *height = video.height;
}

int _CurFrameiMTexture() {
    if (playing && frame < video.frames) frame++;
    else playing = 0;
    return frame;
}

void _PauseiMTexture() {
    playing = 0;
}

void _ResumeiMTexture() {
    playing = ready;
}

int _isPlayingiMTexture() {
    return playing;
}

void _StopiMTexture() {
    ready = playing = 0;
}
