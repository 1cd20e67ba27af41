/* Stand-in (not the vendors' libraries) for the native libraries of the two fingerprint readers
 * that ZalraNix drives directly: the ZhongZheng reader (FPI... functions, BzZZFinger) and the SYD
 * reader (FU_... functions, BzSHYFinger). The finger laid on the reader is the image file
 * finger.bmp in the current folder: no file, no finger. A feature is a hash of the file's bytes
 * written as 16 hex characters; three equal features merge into a template (the same text), and
 * two prints match when their texts are equal. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define FINGER_FILE "finger.bmp"

/* Reads the finger on the reader; returns its bytes (malloc'd) or NULL when there is none. Like a
 * reader's capture, it takes a tenth of a second. */
static unsigned char *read_finger(long *len)
{
    usleep(100000);
    FILE *f = fopen(FINGER_FILE, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    *len = ftell(f);
    fseek(f, 0, SEEK_SET);
    unsigned char *buf = malloc(*len > 0 ? *len : 1);
    if (fread(buf, 1, *len, f) != (size_t)*len) { free(buf); buf = NULL; }
    fclose(f);
    return buf;
}

/* FNV-1a 64 of the image bytes as 16 hex characters plus the terminating zero. */
static void feature_of(const unsigned char *buf, long len, char *feature)
{
    unsigned long long h = 1469598103934665603ULL;
    for (long i = 0; i < len; i++) { h ^= buf[i]; h *= 1099511628211ULL; }
    sprintf(feature, "%016llx", h);
}

/* ---- ZhongZheng ---- */

/* 0 when the reader is connected (the stand-in reader always is). */
int FPIDevDetect(void) { return 0; }

/* Takes one print: the image into image (*size in: room, out: bytes used), its feature into
 * feature (17 bytes). 0 ok, -1 no finger, -2 image buffer too small. */
int FPIGetImageFeature(unsigned char *image, int *size, char *feature)
{
    long len;
    unsigned char *buf = read_finger(&len);
    if (!buf) return -1;
    if (len > *size) { free(buf); return -2; }
    memcpy(image, buf, len);
    *size = (int)len;
    feature_of(buf, len, feature);
    free(buf);
    return 0;
}

/* Merges three features into a template (17 bytes). 0 ok, -1 when they are not of one finger. */
int FPIFeatureToTemplate(const char *f1, const char *f2, const char *f3, char *tpl)
{
    if (strlen(f1) != 16 || strcmp(f1, f2) != 0 || strcmp(f1, f3) != 0) return -1;
    strcpy(tpl, f1);
    return 0;
}

/* 0 when the two prints (template or feature) are of one finger, -1 otherwise. */
int FPIFpMatch(const char *a, const char *b)
{
    return strlen(a) == 16 && strcmp(a, b) == 0 ? 0 : -1;
}

/* ---- SYD ---- */

int FU_OpenDevice(void) { return 0; }
int FU_CloseDevice(void) { return 0; }

/* Writes what lies on the reader to bmpPath as a BMP (a blank 64x64 one when there is no finger)
 * and its feature into feature (17 bytes). 0 ok, -1 no finger, -2 the file cannot be written. */
int FU_GetImage(const char *bmpPath, char *feature)
{
    long len;
    unsigned char *buf = read_finger(&len);
    int found = buf != NULL;
    FILE *f = fopen(bmpPath, "wb");
    if (!f) { free(buf); return -2; }
    if (found) {
        fwrite(buf, 1, len, f);
        feature_of(buf, len, feature);
        free(buf);
    } else {
        unsigned char h[54] = { 'B', 'M' };
        int w = 64, data = w * w * 3;
        *(int *)(h + 2) = 54 + data; *(int *)(h + 10) = 54; *(int *)(h + 14) = 40;
        *(int *)(h + 18) = w; *(int *)(h + 22) = w; *(short *)(h + 26) = 1; *(short *)(h + 28) = 24;
        *(int *)(h + 34) = data;
        fwrite(h, 1, 54, f);
        for (int i = 0; i < data; i++) fputc(0xff, f);
        feature[0] = 0;
    }
    fclose(f);
    return found ? 0 : -1;
}

/* 0 when the stored and the captured feature (level: the security level, unused) are of one finger. */
int XtMatchEx(const unsigned char *stored, int storedLen, const unsigned char *captured, int capturedLen, int level)
{
    return storedLen == 16 && storedLen == capturedLen && memcmp(stored, captured, storedLen) == 0 ? 0 : -1;
}
