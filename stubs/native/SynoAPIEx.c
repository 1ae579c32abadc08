/*
 * Stand-in for the fingerprint sensor library (SynoAPIEx.dll) of readers "02" and "03", on the
 * sensor of finger.h. Return codes as the callers read them: 0 is success; PSGetImage answers 0
 * once for each press and 2 (no finger) otherwise. The sensor keeps two character buffers (0 and
 * 1): PSGenChar fills one from the last image, PSMatch scores the two, PSRegModule merges them
 * into a template when they match, PSUpChar and PSDownChar move a buffer out and in.
 */
#include "finger.h"

static unsigned char image[FINGER_W * FINGER_H];
static unsigned char buffers[2][512];
static int pressed;

static int open_sensor(void **handle)
{
    char path[4096];
    if (!device_path(path, sizeof path, ""))
        return 1;
    *handle = (void *)1;
    pressed = finger_image(image);
    return 0;
}

int PSAutoOpen(void **handle, void **type, unsigned addr, unsigned pwd, short verify)
{
    (void)type; (void)addr; (void)pwd; (void)verify;
    return open_sensor(handle);
}

int PSOpenDeviceEx(void **handle, int type, int com, int baud, int size, int num)
{
    (void)type; (void)com; (void)baud; (void)size; (void)num;
    return open_sensor(handle);
}

int PSCloseDeviceEx(void *handle) { (void)handle; return 0; }
int PSEmpty(void *handle, unsigned addr) { (void)handle; (void)addr; return 0; }

int PSGetImage(void *handle, unsigned addr)
{
    unsigned char now[FINGER_W * FINGER_H];
    (void)handle; (void)addr;
    if (!finger_image(now)) {
        pressed = 0;
        return 2;
    }
    if (pressed)
        return 2;
    pressed = 1;
    memcpy(image, now, sizeof image);
    return 0;
}

int PSUpImage(void *handle, unsigned addr, unsigned char *data, int *length)
{
    (void)handle; (void)addr;
    memcpy(data, image, sizeof image);
    *length = sizeof image;
    return 0;
}

int PSGenChar(void *handle, unsigned addr, int buffer)
{
    (void)handle; (void)addr;
    if (buffer < 0 || buffer > 1)
        return 1;
    memset(buffers[buffer], 0, 512);
    finger_template(image, buffers[buffer]);
    return 0;
}

int PSMatch(void *handle, unsigned addr, int *score)
{
    (void)handle; (void)addr;
    *score = finger_score(buffers[0], buffers[1]);
    return 0;
}

int PSRegModule(void *handle, unsigned addr)
{
    (void)handle; (void)addr;
    if (finger_score(buffers[0], buffers[1]) <= 50)
        return 0x0A; /* the two do not merge */
    memcpy(buffers[1], buffers[0], 512);
    return 0;
}

int PSUpChar(void *handle, unsigned addr, int buffer, unsigned char *data, int *length)
{
    (void)handle; (void)addr;
    if (buffer < 0 || buffer > 1 || *length < 512)
        return 1;
    memcpy(data, buffers[buffer], 512);
    *length = 512;
    return 0;
}

int PSDownChar(void *handle, unsigned addr, int buffer, const unsigned char *data, int length)
{
    (void)handle; (void)addr;
    if (buffer < 0 || buffer > 1)
        return 1;
    memset(buffers[buffer], 0, 512);
    memcpy(buffers[buffer], data, length < 512 ? length : 512);
    return 0;
}
