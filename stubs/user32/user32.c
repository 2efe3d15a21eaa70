/*
 * Stand-in for the two Windows API calls (user32.dll) with which the instruments drag their
 * borderless window: Windows cannot be had under Mono, so this small X11 library does the work.
 * Mono loads it as libuser32.so from the program's folder for DllImport("user32.dll").
 */
#include <stdint.h>
#include <unistd.h>
#include <X11/Xlib.h>

#define WM_NCLBUTTONDOWN 0xA1
#define HTCAPTION 2

/* Nothing holds the pointer here, so there is no capture to release. */
int ReleaseCapture(void)
{
    return 1;
}

/* WM_NCLBUTTONDOWN on the caption: move the window with the pointer until the left button is
   released, as Windows does. The window moved is the form's top-level ancestor (the window
   manager's frame, where there is one). Any other message does nothing. */
int SendMessage(void *hWnd, int wMsg, int wParam, int lParam)
{
    Display *display;
    Window window, root, parent, child, *children;
    unsigned int count, mask;
    int startX, startY, x, y, windowX, windowY;
    XWindowAttributes attributes;

    if (wMsg != WM_NCLBUTTONDOWN || wParam != HTCAPTION || (display = XOpenDisplay(NULL)) == NULL)
    {
        return 0;
    }
    root = DefaultRootWindow(display);
    window = (Window)(uintptr_t)hWnd;
    while (XQueryTree(display, window, &root, &parent, &children, &count))
    {
        if (children != NULL)
        {
            XFree(children);
        }
        if (parent == root || parent == None)
        {
            break;
        }
        window = parent;
    }
    XGetWindowAttributes(display, window, &attributes);
    XQueryPointer(display, root, &root, &child, &startX, &startY, &windowX, &windowY, &mask);
    while (XQueryPointer(display, root, &root, &child, &x, &y, &windowX, &windowY, &mask) && (mask & Button1Mask))
    {
        XMoveWindow(display, window, attributes.x + x - startX, attributes.y + y - startY);
        XFlush(display);
        usleep(10000);
    }
    XCloseDisplay(display);
    return 0;
}
