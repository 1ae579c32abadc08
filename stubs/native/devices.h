/* Shared by the native device stand-ins: the device folder (SELTALIO_DEVICES) and its files. */
#ifndef DEVICES_H
#define DEVICES_H
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* The path of name inside the device folder, or 0 when the folder is not set. */
static int device_path(char *out, size_t size, const char *name)
{
    const char *dir = getenv("SELTALIO_DEVICES");
    if (dir == NULL || dir[0] == '\0')
        return 0;
    snprintf(out, size, "%s/%s", dir, name);
    return 1;
}

/* Whether a file name is one of the images the device folder holds (jpg, png, bmp). */
__attribute__((unused)) static int is_image(const char *name)
{
    const char *dot = strrchr(name, '.');
    return dot && (!strcasecmp(dot, ".jpg") || !strcasecmp(dot, ".jpeg") || !strcasecmp(dot, ".png") || !strcasecmp(dot, ".bmp"));
}

/* Orders file names for qsort: pages and frames go in name order. */
__attribute__((unused)) static int by_name(const void *a, const void *b) { return strcmp(*(char *const *)a, *(char *const *)b); }

/* The folder this process loaded the named library from (read from /proc/self/maps). */
__attribute__((unused)) static int library_dir(char *out, size_t size, const char *lib)
{
    char line[4608];
    FILE *maps = fopen("/proc/self/maps", "r");
    int found = 0;
    if (maps == NULL)
        return 0;
    while (!found && fgets(line, sizeof line, maps)) {
        char *path = strchr(line, '/');
        char *slash;
        if (path == NULL)
            continue;
        path[strcspn(path, "\n")] = '\0';
        slash = strrchr(path, '/');
        if (strcmp(slash + 1, lib) == 0) {
            *slash = '\0';
            snprintf(out, size, "%s", path);
            found = 1;
        }
    }
    fclose(maps);
    return found;
}
#endif
