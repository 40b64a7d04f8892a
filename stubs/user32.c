/*
 * Stand-in for the four user32.dll functions that ChartManager imports, for Mono on X11,
 * where there is no user32. A window handle under Mono's X11 driver is the X window, and
 * the "device context" handed out is a libgdiplus graphics for that window, which
 * Graphics.FromHdc accepts.
 */
#include <X11/Xlib.h>

extern int GdipCreateFromXDrawable_linux(Drawable drawable, Display *display, void **graphics);
extern int GdipDeleteGraphics(void *graphics);
extern int GdipGraphicsClear(void *graphics, unsigned int argb);

/* Only the first member of PAINTSTRUCT, its device context, is filled in. */
typedef struct { void *hdc; } PAINTSTRUCT;

static Display *display;

static Display *get_display(void)
{
    if (display == 0)
        display = XOpenDisplay(0);
    return display;
}

/*
 * Under Mono a control can be split into windows: a ListView's items are drawn on a child
 * window that covers it whole. What Windows paints on the one window is painted on the
 * innermost such child here, or it would be hidden.
 */
static Window covering_child(Window window)
{
    Window root, parent, *children = 0, result = window;
    unsigned int count, i;
    XWindowAttributes outer, inner;

    if (XGetWindowAttributes(display, window, &outer) &&
        XQueryTree(display, window, &root, &parent, &children, &count)) {
        for (i = 0; i < count; i++) {
            if (XGetWindowAttributes(display, children[i], &inner) && inner.map_state == IsViewable &&
                inner.x <= 0 && inner.y <= 0 && inner.width >= outer.width && inner.height >= outer.height) {
                result = covering_child(children[i]);
                break;
            }
        }
        if (children != 0)
            XFree(children);
    }
    return result;
}

void *BeginPaint(Window window, PAINTSTRUCT *paint)
{
    void *graphics = 0;
    /* As on Windows, the window is erased first, here to the default window colour, white */
    if (get_display() != 0 && GdipCreateFromXDrawable_linux(covering_child(window), display, &graphics) == 0)
        GdipGraphicsClear(graphics, 0xFFFFFFFF);
    paint->hdc = graphics;
    return graphics;
}

int EndPaint(Window window, PAINTSTRUCT *paint)
{
    if (paint->hdc != 0)
        GdipDeleteGraphics(paint->hdc);
    paint->hdc = 0;
    if (display != 0)
        XFlush(display);
    return 1;
}

int ShowWindowAsync(Window window, int command)
{
    if (get_display() == 0)
        return 0;
    XMapRaised(display, window);
    XFlush(display);
    return 1;
}

void SwitchToThisWindow(Window window, int altTab)
{
    ShowWindowAsync(window, 5);
}
