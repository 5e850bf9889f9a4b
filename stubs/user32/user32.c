/*
 * Stand-in for the four functions of Windows' user32 that Form1 imports, so that its low-level
 * keyboard hook runs under Mono on X11. It is not Windows: it grabs only the Print key on the
 * root window of the X display and hands each press and release of it down the chain of hooks
 * that this process installed, newest first, on a thread of its own. Built as libuser32.so;
 * Mono finds it through LD_LIBRARY_PATH.
 */
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <errno.h>
#include <poll.h>
#include <pthread.h>
#include <unistd.h>

#define WH_KEYBOARD_LL 13
#define HC_ACTION 0
#define WM_KEYDOWN 0x100
#define WM_KEYUP 0x101
#define LLKHF_UP 128
#define VK_SNAPSHOT 44
#define MAX_HOOKS 8

typedef struct {
    int vkCode;
    int scanCode;
    int flags;
    int time;
    int dwExtraInfo;
} KBDLLHOOKSTRUCT;

typedef int (*HOOKPROC)(int code, int wParam, KBDLLHOOKSTRUCT *lParam);

int CallNextHookEx(int hHook, int nCode, int wParam, KBDLLHOOKSTRUCT *lParam);

static Display *display;
static KeyCode printKey;
static pthread_t listener;
static int stopPipe[2];
/* The hooks installed, by handle - 1; a slot is empty once its hook is removed. */
static volatile HOOKPROC hooks[MAX_HOOKS];
static volatile int hookCount;
static volatile int printHeld;
static int grabError;

static int catchGrabError(Display *d, XErrorEvent *e)
{
    (void)d;
    grabError = e->error_code;
    return 0;
}

static void handToHook(XKeyEvent *key, int down)
{
    KBDLLHOOKSTRUCT record = { VK_SNAPSHOT, key->keycode - 8, down ? 0 : LLKHF_UP, (int)key->time, 0 };
    CallNextHookEx(hookCount + 1, HC_ACTION, down ? WM_KEYDOWN : WM_KEYUP, &record);
    /* Print counts as held from after its key-down was handed on until its key-up was. */
    printHeld = down;
}

static void *listenForPrint(void *unused)
{
    struct pollfd fds[2] = { { ConnectionNumber(display), POLLIN, 0 }, { stopPipe[0], POLLIN, 0 } };
    (void)unused;
    while (!(fds[1].revents & POLLIN)) {
        while (XPending(display)) {
            XEvent event;
            XNextEvent(display, &event);
            if (event.type == KeyPress || event.type == KeyRelease)
                handToHook(&event.xkey, event.type == KeyPress);
        }
        poll(fds, 2, -1);
    }
    return NULL;
}

/* Opens this stand-in's own connection, grabs Print and starts the listener; 0 and errno if not. */
static int grabPrint(void)
{
    int (*previous)(Display *, XErrorEvent *);
    display = XOpenDisplay(NULL);
    if (!display) {
        errno = ENXIO;
        return 0;
    }
    printKey = XKeysymToKeycode(display, XK_Print);
    grabError = 0;
    /* The handler is this process's for all its connections: put Mono's back straight after. */
    previous = XSetErrorHandler(catchGrabError);
    XGrabKey(display, printKey, AnyModifier, DefaultRootWindow(display), False, GrabModeAsync, GrabModeAsync);
    XSync(display, False);
    XSetErrorHandler(previous);
    if (grabError || pipe(stopPipe) != 0) {
        XCloseDisplay(display);
        display = NULL;
        errno = grabError ? grabError : errno;
        return 0;
    }
    pthread_create(&listener, NULL, listenForPrint, NULL);
    return 1;
}

int SetWindowsHookExA(int idHook, HOOKPROC lpfn, int hmod, int dwThreadId)
{
    (void)hmod;
    (void)dwThreadId;
    if (idHook != WH_KEYBOARD_LL || hookCount == MAX_HOOKS) {
        errno = EINVAL;
        return 0;
    }
    if (!display && !grabPrint())
        return 0;
    hooks[hookCount] = lpfn;
    return ++hookCount;
}

int UnhookWindowsHookEx(int hHook)
{
    if (hHook < 1 || hHook > hookCount || !hooks[hHook - 1])
        return 0;
    hooks[hHook - 1] = NULL;
    while (hookCount && !hooks[hookCount - 1])
        hookCount--;
    if (hookCount)
        return 1;
    /* The listener ends before the grab goes, so that no thread of ours keeps Mono alive. */
    if (write(stopPipe[1], "", 1) == 1)
        pthread_join(listener, NULL);
    close(stopPipe[0]);
    close(stopPipe[1]);
    XUngrabKey(display, printKey, AnyModifier, DefaultRootWindow(display));
    XCloseDisplay(display);
    display = NULL;
    printHeld = 0;
    return 1;
}

int GetAsyncKeyState(int vKey)
{
    return vKey == VK_SNAPSHOT && printHeld ? (short)0x8000 : 0;
}

/* Hands the event to the newest hook installed before hHook; after the oldest it returns 0. */
int CallNextHookEx(int hHook, int nCode, int wParam, KBDLLHOOKSTRUCT *lParam)
{
    while (--hHook > 0)
        if (hooks[hHook - 1])
            return hooks[hHook - 1](nCode, wParam, lParam);
    return 0;
}
