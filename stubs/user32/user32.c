/* Stand-in for the two user32.dll calls KeyboardHook makes (no OS-wide hotkeys here): both succeed. */
int RegisterHotKey(void *hWnd, int id, unsigned int fsModifiers, unsigned int vk) { return 1; }
int UnregisterHotKey(void *hWnd, int id) { return 1; }
