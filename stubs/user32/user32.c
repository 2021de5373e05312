/*
 * Stand-in for the Windows library user32.dll, built as libuser32.so so that Mono loads it for
 * MicroManager's DllImport("user32.dll") on Linux with X11. It holds only the three calls that
 * MainForm makes:
 * - RegisterHotKey grabs the key on the root window over its own display connection; a listening
 *   thread posts WM_HOTKEY to the window for each press, as a "_SWF_PostMessageAtom" client
 *   message, which Mono's X11 driver hands to the window's WndProc.
 * - UnregisterHotKey releases the grab.
 * - FlashWindowEx has nothing to flash and returns 0.
 */
#include <X11/Xlib.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>

#define WM_HOTKEY 0x0312
#define MOD_ALT 0x0001
#define MOD_CONTROL 0x0002
#define MOD_SHIFT 0x0004
#define MOD_WIN 0x0008
#define MAX_HOTKEYS 32

struct hotkey {
	intptr_t hwnd;
	int id;
	unsigned int modifiers;
	int keycode;
	int used;
};

static Display *display;
static Atom postMessageAtom;
static struct hotkey hotkeys[MAX_HOTKEYS];
static pthread_mutex_t hotkeysLock = PTHREAD_MUTEX_INITIALIZER;

/* The lock keys change the event state, so each grab is made with and without them. */
static const unsigned int lockMasks[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };

static void grab(struct hotkey *key, int doGrab)
{
	Window root = DefaultRootWindow(display);
	for (size_t i = 0; i < sizeof lockMasks / sizeof lockMasks[0]; i++) {
		if (doGrab)
			XGrabKey(display, key->keycode, key->modifiers | lockMasks[i], root, False, GrabModeAsync, GrabModeAsync);
		else
			XUngrabKey(display, key->keycode, key->modifiers | lockMasks[i], root);
	}
	XFlush(display);
}

static void postHotKey(const struct hotkey *key)
{
	XEvent event = { 0 };
	event.xclient.type = ClientMessage;
	event.xclient.window = (Window)key->hwnd;
	event.xclient.message_type = postMessageAtom;
	event.xclient.format = 32;
	event.xclient.data.l[0] = (long)key->hwnd;
	event.xclient.data.l[1] = WM_HOTKEY;
	event.xclient.data.l[2] = key->id;
	XSendEvent(display, (Window)key->hwnd, False, NoEventMask, &event);
	XFlush(display);
}

static void *listenForHotKeys(void *unused)
{
	unsigned int modifierMask = ShiftMask | ControlMask | Mod1Mask | Mod4Mask;
	for (;;) {
		XEvent event;
		XNextEvent(display, &event);
		if (event.type != KeyPress)
			continue;
		pthread_mutex_lock(&hotkeysLock);
		for (int i = 0; i < MAX_HOTKEYS; i++) {
			if (hotkeys[i].used && hotkeys[i].keycode == (int)event.xkey.keycode
				&& hotkeys[i].modifiers == (event.xkey.state & modifierMask))
				postHotKey(&hotkeys[i]);
		}
		pthread_mutex_unlock(&hotkeysLock);
	}
	return unused;
}

/* Opens the display connection and starts the listener on first use. */
static int openDisplay(void)
{
	pthread_t listener;
	if (display)
		return 1;
	XInitThreads();
	display = XOpenDisplay(NULL);
	if (!display)
		return 0;
	postMessageAtom = XInternAtom(display, "_SWF_PostMessageAtom", False);
	pthread_create(&listener, NULL, listenForHotKeys, NULL);
	pthread_detach(listener);
	return 1;
}

int RegisterHotKey(intptr_t hwnd, int id, int fsModifiers, int vk)
{
	int result = 0;
	fprintf(stderr, "user32 stand-in: RegisterHotKey modifiers %d key %d\n", fsModifiers, vk);
	pthread_mutex_lock(&hotkeysLock);
	if (openDisplay()) {
		for (int i = 0; i < MAX_HOTKEYS && !result; i++) {
			if (hotkeys[i].used)
				continue;
			hotkeys[i].hwnd = hwnd;
			hotkeys[i].id = id;
			hotkeys[i].modifiers = ((fsModifiers & MOD_ALT) ? Mod1Mask : 0) | ((fsModifiers & MOD_CONTROL) ? ControlMask : 0)
				| ((fsModifiers & MOD_SHIFT) ? ShiftMask : 0) | ((fsModifiers & MOD_WIN) ? Mod4Mask : 0);
			/* Windows' virtual key code of a capital letter is also its X keysym. */
			hotkeys[i].keycode = XKeysymToKeycode(display, (KeySym)vk);
			hotkeys[i].used = 1;
			grab(&hotkeys[i], 1);
			result = 1;
		}
	}
	pthread_mutex_unlock(&hotkeysLock);
	return result;
}

int UnregisterHotKey(intptr_t hwnd, int id)
{
	int result = 0;
	pthread_mutex_lock(&hotkeysLock);
	for (int i = 0; display && i < MAX_HOTKEYS; i++) {
		if (hotkeys[i].used && hotkeys[i].hwnd == hwnd && hotkeys[i].id == id) {
			grab(&hotkeys[i], 0);
			hotkeys[i].used = 0;
			result = 1;
		}
	}
	pthread_mutex_unlock(&hotkeysLock);
	return result;
}

int FlashWindowEx(void *flashInfo)
{
	return 0;
}
