/* Stand-in for the Windows user32 keyboard hook functions used by KBHook,
   for running ClonerMetro under Mono on Linux. X11 has no global low-level
   keyboard hook, so the hook is accepted but never fires. */
static int dummy_hook;

void *SetWindowsHookEx(int id, void *callback, void *hMod, unsigned int threadId)
{
    (void)id; (void)callback; (void)hMod; (void)threadId;
    return &dummy_hook;
}

int UnhookWindowsHookEx(void *hook) { (void)hook; return 1; }

void *CallNextHookEx(void *hook, int nCode, void *wp, void *lp)
{
    (void)hook; (void)nCode; (void)wp; (void)lp;
    return 0;
}

short GetAsyncKeyState(int key) { (void)key; return 0; }
