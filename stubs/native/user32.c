/* Stand-in for user32.dll's GetScrollPos (Windows-only) under Mono: a window's scroll bars belong to
 * Mono's managed controls, which native code cannot see, so the only position known here is that of a
 * window that isn't scrolled: 0. */
int GetScrollPos(void *hwnd, int nBar)
{
    (void)hwnd;
    (void)nBar;
    return 0;
}
