/*
 * Stand-in for the ID-card reader library (termb.dll). The reader is there when the device folder
 * (SELTALIO_DEVICES) is set; the card on it is idcard.txt there (UTF-8 lines key=value: name, sex,
 * nation, birthday, address, idcode, department, startdate, enddate, appaddress) and its photo
 * idcard.bmp. Read_Content leaves the photo as zp.bmp beside the program (this library's folder),
 * as the real reader does; each Get* call copies its field.
 */
#include "devices.h"

static char card[16][2][256];
static int fields;

static int copy_file(const char *from, const char *to)
{
    FILE *in = fopen(from, "rb"), *out;
    char buf[8192];
    size_t n;
    if (in == NULL)
        return 0;
    out = fopen(to, "wb");
    if (out == NULL) {
        fclose(in);
        return 0;
    }
    while ((n = fread(buf, 1, sizeof buf, in)) > 0)
        fwrite(buf, 1, n, out);
    fclose(in);
    fclose(out);
    return 1;
}

int InitComm(int port) { char p[4096]; (void)port; return device_path(p, sizeof p, "") ? 1 : 0; }
int CloseComm(void) { return 1; }
int Authenticate(void) { char p[4096]; FILE *f; if (!device_path(p, sizeof p, "idcard.txt") || !(f = fopen(p, "r"))) return 0; fclose(f); return 1; }

int Read_Content(int active)
{
    char path[4096], line[512], photo[4096], dir[4096], zp[4200];
    FILE *f;
    (void)active;
    fields = 0;
    if (!device_path(path, sizeof path, "idcard.txt") || (f = fopen(path, "r")) == NULL)
        return 0;
    while (fields < 16 && fgets(line, sizeof line, f)) {
        char *eq = strchr(line, '=');
        if (eq == NULL)
            continue;
        *eq = '\0';
        eq[strcspn(eq + 1, "\r\n") + 1] = '\0';
        snprintf(card[fields][0], 256, "%.255s", line);
        snprintf(card[fields][1], 256, "%.255s", eq + 1);
        fields++;
    }
    fclose(f);
    if (library_dir(dir, sizeof dir, "libtermb.so")) {
        snprintf(zp, sizeof zp, "%s/zp.bmp", dir);
        device_path(photo, sizeof photo, "idcard.bmp");
        if (!copy_file(photo, zp))
            remove(zp);
    }
    return 1;
}

static int get(const char *key, char *buf, unsigned len)
{
    for (int i = 0; i < fields; i++)
        if (strcmp(card[i][0], key) == 0) {
            snprintf(buf, len, "%s", card[i][1]);
            return 1;
        }
    if (len > 0)
        buf[0] = '\0';
    return 0;
}

int GetPeopleName(char *buf, unsigned len) { return get("name", buf, len); }
int GetPeopleSex(char *buf, unsigned len) { return get("sex", buf, len); }
int GetPeopleNation(char *buf, unsigned len) { return get("nation", buf, len); }
int GetPeopleBirthday(char *buf, unsigned len) { return get("birthday", buf, len); }
int GetPeopleAddress(char *buf, unsigned len) { return get("address", buf, len); }
int GetPeopleIDCode(char *buf, unsigned len) { return get("idcode", buf, len); }
int GetDepartment(char *buf, unsigned len) { return get("department", buf, len); }
int GetStartDate(char *buf, unsigned len) { return get("startdate", buf, len); }
int GetEndDate(char *buf, unsigned len) { return get("enddate", buf, len); }
int GetAppAddress(unsigned index, char *buf, unsigned len) { (void)index; return get("appaddress", buf, len); }
