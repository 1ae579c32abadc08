/* Shared by the native device stand-ins: the device folder (SELTALIO_DEVICES) and its files. */
#ifndef DEVICES_H
#define DEVICES_H
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* The path of name inside the device folder, or 0 when the folder is not set. */
static int device_path(char *out, size_t size, const char *name)
{
    const char *dir = getenv("SELTALIO_DEVICES");
    if (dir == NULL || dir[0] == '\0')
        return 0;
    snprintf(out, size, "%s/%s", dir, name);
    return 1;
}
#endif
