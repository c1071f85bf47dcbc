/* Stand-in for Windows' user32 (Windows is a host here): a window system with one window, the main window
   of the process that asks (top-level, visible, no owner, no caption), and only the calls that Tools.cs makes. */
#include <unistd.h>

static char mainWindow;

/* A class name that is given matches no window; a window name that is given must be the empty caption. */
void *FindWindowW(const unsigned short *className, const unsigned short *windowName)
{
    if (className != 0 || (windowName != 0 && windowName[0] != 0))
    {
        return 0;
    }
    return &mainWindow;
}

int IsWindowVisible(void *hwnd)
{
    return hwnd == &mainWindow;
}

void *GetParent(void *hwnd)
{
    return 0;
}

/* No next window, no owner, no child. */
void *GetWindow(void *hwnd, long cmd)
{
    return 0;
}

/* No styles: not a tool window. */
void *GetWindowLongW(void *hwnd, long index)
{
    return 0;
}

void *GetAncestor(void *hwnd, unsigned int flags)
{
    return hwnd;
}

unsigned int GetWindowThreadProcessId(void *hwnd, unsigned int *processId)
{
    *processId = (unsigned int)getpid();
    return (unsigned int)getpid();
}

/* The window has no caption: the text is empty. */
int GetWindowTextA(void *hwnd, char *text, int maxCount)
{
    if (maxCount > 0)
    {
        text[0] = 0;
    }
    return 0;
}
