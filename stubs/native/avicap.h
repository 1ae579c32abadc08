/*
 * The capture window camera of the stand-ins: a window exists when camera/ of the device folder
 * (SELTALIO_DEVICES) has frames, which play in name order, ten a second, in a loop. The driver
 * connects and disconnects by message; the save-DIB message writes the current frame as a 24-bit
 * BMP to the path it is given.
 */
#ifndef AVICAP_H
#define AVICAP_H
#include <dirent.h>
#include <stdint.h>
#include <sys/time.h>
#include "devices.h"
#include "images.h"

enum { WM_CAP_DRIVER_CONNECT = 1034, WM_CAP_DRIVER_DISCONNECT = 1035, WM_CAP_SAVEDIB = 1049 };

static int connected;

/* The frame now playing, or 0 when camera/ has none; the path goes to out. */
__attribute__((unused)) static int current_frame(char *out, size_t size)
{
    char dir[4096], *names[4096];
    int count = 0;
    struct timeval now;
    struct dirent *e;
    DIR *d;
    if (!device_path(dir, sizeof dir, "camera") || (d = opendir(dir)) == NULL)
        return 0;
    while ((e = readdir(d)) != NULL && count < 4096) {
        if (is_image(e->d_name))
            names[count++] = strdup(e->d_name);
    }
    closedir(d);
    if (count == 0)
        return 0;
    qsort(names, count, sizeof(char *), by_name);
    gettimeofday(&now, NULL);
    snprintf(out, size, "%s/%s", dir, names[(now.tv_sec * 10 + now.tv_usec / 100000) % count]);
    for (int i = 0; i < count; i++)
        free(names[i]);
    return 1;
}

static int save_bmp(const char *frame, const char *to)
{
    int w, h, n, row;
    unsigned char *rgb = stbi_load(frame, &w, &h, &n, 3), header[54] = { 'B', 'M' };
    FILE *f;
    if (rgb == NULL || (f = fopen(to, "wb")) == NULL) {
        stbi_image_free(rgb);
        return 0;
    }
    row = (w * 3 + 3) & ~3;
    uint32_t fields[] = { 54 + row * h, 0, 54, 40, w, h };
    memcpy(header + 2, &fields[0], 4);
    memcpy(header + 10, &fields[2], 4);
    memcpy(header + 14, &fields[3], 4);
    memcpy(header + 18, &fields[4], 4);
    memcpy(header + 22, &fields[5], 4);
    header[26] = 1;
    header[28] = 24;
    fwrite(header, 1, 54, f);
    unsigned char *line = calloc(row, 1);
    for (int y = h - 1; y >= 0; y--) {
        for (int x = 0; x < w; x++) {
            line[x * 3] = rgb[(y * w + x) * 3 + 2];
            line[x * 3 + 1] = rgb[(y * w + x) * 3 + 1];
            line[x * 3 + 2] = rgb[(y * w + x) * 3];
        }
        fwrite(line, 1, row, f);
    }
    free(line);
    fclose(f);
    stbi_image_free(rgb);
    return 1;
}

__attribute__((unused)) static int capture_message(intptr_t window, int message, int wparam, long lparam)
{
    char frame[4200];
    (void)window; (void)wparam;
    switch (message) {
    case WM_CAP_DRIVER_CONNECT:
        connected = current_frame(frame, sizeof frame);
        return connected;
    case WM_CAP_DRIVER_DISCONNECT:
        connected = 0;
        return 1;
    case WM_CAP_SAVEDIB:
        return connected && current_frame(frame, sizeof frame) && save_bmp(frame, (const char *)lparam);
    }
    return 1;
}
#endif
