/*
 * Stand-in for the PC/SC library (winscard.dll / WinScard.dll) with one reader, in which an SLE4428
 * card is inserted when card4428.bin exists in the device folder (SELTALIO_DEVICES): its 1024
 * bytes of memory. Its PSC and error counter are card4428.psc (2 PSC bytes, then the counter;
 * FF FF and 8 when absent). It answers the reader's control call and the APDUs SEL4428Reader
 * sends: FF 20 verify PSC (a wrong one counts down, none left locks the card), FF B2 read,
 * FF D0 write (after a right PSC; addresses 1022-1023 are the PSC). A command the card refuses
 * is answered with its status word alone: 69 82 for a write before the PSC, 6B 00 past the end.
 * Writes go back to the files.
 * Integer sizes follow the declarations in SEL4428BaseCOM.
 */
#include <stdint.h>
#include "devices.h"

#define SCARD_S_SUCCESS 0
#define SCARD_E_NO_SERVICE 0x8010001D
#define SCARD_E_NO_SMARTCARD 0x8010000C
#define SCARD_E_INVALID_VALUE 0x80100011

static const char reader[] = "Device Folder Reader 0";
static int verified;

static int load(unsigned char mem[1024], unsigned char psc[3])
{
    char path[4096];
    FILE *f;
    memset(mem, 0xFF, 1024);
    psc[0] = psc[1] = 0xFF;
    psc[2] = 8;
    if (!device_path(path, sizeof path, "card4428.bin") || (f = fopen(path, "rb")) == NULL)
        return 0;
    fread(mem, 1, 1024, f);
    fclose(f);
    device_path(path, sizeof path, "card4428.psc");
    if ((f = fopen(path, "rb")) != NULL) {
        fread(psc, 1, 3, f);
        fclose(f);
    }
    return 1;
}

static void save(const char *name, const unsigned char *data, size_t size)
{
    char path[4096];
    FILE *f;
    if (device_path(path, sizeof path, name) && (f = fopen(path, "wb")) != NULL) {
        fwrite(data, 1, size, f);
        fclose(f);
    }
}

static int32_t refuse(unsigned char *recv, int32_t *recvLength, unsigned char sw1, unsigned char sw2)
{
    recv[0] = sw1;
    recv[1] = sw2;
    *recvLength = 2;
    return SCARD_S_SUCCESS;
}

int32_t SCardEstablishContext(uint32_t scope, void *r1, void *r2, void **context)
{
    char path[4096];
    (void)scope; (void)r1; (void)r2;
    *context = (void *)1;
    return device_path(path, sizeof path, "") ? SCARD_S_SUCCESS : (int32_t)SCARD_E_NO_SERVICE;
}

int32_t SCardReleaseContext(void *context) { (void)context; return SCARD_S_SUCCESS; }

int32_t SCardListReadersA(void *context, const char *groups, char *readers, int32_t *length)
{
    (void)context; (void)groups;
    if (readers != NULL) {
        if (*length < (int32_t)sizeof reader + 1)
            return SCARD_E_INVALID_VALUE;
        memcpy(readers, reader, sizeof reader);
        readers[sizeof reader] = '\0';
    }
    *length = sizeof reader + 1;
    return SCARD_S_SUCCESS;
}

int32_t SCardConnect(void *context, const char *name, uint32_t share, uint32_t protocols, intptr_t *card, void **active)
{
    unsigned char mem[1024], psc[3];
    (void)context; (void)share; (void)protocols;
    if (strcmp(name, reader) != 0 || !load(mem, psc))
        return SCARD_E_NO_SMARTCARD;
    *card = 1;
    *active = (void *)1;
    verified = 0;
    return SCARD_S_SUCCESS;
}

int32_t SCardDisconnect(intptr_t card, int32_t disposition) { (void)card; (void)disposition; verified = 0; return SCARD_S_SUCCESS; }

int32_t SCardControl(intptr_t card, int32_t code, const unsigned char *in, int32_t inLength, unsigned char *out, int32_t outLength, int32_t *returned)
{
    (void)card; (void)code; (void)in; (void)inLength; (void)out; (void)outLength;
    *returned = 0;
    return SCARD_S_SUCCESS;
}

int32_t SCardTransmit(intptr_t card, const void *sendPci, const unsigned char *apdu, int32_t length, void *recvPci, unsigned char *recv, int32_t *recvLength)
{
    unsigned char mem[1024], psc[3];
    int address, n;
    (void)card; (void)sendPci; (void)recvPci;
    if (length < 5 || apdu[0] != 0xFF || !load(mem, psc))
        return SCARD_E_NO_SMARTCARD;
    address = apdu[2] * 256 + apdu[3];
    n = apdu[4];
    switch (apdu[1]) {
    case 0x20: /* verify PSC: counter, the PSC given back, status */
        if (psc[2] > 0 && apdu[5] == psc[0] && apdu[6] == psc[1]) {
            psc[2] = 8;
            verified = 1;
            recv[1] = psc[0];
            recv[2] = psc[1];
        } else {
            if (psc[2] > 0)
                psc[2]--;
            verified = 0;
            recv[1] = (unsigned char)~apdu[5];
            recv[2] = (unsigned char)~apdu[6];
        }
        save("card4428.psc", psc, 3);
        recv[0] = psc[2];
        recv[3] = verified ? 0x90 : 0x63;
        recv[4] = verified ? 0x00 : psc[2];
        *recvLength = 5;
        return SCARD_S_SUCCESS;
    case 0xB2: /* read */
        if (address + n > 1024)
            return refuse(recv, recvLength, 0x6B, 0x00);
        for (int i = 0; i < n; i++)
            recv[i] = address + i < 1022 ? mem[address + i] : 0xFF;
        recv[n] = 0x90;
        recv[n + 1] = 0x00;
        *recvLength = n + 2;
        return SCARD_S_SUCCESS;
    case 0xD0: /* write */
        if (length < 5 + n)
            return SCARD_E_INVALID_VALUE;
        if (!verified)
            return refuse(recv, recvLength, 0x69, 0x82);
        if (address + n > 1024)
            return refuse(recv, recvLength, 0x6B, 0x00);
        for (int i = 0; i < n; i++) {
            if (address + i >= 1022)
                psc[address + i - 1022] = apdu[5 + i];
            else
                mem[address + i] = apdu[5 + i];
        }
        save("card4428.bin", mem, 1024);
        save("card4428.psc", psc, 3);
        recv[0] = 0x90;
        recv[1] = 0x00;
        *recvLength = 2;
        return SCARD_S_SUCCESS;
    }
    return SCARD_E_INVALID_VALUE;
}
