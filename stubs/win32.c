/*
 * Stand-in for the parts of Windows' kernel32.dll, user32.dll and wininet.dll that
 * WinAPIHelper and NetUtil call, so that those jobs run under Mono on Linux.
 * It is not Windows: the clock is the machine's UTC clock plus an offset, the taskbar
 * is a small table of windows, and a keyboard hook only sees keys pressed by PressKey.
 * Mono maps the DLL names to this library through MelmeBex.CommonLibrary.GeneralLibrary.dll.config.
 */
#define _GNU_SOURCE
#include <stddef.h>
#include <string.h>
#include <sys/time.h>
#include <time.h>
#include <ifaddrs.h>
#include <net/if.h>

/* kernel32 */
typedef struct { short Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds; } SYSTEMTIME;

static long long clock_offset_ms;

static long long machine_ms(void)
{
    struct timeval tv;
    gettimeofday(&tv, NULL);
    return tv.tv_sec * 1000LL + tv.tv_usec / 1000;
}

void GetSystemTime(SYSTEMTIME *st)
{
    long long ms = machine_ms() + clock_offset_ms;
    time_t seconds = (time_t)(ms / 1000);
    struct tm tm;
    gmtime_r(&seconds, &tm);
    st->Year = tm.tm_year + 1900;
    st->Month = tm.tm_mon + 1;
    st->DayOfWeek = tm.tm_wday;
    st->Day = tm.tm_mday;
    st->Hour = tm.tm_hour;
    st->Minute = tm.tm_min;
    st->Second = tm.tm_sec;
    st->Milliseconds = ms % 1000;
}

int SetSystemTime(const SYSTEMTIME *st)
{
    struct tm tm = {0};
    tm.tm_year = st->Year - 1900;
    tm.tm_mon = st->Month - 1;
    tm.tm_mday = st->Day;
    tm.tm_hour = st->Hour;
    tm.tm_min = st->Minute;
    tm.tm_sec = st->Second;
    clock_offset_ms = timegm(&tm) * 1000LL + st->Milliseconds - machine_ms();
    return 1;
}

void *LoadLibrary(const char *name)
{
    (void)name;
    return (void *)1;
}

/* user32: the taskbar's windows; a handle is an index into the table, 0 is none */
static struct { const char *cls; int parent; int visible; } windows[] = {
    { NULL, 0, 0 },
    { "Shell_Traywnd", 0, 1 },
    { "Button", 1, 1 },
    { "TrayNotifyWnd", 1, 1 },
    { "TrayClockWClass", 3, 1 },
    { "UserPane", 1, 1 },
    { "ToolbarWindow32", 5, 1 },
};
#define WINDOW_COUNT ((long)(sizeof windows / sizeof windows[0]))

static int valid_window(long h)
{
    return h > 0 && h < WINDOW_COUNT;
}

long FindWindowEx(long parent, long childAfter, const char *cls, const char *name)
{
    (void)name;
    for (long h = childAfter + 1; h < WINDOW_COUNT; h++)
        if (windows[h].parent == parent && cls != NULL && strcmp(windows[h].cls, cls) == 0)
            return h;
    return 0;
}

long FindWindow(const char *cls, const char *name)
{
    return FindWindowEx(0, 0, cls, name);
}

int ShowWindow(long h, int cmd)
{
    if (!valid_window(h))
        return 0;
    int before = windows[h].visible;
    windows[h].visible = cmd != 0;
    return before;
}

int IsWindowVisible(long h)
{
    return valid_window(h) && windows[h].visible;
}

/* user32: one low-level keyboard hook */
typedef struct { int vkCode, scanCode, flags, time, dwExtraInfo; } KBDLLHOOKSTRUCT;
typedef int (*HOOKPROC)(int code, int wParam, KBDLLHOOKSTRUCT *lParam);

static HOOKPROC keyboard_hook;

void *SetWindowsHookEx(int idHook, HOOKPROC proc, void *hInstance, unsigned threadId)
{
    (void)idHook; (void)hInstance; (void)threadId;
    keyboard_hook = proc;
    return (void *)1;
}

int UnhookWindowsHookEx(void *hhk)
{
    (void)hhk;
    keyboard_hook = NULL;
    return 1;
}

int CallNextHookEx(void *hhk, int code, int wParam, KBDLLHOOKSTRUCT *lParam)
{
    (void)hhk; (void)code; (void)wParam; (void)lParam;
    return 0;
}

/* Delivers a key-down (WM_KEYDOWN) to the kept hook and returns its answer; -1 when no hook is kept. */
int PressKey(int vkCode)
{
    KBDLLHOOKSTRUCT key = { vkCode, 0, 0, 0, 0 };
    if (keyboard_hook == NULL)
        return -1;
    return keyboard_hook(0, 0x100, &key);
}

/* wininet: connected when a network interface other than loopback is up and running */
int InternetGetConnectedState(int description, int reserved)
{
    struct ifaddrs *list, *i;
    int connected = 0;
    (void)description; (void)reserved;
    if (getifaddrs(&list) != 0)
        return 0;
    for (i = list; i != NULL; i = i->ifa_next)
        if ((i->ifa_flags & IFF_UP) && (i->ifa_flags & IFF_RUNNING) && !(i->ifa_flags & IFF_LOOPBACK))
            connected = 1;
    freeifaddrs(list);
    return connected;
}
