/*
 * Stand-in for the TWAIN source manager (twain_32.dll, DSM_Entry) and its one scanner, which
 * feeds the pages of scanner/ in the device folder (SELTALIO_DEVICES), one image each, in name
 * order. Only the triplets the scanner control sends: open/close the manager and the source,
 * capabilities (accepted), enable (fails when there is no page), events, image info, memory
 * transfers in strips of RGB rows, pending transfers. Structures are packed to 2 bytes, as TWAIN
 * declares them.
 */
#include <dirent.h>
#include <stdint.h>
#include "devices.h"
#include "images.h"

#pragma pack(push, 2)
typedef struct { uint16_t MajorNum, MinorNum, Language, Country; char Info[34]; } TW_VERSION;
typedef struct {
    uint32_t Id; TW_VERSION Version; uint16_t ProtocolMajor, ProtocolMinor; uint32_t SupportedGroups;
    char Manufacturer[34], ProductFamily[34], ProductName[34];
} TW_IDENTITY;
typedef struct { int16_t ShowUI, ModalUI; void *hParent; } TW_USERINTERFACE;
typedef struct { uint16_t Count; uint32_t EOJ; } TW_PENDINGXFERS;
typedef struct {
    int32_t XResolution, YResolution, ImageWidth, ImageLength; int16_t SamplesPerPixel;
    int16_t BitsPerSample[8]; int16_t BitsPerPixel, Planar, PixelType; uint16_t Compression;
} TW_IMAGEINFO;
typedef struct { uint32_t MinBufSize, MaxBufSize, Preferred; } TW_SETUPMEMXFER;
typedef struct {
    uint16_t Compression; uint32_t BytesPerRow, Columns, Rows, XOffset, YOffset, BytesWritten;
    uint32_t Flags, Length; void *TheMem;
} TW_IMAGEMEMXFER;
typedef struct { void *pEvent; uint16_t TWMessage; } TW_EVENT;
#pragma pack(pop)

enum { DG_CONTROL = 1, DG_IMAGE = 2 };
enum { DAT_CAPABILITY = 1, DAT_EVENT = 2, DAT_IDENTITY = 3, DAT_PARENT = 4, DAT_PENDINGXFERS = 5,
       DAT_SETUPMEMXFER = 6, DAT_USERINTERFACE = 9, DAT_IMAGEINFO = 0x101, DAT_IMAGEMEMXFER = 0x103 };
enum { MSG_GET = 1, MSG_SET = 6, MSG_XFERREADY = 0x101, MSG_CLOSEDSOK = 0x103, MSG_OPENDSM = 0x301,
       MSG_CLOSEDSM = 0x302, MSG_OPENDS = 0x401, MSG_CLOSEDS = 0x402, MSG_USERSELECT = 0x403,
       MSG_GETDEFAULT = 0x404, MSG_DISABLEDS = 0x501, MSG_ENABLEDS = 0x502, MSG_ENABLEDSUIONLY = 0x503,
       MSG_PROCESSEVENT = 0x601, MSG_ENDXFER = 0x701, MSG_RESET = 0x702 };
enum { TWRC_SUCCESS = 0, TWRC_FAILURE = 1, TWRC_DSEVENT = 4, TWRC_NOTDSEVENT = 5, TWRC_XFERDONE = 6 };

static int dsm_open, ds_open;
static int enabled;           /* 1: scanning, 2: settings only */
static int signalled;         /* the ready (or closed) event was given */
static char **pages;
static int page_count, page_index;
static unsigned char *pixels; /* the page being transferred, RGB rows */
static int width, height, row;

static void drop_pages(void)
{
    for (int i = 0; i < page_count; i++)
        free(pages[i]);
    free(pages);
    pages = NULL;
    page_count = page_index = 0;
    stbi_image_free(pixels);
    pixels = NULL;
}

/* The pages now in scanner/, in name order. */
static void load_pages(void)
{
    char dir[4096];
    drop_pages();
    if (!device_path(dir, sizeof dir, "scanner"))
        return;
    DIR *d = opendir(dir);
    if (d == NULL)
        return;
    struct dirent *e;
    while ((e = readdir(d)) != NULL) {
        if (!is_image(e->d_name))
            continue;
        pages = realloc(pages, sizeof(char *) * (page_count + 1));
        pages[page_count] = malloc(strlen(dir) + strlen(e->d_name) + 2);
        sprintf(pages[page_count++], "%s/%s", dir, e->d_name);
    }
    closedir(d);
    qsort(pages, page_count, sizeof(char *), by_name);
}

static int load_page(void)
{
    int n;
    if (pixels != NULL)
        return 1;
    if (page_index >= page_count)
        return 0;
    pixels = stbi_load(pages[page_index], &width, &height, &n, 3);
    row = 0;
    return pixels != NULL;
}

