/*
 * Stand-in for the face SDK (HWcompare.dll). Initialisation succeeds; the authorization check
 * always refuses, as the licence stays in force, so no handle is made and the calls that need one
 * fail. With a handle they are plain ones on the 8-bit
 * image: the face is the middle half of the image, its feature the face's 16x16 gray levels, and
 * two features score 0 to 1 by how close their levels are.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define S_OK 0
#define S_FAIL 1
#define FEATURE_SIZE 256

typedef struct { int top, bottom, left, right; } FaceRect;

int HWInitialD(const char *path) { (void)path; return S_OK; }
int HWReleaseD(void) { return S_OK; }
int HWDetectAuthorizeCode(const char *code) { (void)code; return S_FAIL; }
int HWInitial(void **handle, const char *path) { (void)path; *handle = (void *)1; return S_OK; }
int HWRelease(void **handle) { *handle = NULL; return S_OK; }
int HWGetFeatureSize(void *handle, int *size) { *size = FEATURE_SIZE; return handle ? S_OK : S_FAIL; }

/* The face info begins with the face rectangle; the key points after it are left as they are. */
int HWDetectFaceKeyPoints(void *handle, const unsigned char *image, int width, int height, int *maxFace, FaceRect *face)
{
    (void)image;
    if (handle == NULL || *maxFace < 1 || width < 16 || height < 16)
        return S_FAIL;
    *maxFace = 1;
    face->left = width / 4;
    face->right = width * 3 / 4;
    face->top = height / 4;
    face->bottom = height * 3 / 4;
    return S_OK;
}

int HWExtractFeature(void *handle, const unsigned char *image, int width, int height, const FaceRect *face, unsigned char *feature)
{
    int fw = face->right - face->left, fh = face->bottom - face->top;
    (void)height;
    if (handle == NULL)
        return S_FAIL;
    for (int i = 0; i < FEATURE_SIZE; i++) {
        int x = face->left + (i % 16) * fw / 16, y = face->top + (i / 16) * fh / 16;
        feature[i] = image[y * width + x];
    }
    return S_OK;
}

int HWCompareFeature(void *handle, const unsigned char *a, const unsigned char *b, float *score)
{
    long diff = 0;
    if (handle == NULL)
        return S_FAIL;
    for (int i = 0; i < FEATURE_SIZE; i++)
        diff += abs(a[i] - b[i]);
    *score = 1.0f - (float)diff / (255.0f * FEATURE_SIZE);
    return S_OK;
}
