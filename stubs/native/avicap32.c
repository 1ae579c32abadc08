/* Stand-in for the capture window library (avicap32.dll): the camera of avicap.h. */
#include "avicap.h"

/* A capture window when camera/ has frames, 0 (no device) otherwise. */
intptr_t capCreateCaptureWindowA(const char *name, int style, int x, int y, int width, int height, intptr_t parent, int id)
{
    char frame[4200];
    (void)name; (void)style; (void)x; (void)y; (void)width; (void)height; (void)id;
    return current_frame(frame, sizeof frame) ? (parent ? parent : 1) : 0;
}

int capGetVideoFormat(intptr_t window, void *format, int size) { (void)window; (void)format; (void)size; return 0; }