static void identity(TW_IDENTITY *id)
{
    memset(id, 0, sizeof *id);
    id->Id = 1;
    id->Version.MajorNum = 1;
    strcpy(id->Version.Info, "1.0");
    id->ProtocolMajor = 1;
    id->ProtocolMinor = 9;
    id->SupportedGroups = DG_CONTROL | DG_IMAGE;
    strcpy(id->Manufacturer, "SELTALIO");
    strcpy(id->ProductFamily, "Stand-in");
    strcpy(id->ProductName, "Device folder scanner");
}

static int control(unsigned dat, unsigned msg, TW_IDENTITY *dest, void *data)
{
    char dir[4096];
    switch (dat) {
    case DAT_PARENT:
        dsm_open = msg == MSG_OPENDSM;
        return TWRC_SUCCESS;
    case DAT_IDENTITY:
        if (!dsm_open)
            return TWRC_FAILURE;
        if (msg == MSG_CLOSEDS) {
            ds_open = enabled = 0;
            drop_pages();
            return TWRC_SUCCESS;
        }
        if (!device_path(dir, sizeof dir, "scanner"))
            return TWRC_FAILURE; /* no scanner */
        identity((TW_IDENTITY *)data);
        if (msg == MSG_OPENDS)
            ds_open = 1;
        return TWRC_SUCCESS;
    case DAT_CAPABILITY:
        return ds_open ? TWRC_SUCCESS : TWRC_FAILURE;
    case DAT_USERINTERFACE:
        if (!ds_open)
            return TWRC_FAILURE;
        signalled = 0;
        if (msg == MSG_DISABLEDS) {
            enabled = 0;
            return TWRC_SUCCESS;
        }
        if (msg == MSG_ENABLEDSUIONLY) {
            enabled = 2;
            return TWRC_SUCCESS;
        }
        load_pages();
        if (page_count == 0)
            return TWRC_FAILURE; /* nothing to scan */
        enabled = 1;
        return TWRC_SUCCESS;
    case DAT_EVENT: {
        TW_EVENT *evt = data;
        evt->TWMessage = 0;
        if (!enabled || signalled)
            return TWRC_NOTDSEVENT;
        signalled = 1;
        evt->TWMessage = enabled == 1 ? MSG_XFERREADY : MSG_CLOSEDSOK;
        return TWRC_DSEVENT;
    }
    case DAT_SETUPMEMXFER: {
        TW_SETUPMEMXFER *setup = data;
        if (!load_page())
            return TWRC_FAILURE;
        setup->MinBufSize = width * 3;
        setup->MaxBufSize = width * 3 * 64;
        setup->Preferred = width * 3 * 32;
        return TWRC_SUCCESS;
    }
    case DAT_PENDINGXFERS: {
        TW_PENDINGXFERS *pending = data;
        stbi_image_free(pixels);
        pixels = NULL;
        if (msg == MSG_RESET)
            page_index = page_count;
        else
            page_index++;
        pending->Count = page_count - page_index;
        pending->EOJ = 0;
        return TWRC_SUCCESS;
    }
    }
    return TWRC_FAILURE;
}

static int image(unsigned dat, void *data)
{
    if (enabled != 1 || !load_page())
        return TWRC_FAILURE;
    if (dat == DAT_IMAGEINFO) {
        TW_IMAGEINFO *info = data;
        memset(info, 0, sizeof *info);
        info->XResolution = info->YResolution = 200;
        info->ImageWidth = width;
        info->ImageLength = height;
        info->SamplesPerPixel = 3;
        info->BitsPerSample[0] = info->BitsPerSample[1] = info->BitsPerSample[2] = 8;
        info->BitsPerPixel = 24;
        info->PixelType = 2; /* RGB */
        return TWRC_SUCCESS;
    }
    if (dat == DAT_IMAGEMEMXFER) {
        TW_IMAGEMEMXFER *xfer = data;
        uint32_t bpr = width * 3, rows = xfer->Length / bpr;
        if (rows == 0)
            return TWRC_FAILURE;
        if (rows > (uint32_t)(height - row))
            rows = height - row;
        memcpy(xfer->TheMem, pixels + (size_t)row * bpr, (size_t)rows * bpr);
        xfer->Compression = 0;
        xfer->BytesPerRow = bpr;
        xfer->Columns = width;
        xfer->Rows = rows;
        xfer->XOffset = 0;
        xfer->YOffset = row;
        xfer->BytesWritten = rows * bpr;
        row += rows;
        return row >= height ? TWRC_XFERDONE : TWRC_SUCCESS;
    }
    return TWRC_FAILURE;
}

int DSM_Entry(TW_IDENTITY *origin, TW_IDENTITY *dest, uint32_t dg, uint32_t dat, uint32_t msg, void *data)
{
    (void)origin;
    dg &= 0xffff;
    dat &= 0xffff;
    msg &= 0xffff;
    if (dg == DG_CONTROL)
        return control(dat, msg, dest, data);
    if (dg == DG_IMAGE)
        return image(dat, data);
    return TWRC_FAILURE;
}
