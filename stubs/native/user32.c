/* Stand-in for Windows' user32 (Windows is a host here): a window system with no windows,
   only the calls that Tools.cs makes. */
void *FindWindowW(const void *className, const void *windowName)
{
    return 0;
}

int IsWindowVisible(void *hwnd)
{
    return 0;
}

void *GetParent(void *hwnd)
{
    return 0;
}

void *GetWindow(void *hwnd, long cmd)
{
    return 0;
}

void *GetWindowLongW(void *hwnd, long index)
{
    return 0;
}

void *GetAncestor(void *hwnd, unsigned int flags)
{
    return 0;
}

unsigned int GetWindowThreadProcessId(void *hwnd, unsigned int *processId)
{
    return 0;
}

/* No window has a caption: the text is empty. */
int GetWindowTextA(void *hwnd, char *text, int maxCount)
{
    if (maxCount > 0)
    {
        text[0] = 0;
    }
    return 0;
}
