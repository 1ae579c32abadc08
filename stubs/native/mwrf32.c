/*
 * Stand-in for the RF card reader library (mwrf32.dll). The reader opens when the device folder
 * (SELTALIO_DEVICES) is set; the card on it is cardrf.bin there: a 1K card, 16 sectors of 4 blocks
 * of 16 bytes, block 0 starting with its 4-byte serial, each sector's last block holding key A,
 * the access bits and key B. Authentication checks the loaded key against the sector's key A;
 * reads and writes need the block's sector authenticated and go back to the file.
 */
#include <stdint.h>
#include "devices.h"

static unsigned char keys[16][6];
static int authenticated = -1;

static int load(unsigned char card[1024])
{
    char path[4096];
    FILE *f;
    memset(card, 0, 1024);
    if (!device_path(path, sizeof path, "cardrf.bin") || (f = fopen(path, "rb")) == NULL)
        return 0;
    fread(card, 1, 1024, f);
    fclose(f);
    return 1;
}

static void save(const unsigned char card[1024])
{
    char path[4096];
    FILE *f;
    if (device_path(path, sizeof path, "cardrf.bin") && (f = fopen(path, "wb")) != NULL) {
        fwrite(card, 1, 1024, f);
        fclose(f);
    }
}

void *rf_init(int16_t port, int32_t baud)
{
    char path[4096];
    (void)port; (void)baud;
    authenticated = -1;
    return device_path(path, sizeof path, "") ? (void *)1 : (void *)0;
}

int16_t rf_exit(void *dev) { (void)dev; return 0; }
int16_t rf_beep(void *dev, int32_t msec) { (void)dev; (void)msec; return 0; }
int16_t rf_halt(void *dev) { (void)dev; authenticated = -1; return 0; }

int16_t rf_load_key(void *dev, unsigned char mode, unsigned char sector, const unsigned char *key)
{
    (void)dev; (void)mode;
    if (sector >= 16)
        return 1;
    memcpy(keys[sector], key, 6);
    return 0;
}

int16_t rf_card(void *dev, unsigned char mode, unsigned char *serial)
{
    unsigned char card[1024];
    (void)dev; (void)mode;
    if (!load(card))
        return 1;
    memcpy(serial, card, 4);
    return 0;
}

int16_t rf_authentication(void *dev, unsigned char mode, unsigned char sector)
{
    unsigned char card[1024];
    (void)dev; (void)mode;
    authenticated = -1;
    if (sector >= 16 || !load(card) || memcmp(card + (sector * 4 + 3) * 16, keys[sector], 6) != 0)
        return 4;
    authenticated = sector;
    return 0;
}

int16_t rf_read(void *dev, unsigned char block, unsigned char *data)
{
    unsigned char card[1024];
    (void)dev;
    if (block / 4 != authenticated || !load(card))
        return 1;
    memcpy(data, card + block * 16, 16);
    return 0;
}

int16_t rf_write(void *dev, unsigned char block, const unsigned char *data)
{
    unsigned char card[1024];
    (void)dev;
    if (block / 4 != authenticated || block == 0 || !load(card))
        return 1;
    memcpy(card + block * 16, data, 16);
    save(card);
    return 0;
}

/* Sets the sector's trailer: key A, the access bits kept, key B. */
int16_t rf_changeb3(void *dev, unsigned char sector, const unsigned char *keya, unsigned char b0, unsigned char b1,
                    unsigned char b2, unsigned char b3, unsigned char bk, const unsigned char *keyb)
{
    unsigned char card[1024];
    (void)dev; (void)b0; (void)b1; (void)b2; (void)b3; (void)bk;
    if (sector != authenticated || !load(card))
        return 1;
    memcpy(card + (sector * 4 + 3) * 16, keya, 6);
    memcpy(card + (sector * 4 + 3) * 16 + 10, keyb, 6);
    save(card);
    return 0;
}
