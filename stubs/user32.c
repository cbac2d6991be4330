/* Stand-in for Windows on machines without it: user32's EnumDisplaySettings, answered from the
   machine file's display.DisplayFrequency (BOOSTPC_MACHINE, else machine.json in the current
   directory, read afresh on every call). Built as libuser32.dll.so so that .NET on Linux finds
   "user32.dll". */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define ENUM_CURRENT_SETTINGS ((unsigned int)-1)

/* Windows' DEVMODEA, with the display variant of its union; DWORD is 32 bits. */
typedef struct {
    char dmDeviceName[32];
    unsigned short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
    unsigned int dmFields;
    int dmPositionX, dmPositionY;
    unsigned int dmDisplayOrientation, dmDisplayFixedOutput;
    short dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    char dmFormName[32];
    unsigned short dmLogPixels;
    unsigned int dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
    unsigned int dmICMMethod, dmICMIntent, dmMediaType, dmDitherType, dmReserved1, dmReserved2;
    unsigned int dmPanningWidth, dmPanningHeight;
} DEVMODEA;

static const char *ws(const char *p)
{
    while (isspace((unsigned char)*p)) p++;
    return p;
}

/* Past the JSON value at p: a string, a scalar, or an object or array with all it holds. */
static const char *skip(const char *p)
{
    int depth = 0;
    p = ws(p);
    do {
        if (*p == '"') {
            for (p++; *p && *p != '"'; p++)
                if (*p == '\\' && p[1]) p++;
        } else if (*p == '{' || *p == '[') {
            depth++;
        } else if (*p == '}' || *p == ']') {
            depth--;
        } else if (!depth) {
            while (*p && !strchr(",}] \t\r\n", *p)) p++;
            return p;
        }
        if (!*p) return p;
        p++;
    } while (depth > 0);
    return p;
}

/* The value of the member of the object at p whose name matches, whatever its case; NULL where none does. */
static const char *member(const char *p, const char *name)
{
    size_t n = strlen(name);
    if (!p || *(p = ws(p)) != '{') return NULL;
    for (p = ws(p + 1); *p == '"'; p = ws(p + 1)) {
        const char *key = p + 1, *end = skip(p);
        if (*(p = ws(end)) != ':') return NULL;
        p = ws(p + 1);
        if ((size_t)(end - 1 - key) == n && strncasecmp(key, name, n) == 0) return p;
        if (*(p = ws(skip(p))) != ',') return NULL;
    }
    return NULL;
}

static char *read_machine(void)
{
    const char *path = getenv("BOOSTPC_MACHINE");
    FILE *f = fopen(path ? path : "machine.json", "rb");
    char *text = NULL;
    if (f && fseek(f, 0, SEEK_END) == 0) {
        long size = ftell(f);
        rewind(f);
        if (size >= 0 && (text = calloc(size + 1, 1)) && fread(text, 1, size, f) != (size_t)size) {
            free(text);
            text = NULL;
        }
    }
    if (f) fclose(f);
    return text;
}

/* For ENUM_CURRENT_SETTINGS, writes display.DisplayFrequency into devMode and returns TRUE; with no such value, FALSE. */
int EnumDisplaySettings(const char *deviceName, unsigned int modeNum, DEVMODEA *devMode)
{
    char *text = read_machine(), *end;
    const char *value = member(member(text, "display"), "DisplayFrequency");
    long hz = value ? strtol(value, &end, 10) : 0;
    int ok = modeNum == ENUM_CURRENT_SETTINGS && value && end != value;
    (void)deviceName;
    if (ok) devMode->dmDisplayFrequency = (unsigned int)hz;
    free(text);
    return ok;
}
