/* Stand-in for Windows' user32.dll on systems without Windows: exports only the functions that
 * HotkeyManager, KeyboardHook and InputInjector import, answers as Windows does on success and
 * does nothing else. No key is ever delivered to a hook or hotkey, and no input is sent. */
#include <stdint.h>

typedef void *HANDLE;

int RegisterHotKey(HANDLE hWnd, int id, unsigned modifiers, unsigned vk) { return 1; }
int UnregisterHotKey(HANDLE hWnd, int id) { return 1; }
HANDLE SetWindowsHookEx(int idHook, HANDLE proc, HANDLE hMod, unsigned threadId) { return (HANDLE)1; }
int UnhookWindowsHookEx(HANDLE hook) { return 1; }
intptr_t CallNextHookEx(HANDLE hook, int nCode, intptr_t wParam, intptr_t lParam) { return 0; }
unsigned SendInput(unsigned count, HANDLE inputs, int size) { return count; }
