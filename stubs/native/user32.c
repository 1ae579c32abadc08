/*
 * Stand-in for the window calls (user32.dll / User32.dll): GetWindowLong and SetWindowLong keep a
 * value per window and index, so the borderless start of the main window runs; SendMessage carries
 * the capture window messages of the camera in avicap32.c.
 */
#include <stdint.h>
#include "avicap.h"

#define SLOTS 64
static struct { intptr_t window; int index; int32_t value; } slots[SLOTS];

int32_t GetWindowLong(intptr_t window, int index)
{
    for (int i = 0; i < SLOTS; i++)
        if (slots[i].window == window && slots[i].index == index)
            return slots[i].value;
    return 0;
}

intptr_t SetWindowLong(intptr_t window, int index, int32_t value)
{
    int32_t old = GetWindowLong(window, index);
    for (int i = 0; i < SLOTS; i++)
        if (slots[i].window == window && slots[i].index == index) {
            slots[i].value = value;
            return old;
        }
    for (int i = 0; i < SLOTS; i++)
        if (slots[i].window == 0) {
            slots[i].window = window;
            slots[i].index = index;
            slots[i].value = value;
            break;
        }
    return old;
}

int SendMessage(intptr_t window, int message, int wparam, long lparam)
{
    return capture_message(window, message, wparam, lparam);
}
