/* Stand-in for the Windows API functions that the program calls through DllImport (user32,
 * kernel32, wininet, shell32), for running under Mono on Linux. There is no window manager, mouse
 * device or taskbar here: window calls find no window and change nothing; memory status, network
 * state and the Downloads folder are read from this machine (the host may pull the network cable,
 * StandInSetCable). Mapped by Assembly-CSharp.dll.config. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <sys/sysinfo.h>

/* user32: no window exists on this host. */
void *FindWindow(const char *className, const char *windowName) { (void)className; (void)windowName; return 0; }
int SetWindowPos(void *hWnd, int after, int x, int y, int cx, int cy, unsigned flags)
{ (void)hWnd; (void)after; (void)x; (void)y; (void)cx; (void)cy; (void)flags; return 0; }
typedef struct { int left, top, right, bottom; } RECT;
int GetWindowRect(void *hWnd, RECT *rc) { (void)hWnd; memset(rc, 0, sizeof *rc); return 0; }
int SetWindowLong(void *hWnd, int index, int value) { (void)hWnd; (void)index; (void)value; return 0; }
int GetWindowLong(void *hWnd, int index) { (void)hWnd; (void)index; return 0; }
/* No mouse device to move or click. */
void mouse_event(int flags, int dx, int dy, unsigned data, void *extra) { (void)flags; (void)dx; (void)dy; (void)data; (void)extra; }

/* kernel32: the layout of the program's MEMORY_INFO. */
typedef struct {
    uint32_t dwLength, dwMemoryLoad;
    uint64_t dwTotalPhys, dwAvailPhys, dwTotalPageFile, dwAvailPageFile, dwTotalVirtual, dwAvailVirtual;
} MEMORY_INFO;
void GlobalMemoryStatus(MEMORY_INFO *m)
{
    struct sysinfo s;
    if (sysinfo(&s) != 0) { memset(m, 0, sizeof *m); return; }
    uint64_t unit = s.mem_unit ? s.mem_unit : 1;
    m->dwLength = sizeof *m;
    m->dwTotalPhys = (uint64_t)s.totalram * unit;
    m->dwAvailPhys = (uint64_t)(s.freeram + s.bufferram) * unit;
    m->dwTotalPageFile = (uint64_t)(s.totalram + s.totalswap) * unit;
    m->dwAvailPageFile = (uint64_t)(s.freeram + s.bufferram + s.freeswap) * unit;
    m->dwTotalVirtual = m->dwTotalPageFile;
    m->dwAvailVirtual = m->dwAvailPageFile;
    m->dwMemoryLoad = m->dwTotalPhys ? (uint32_t)(100 - m->dwAvailPhys * 100 / m->dwTotalPhys) : 0;
}

/* The network cable: the host pulls it (plugged 0) or plugs it back (1); pulled, no connection exists. */
static int cable_pulled;
void StandInSetCable(int plugged) { cable_pulled = !plugged; }

/* wininet: connected when the cable is in and the machine has a default route. */
int InternetGetConnectedState(int *flags, int reserved)
{
    (void)reserved;
    FILE *f = cable_pulled ? NULL : fopen("/proc/net/route", "r");
    char line[256];
    int connected = 0;
    if (f) {
        while (fgets(line, sizeof line, f)) {
            char iface[64]; unsigned long dest;
            if (sscanf(line, "%63s %lx", iface, &dest) == 2 && dest == 0 && strcmp(iface, "lo") != 0) { connected = 1; break; }
        }
        fclose(f);
    }
    if (flags) *flags = connected ? 0x02 /* INTERNET_CONNECTION_LAN */ : 0;
    return connected;
}

/* shell32: the only known folder the program asks for is Downloads (XDG_DOWNLOAD_DIR, else ~/Downloads),
 * returned as a UTF-16 string that the caller frees. */
int SHGetKnownFolderPath(const void *rfid, unsigned flags, void *token, uint16_t **path)
{
    (void)rfid; (void)flags; (void)token;
    const char *dir = getenv("XDG_DOWNLOAD_DIR");
    char buf[4096];
    if (!dir || !*dir) {
        const char *home = getenv("HOME");
        if (!home) return -1;
        snprintf(buf, sizeof buf, "%s/Downloads", home);
        dir = buf;
    }
    size_t n = strlen(dir);
    uint16_t *w = malloc((n + 1) * sizeof *w);
    if (!w) return -1;
    for (size_t i = 0; i < n; i++) w[i] = (unsigned char)dir[i];
    w[n] = 0;
    *path = w;
    return 0;
}
