/* Stand-in for Windows' user32.dll under Mono: exports only HideCaret, which the temp-file
   settings dialog calls. There is no caret to hide here, so it reports success. */
int HideCaret(void *hWnd)
{
    (void)hWnd;
    return 1;
}
