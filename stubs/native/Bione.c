/* Stand-in for the image quality library (Bione.dll): the spread of the image's gray levels. */
#include <stdlib.h>

int GetImgQuality(int width, int height, const unsigned char *image)
{
    int lo = 255, hi = 0;
    for (long i = 0; i < (long)width * height; i++) {
        if (image[i] < lo) lo = image[i];
        if (image[i] > hi) hi = image[i];
    }
    return (hi - lo) * 100 / 255;
}
