/*
 * The fingerprint sensor of the stand-ins: finger.bmp in the device folder. Its appearing is a
 * press (reported once), its going away a lift. The image is given as the sensor's 256x288 gray
 * bytes; a template is that image reduced to 16x16 gray levels, and two templates score 0 to 100
 * by how close their levels are.
 */
#ifndef FINGER_STUB_H
#define FINGER_STUB_H
#include "devices.h"
#include "images.h"

#define FINGER_W 256
#define FINGER_H 288
#define TEMPLATE_SIZE 256

/* The finger on the sensor as 256x288 gray bytes; 0 when there is none. */
__attribute__((unused)) static int finger_image(unsigned char *out)
{
    char path[4096];
    int w, h, n;
    unsigned char *img;
    if (!device_path(path, sizeof path, "finger.bmp") || (img = stbi_load(path, &w, &h, &n, 1)) == NULL)
        return 0;
    for (int y = 0; y < FINGER_H; y++)
        for (int x = 0; x < FINGER_W; x++)
            out[y * FINGER_W + x] = img[(y * h / FINGER_H) * w + x * w / FINGER_W];
    stbi_image_free(img);
    return 1;
}

static void finger_template(const unsigned char *image, unsigned char *tpl)
{
    for (int cy = 0; cy < 16; cy++)
        for (int cx = 0; cx < 16; cx++) {
            long sum = 0;
            for (int y = 0; y < FINGER_H / 16; y++)
                for (int x = 0; x < FINGER_W / 16; x++)
                    sum += image[(cy * (FINGER_H / 16) + y) * FINGER_W + cx * (FINGER_W / 16) + x];
            tpl[cy * 16 + cx] = (unsigned char)(sum / ((FINGER_H / 16) * (FINGER_W / 16)));
        }
}

/* 100 for the same levels, down to 0 at an average difference of 64. */
static int finger_score(const unsigned char *a, const unsigned char *b)
{
    long diff = 0;
    for (int i = 0; i < TEMPLATE_SIZE; i++)
        diff += abs(a[i] - b[i]);
    diff = 100 - diff * 100 / (64 * TEMPLATE_SIZE);
    return diff < 0 ? 0 : (int)diff;
}
#endif
