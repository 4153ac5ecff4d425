/* Stand-in for Windows' user32.dll, for running ProcessEnd under Mono on Linux:
   FindWindow, and PostMessage and SendMessage with WM_CLOSE, the calls Form1 declares, done on X11. */
#include <stdint.h>
#include <string.h>
#include <X11/Xlib.h>

#define WM_CLOSE 0x10

static Window find(Display *d, Window w, const char *name)
{
    char *title = NULL;
    Window root, parent, *children = NULL, found = 0;
    unsigned int n, i;

    if (XFetchName(d, w, &title) && title) {
        if (strcmp(title, name) == 0) found = w;
        XFree(title);
    }
    if (!found && XQueryTree(d, w, &root, &parent, &children, &n)) {
        for (i = 0; i < n && !found; i++) found = find(d, children[i], name);
        if (children) XFree(children);
    }
    return found;
}

intptr_t FindWindow(const char *className, const char *windowName)
{
    Display *d = XOpenDisplay(NULL);
    Window w = 0;

    (void)className;
    if (!d) return 0;
    if (windowName) w = find(d, DefaultRootWindow(d), windowName);
    XCloseDisplay(d);
    return (intptr_t)w;
}

static int post(Display *d, intptr_t hWnd, uint32_t msg)
{
    XEvent e;

    if (msg != WM_CLOSE) return 0;
    memset(&e, 0, sizeof e);
    e.xclient.type = ClientMessage;
    e.xclient.window = (Window)hWnd;
    e.xclient.message_type = XInternAtom(d, "WM_PROTOCOLS", False);
    e.xclient.format = 32;
    e.xclient.data.l[0] = XInternAtom(d, "WM_DELETE_WINDOW", False);
    e.xclient.data.l[1] = CurrentTime;
    XSendEvent(d, (Window)hWnd, False, NoEventMask, &e);
    XFlush(d);
    return 1;
}

int PostMessage(intptr_t hWnd, uint32_t msg, int32_t wParam, int32_t lParam)
{
    Display *d = XOpenDisplay(NULL);
    int posted;

    (void)wParam; (void)lParam;
    if (!d) return 0;
    posted = post(d, hWnd, msg);
    XCloseDisplay(d);
    return posted;
}

/* Like Windows' SendMessage, returns only once the window has handled the message: for WM_CLOSE,
   once the window is gone, which one that prompts or hangs may never be. */
intptr_t SendMessage(intptr_t hWnd, uint32_t msg, int32_t wParam, int32_t lParam)
{
    Display *d = XOpenDisplay(NULL);
    XEvent e;

    (void)wParam; (void)lParam;
    if (!d) return 0;
    XSelectInput(d, (Window)hWnd, StructureNotifyMask);
    if (post(d, hWnd, msg))
        do XNextEvent(d, &e);
        while (e.type != DestroyNotify || e.xdestroywindow.window != (Window)hWnd);
    XCloseDisplay(d);
    return 0;
}
