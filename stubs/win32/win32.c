/*
 * Stand-in for the Windows DLLs ControlRemote imports (user32, shell32,
 * winmm, kernel32) so the program runs under Mono on Linux; not Windows:
 * it answers from its own state and writes each desktop effect as a line
 * to a trace file.
 *
 * Build: gcc -shared -fPIC -O2 -Wall -o build/libuser32.so win32.c -lX11 -lpthread
 * and link libshell32.so, libwinmm.so, libkernel32.so to libuser32.so.
 *
 * Trace file: $CR_TRACE, else win32-trace.log in the current directory.
 * Remote control: if $CR_REMOTE names a FIFO, a thread reads button names
 * from it, one a line, and hands each to cr_remote_line().
 * Messages reach the Mono program as X ClientMessages of type
 * "_SWF_PostMessageAtom", which Mono's WinForms treats as posted messages.
 */
#define _GNU_SOURCE
#include <X11/Xlib.h>
#include <ctype.h>
#include <dirent.h>
#include <fcntl.h>
#include <pthread.h>
#include <signal.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/time.h>
#include <sys/wait.h>
#include <time.h>
#include <unistd.h>

typedef int BOOL;
typedef uint32_t UINT, DWORD;
typedef uint8_t BYTE;
typedef void *HWND, *HANDLE, *HHOOK, *HINSTANCE, *HMODULE;
typedef uintptr_t WPARAM, ULONG_PTR;
typedef intptr_t LPARAM, LRESULT;
typedef LRESULT (*HOOKPROC)(int nCode, WPARAM wParam, LPARAM lParam);

typedef struct { uint16_t usUsagePage, usUsage; DWORD dwFlags; HWND hwndTarget; } RAWINPUTDEVICE;
typedef struct { DWORD dwType, dwSize; HANDLE hDevice; WPARAM wParam; } RAWINPUTHEADER;
typedef struct { DWORD vkCode, scanCode, flags, time; ULONG_PTR dwExtraInfo; } KBDLLHOOKSTRUCT;
typedef struct { int32_t x, y; } POINT;

enum {
	WM_INPUT = 0xFF, WM_KEYDOWN = 0x100, WM_KEYUP = 0x101,
	WM_SYSKEYDOWN = 0x104, WM_SYSKEYUP = 0x105, WM_SYSCOMMAND = 0x112,
	WM_POWERBROADCAST = 0x218, WM_APPCOMMAND = 0x319, SC_MONITORPOWER = 0xF170,
	RID_INPUT = 0x10000003, RIDEV_REMOVE = 1,
	WH_KEYBOARD_LL = 13, KEYEVENTF_KEYUP = 2,
	LLKHF_INJECTED = 0x10, LLKHF_ALTDOWN = 0x20, LLKHF_UP = 0x80,
	MCE_HWND = 0x4D430000, RAW_HANDLE = 0x52490000, RAW_SLOTS = 16,
	RAW_SIZE = sizeof(RAWINPUTHEADER) + 8 + 2,
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* ---- trace ---- */

static void trace(const char *fmt, ...)
{
	char line[2048];
	struct timeval tv;
	struct tm tm;
	gettimeofday(&tv, NULL);
	localtime_r(&tv.tv_sec, &tm);
	int n = snprintf(line, sizeof line, "%02d:%02d:%02d.%03d ", tm.tm_hour, tm.tm_min,
			 tm.tm_sec, (int)(tv.tv_usec / 1000));
	va_list ap;
	va_start(ap, fmt);
	vsnprintf(line + n, sizeof line - n - 1, fmt, ap);
	va_end(ap);
	strcat(line, "\n");
	const char *path = getenv("CR_TRACE");
	int fd = open(path && *path ? path : "win32-trace.log",
		      O_WRONLY | O_CREAT | O_APPEND | O_CLOEXEC, 0644);
	if (fd < 0)
		return;
	if (write(fd, line, strlen(line)) < 0)
		perror("win32 stand-in: trace");
	close(fd);
}

/* UTF-16LE (as C# passes strings) to UTF-8; NULL becomes "". */
static char *utf8(const uint16_t *s, char *out, size_t size)
{
	size_t o = 0;
	for (; s && *s; s++) {
		uint32_t c = *s;
		if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) {
			c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00);
			s++;
		}
		int len = c < 0x80 ? 1 : c < 0x800 ? 2 : c < 0x10000 ? 3 : 4;
		if (o + len >= size)
			break;
		if (len == 1) {
			out[o++] = c;
			continue;
		}
		out[o++] = (len == 2 ? 0xC0 : len == 3 ? 0xE0 : 0xF0) | (c >> (6 * (len - 1)));
		for (int i = len - 2; i >= 0; i--)
			out[o++] = 0x80 | ((c >> (6 * i)) & 0x3F);
	}
	out[o] = 0;
	return out;
}

/* ---- windows we know: the ones we were handed, and Media Center's ---- */

static HWND foreground, app_hwnd, mce_hwnd;

static const char *window_name(HWND h, char *buf)
{
	if (h && h == mce_hwnd)
		return "Media Center";
	sprintf(buf, "0x%lx", (unsigned long)(uintptr_t)h);
	return buf;
}

static pid_t find_ehshell(void)
{
	DIR *d = opendir("/proc");
	struct dirent *e;
	pid_t found = 0;
	while (d && !found && (e = readdir(d))) {
		char path[300], comm[64] = "";
		if (!isdigit((unsigned char)e->d_name[0]))
			continue;
		snprintf(path, sizeof path, "/proc/%s/comm", e->d_name);
		FILE *f = fopen(path, "re");
		if (!f)
			continue;
		if (fgets(comm, sizeof comm, f))
			comm[strcspn(comm, "\n")] = 0;
		fclose(f);
		if (!strcmp(comm, "ehshell.exe") || !strcmp(comm, "ehshell"))
			found = atoi(e->d_name);
	}
	if (d)
		closedir(d);
	return found;
}

HWND FindWindowW(const uint16_t *cls, const uint16_t *title)
{
	char c[256];
	if (strcmp(utf8(cls, c, sizeof c), "eHome Render Window"))
		return NULL;
	pid_t pid = find_ehshell();
	if (!pid)
		return NULL;
	pthread_mutex_lock(&lock);
	mce_hwnd = (HWND)(uintptr_t)(MCE_HWND | (pid & 0xFFFF));
	pthread_mutex_unlock(&lock);
	return mce_hwnd;
}

BOOL ShowWindow(HWND h, int cmd)
{
	static const char *what[] = { "hidden", "shown", "minimized", "maximized", NULL,
				      "shown", "minimized", "minimized", NULL, "restored" };
	char buf[32];
	if (cmd >= 0 && cmd <= 9 && what[cmd])
		trace("window %s %s", window_name(h, buf), what[cmd]);
	else
		trace("window %s show command %d", window_name(h, buf), cmd);
	return 1;
}

BOOL SetForegroundWindow(HWND h)
{
	char buf[32];
	pthread_mutex_lock(&lock);
	int changed = h != foreground;
	foreground = h;
	pthread_mutex_unlock(&lock);
	if (changed)
		trace("window %s focused", window_name(h, buf));
	return 1;
}

HWND GetForegroundWindow(void)
{
	return foreground;
}

LRESULT SendMessageW(HWND h, UINT msg, WPARAM w, LPARAM l)
{
	char buf[32];
	if (msg == WM_SYSCOMMAND && w == SC_MONITORPOWER && (l == 2 || l == -1))
		trace(l == 2 ? "monitor off" : "monitor on");
	else if (msg == WM_APPCOMMAND)
		trace("app command %d sent to window %s", (int)((l >> 16) & 0x0FFF), window_name(h, buf));
	else
		trace("message 0x%x sent to window %s", msg, window_name(h, buf));
	return 0;
}

/* Post a message to a Mono WinForms window: its Handle is an X window. */
static Display *dpy;
static XErrorHandler next_error_handler;
static int x_failed;

static int on_x_error(Display *d, XErrorEvent *e)
{
	if (d != dpy)
		return next_error_handler ? next_error_handler(d, e) : 0;
	x_failed = 1;
	return 0;
}

static int post(HWND h, UINT msg, WPARAM w, LPARAM l)
{
	pthread_mutex_lock(&lock);
	if (!dpy && (dpy = XOpenDisplay(NULL)))
		next_error_handler = XSetErrorHandler(on_x_error);
	int opened = dpy != NULL;
	x_failed = 0;
	if (dpy) {
		XEvent ev = { 0 };
		ev.xclient.type = ClientMessage;
		ev.xclient.window = (Window)h;
		ev.xclient.message_type = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
		ev.xclient.format = 32;
		ev.xclient.data.l[0] = (long)h;
		ev.xclient.data.l[1] = msg;
		ev.xclient.data.l[2] = (long)w;
		ev.xclient.data.l[3] = l;
		XSendEvent(dpy, (Window)h, False, NoEventMask, &ev);
		XSync(dpy, False);
	}
	int failed = x_failed;
	pthread_mutex_unlock(&lock);
	if (!opened || failed)
		trace("%s: message 0x%x to window 0x%lx dropped", opened ? "no such X window" : "no X display",
		      msg, (unsigned long)(uintptr_t)h);
	return opened && !failed;
}

/* ---- raw input ---- */

static struct { uint16_t page, usage; HWND hwnd; } regs[16];
static int nregs;
static uint8_t raw_slot[RAW_SLOTS][RAW_SIZE];
static int raw_used[RAW_SLOTS], raw_next;

BOOL RegisterRawInputDevices(const RAWINPUTDEVICE *devs, UINT n, UINT cbSize)
{
	if (cbSize != sizeof(RAWINPUTDEVICE))
		return 0;
	for (UINT i = 0; i < n; i++) {
		const RAWINPUTDEVICE *d = &devs[i];
		int j;
		pthread_mutex_lock(&lock);
		for (j = 0; j < nregs; j++)
			if (regs[j].page == d->usUsagePage && regs[j].usage == d->usUsage)
				break;
		if (d->dwFlags & RIDEV_REMOVE) {
			if (j < nregs)
				regs[j] = regs[--nregs];
		} else if (j < (int)(sizeof regs / sizeof regs[0])) {
			regs[j] = (typeof(regs[0])){ d->usUsagePage, d->usUsage, d->hwndTarget };
			nregs += j == nregs;
		}
		if (d->hwndTarget)
			app_hwnd = d->hwndTarget;
		pthread_mutex_unlock(&lock);
		if (d->dwFlags & RIDEV_REMOVE)
			trace("raw input removed page 0x%X usage 0x%X", d->usUsagePage, d->usUsage);
		else
			trace("raw input registered page 0x%X usage 0x%X for window 0x%lx",
			      d->usUsagePage, d->usUsage, (unsigned long)(uintptr_t)d->hwndTarget);
	}
	return 1;
}

UINT GetRawInputData(HANDLE h, UINT cmd, void *data, UINT *size, UINT cbSizeHeader)
{
	uintptr_t v = (uintptr_t)h;
	UINT slot = v & 0xFFFF, need = RAW_SIZE, got = (UINT)-1;
	if (cbSizeHeader != sizeof(RAWINPUTHEADER) || !size || (v & ~(uintptr_t)0xFFFF) != RAW_HANDLE ||
	    slot >= RAW_SLOTS || cmd != RID_INPUT)
		return got;
	pthread_mutex_lock(&lock);
	if (raw_used[slot] && !data) {
		*size = need;
		got = 0;
	} else if (raw_used[slot] && *size >= need) {
		memcpy(data, raw_slot[slot], need);
		got = need;
	}
	pthread_mutex_unlock(&lock);
	return got;
}

static void post_raw_input(BYTE code)
{
	HWND target = NULL;
	pthread_mutex_lock(&lock);
	for (int j = 0; j < nregs; j++)
		if (regs[j].page == 0xFFBC && regs[j].usage == 0x88)
			target = regs[j].hwnd;
	int slot = raw_next;
	if (target) {
		RAWINPUTHEADER hdr = { 2 /* RIM_TYPEHID */, RAW_SIZE, (HANDLE)0x5243, 0 /* RIM_INPUT */ };
		DWORD hid[2] = { 2, 1 }; /* dwSizeHid, dwCount */
		BYTE report[2] = { 0x02, code };
		memcpy(raw_slot[slot], &hdr, sizeof hdr);
		memcpy(raw_slot[slot] + sizeof hdr, hid, sizeof hid);
		memcpy(raw_slot[slot] + sizeof hdr + sizeof hid, report, sizeof report);
		raw_used[slot] = 1;
		raw_next = (raw_next + 1) % RAW_SLOTS;
	}
	pthread_mutex_unlock(&lock);
	if (!target)
		trace("remote: WM_INPUT dropped, no window registered");
	else if (post(target, WM_INPUT, 0, RAW_HANDLE | slot))
		trace("posted WM_INPUT code 0x%02X to window 0x%lx", code, (unsigned long)(uintptr_t)target);
}

/* ---- low-level keyboard hooks and key dispatch ---- */

static struct { HHOOK h; HOOKPROC proc; } hooks[8];
static int nhooks, hook_serial;
static int mods; /* held modifiers: 1 Ctrl, 2 Alt, 4 Shift, 8 Win */

HHOOK SetWindowsHookExW(int id, HOOKPROC proc, HINSTANCE mod, DWORD thread)
{
	if (id != WH_KEYBOARD_LL || !proc)
		return NULL;
	pthread_mutex_lock(&lock);
	HHOOK h = NULL;
	if (nhooks < (int)(sizeof hooks / sizeof hooks[0])) {
		memmove(&hooks[1], &hooks[0], nhooks++ * sizeof hooks[0]);
		hooks[0].h = h = (HHOOK)(uintptr_t)(0x484B0000 + ++hook_serial);
		hooks[0].proc = proc;
	}
	pthread_mutex_unlock(&lock);
	if (h)
		trace("keyboard hook set");
	return h;
}

LRESULT CallNextHookEx(HHOOK h, int nCode, WPARAM w, LPARAM l)
{
	return 0;
}

BOOL UnhookWindowsHookEx(HHOOK h)
{
	int found = 0;
	pthread_mutex_lock(&lock);
	for (int i = 0; i < nhooks && !found; i++)
		if (hooks[i].h == h) {
			memmove(&hooks[i], &hooks[i + 1], (--nhooks - i) * sizeof hooks[0]);
			found = 1;
		}
	pthread_mutex_unlock(&lock);
	if (found)
		trace("keyboard hook dropped");
	return found;
}

static int modifier_bit(BYTE vk)
{
	switch (vk) {
	case 0x11: return 1;
	case 0x12: return 2;
	case 0x10: return 4;
	case 0x5B: return 8;
	}
	return 0;
}

static void dispatch_key(BYTE vk, BYTE scan, int up, int injected, ULONG_PTR extra)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	pthread_mutex_lock(&lock);
	int bit = modifier_bit(vk), held = mods & ~bit;
	int alt = (held | bit) & 2, n = nhooks;
	typeof(hooks) chain;
	memcpy(chain, hooks, sizeof hooks);
	pthread_mutex_unlock(&lock);

	KBDLLHOOKSTRUCT kbd = { vk, scan, (injected ? LLKHF_INJECTED : 0) | (up ? LLKHF_UP : 0) |
				(alt ? LLKHF_ALTDOWN : 0),
				(DWORD)(ts.tv_sec * 1000 + ts.tv_nsec / 1000000), extra };
	int sys = alt && !(held & 1);
	WPARAM msg = up ? (sys ? WM_SYSKEYUP : WM_KEYUP) : (sys ? WM_SYSKEYDOWN : WM_KEYDOWN);
	int swallowed = 0;
	for (int i = 0; i < n && !swallowed; i++)
		swallowed = chain[i].proc(0 /* HC_ACTION */, msg, (LPARAM)&kbd) != 0;

	char with[40] = "";
	if (held)
		snprintf(with, sizeof with, " while%s%s%s%s held", held & 1 ? " Ctrl" : "",
			 held & 2 ? " Alt" : "", held & 4 ? " Shift" : "", held & 8 ? " Win" : "");
	if (swallowed) {
		trace("key %s 0x%02X swallowed by hook%s", up ? "up" : "down", vk, with);
		return;
	}
	pthread_mutex_lock(&lock);
	mods = up ? mods & ~bit : mods | bit;
	pthread_mutex_unlock(&lock);
	trace("key %s 0x%02X passed to foreground window%s%s", up ? "up" : "down", vk,
	      injected ? " (injected)" : "", with);
}

void keybd_event(BYTE vk, BYTE scan, DWORD flags, ULONG_PTR extra)
{
	dispatch_key(vk, scan, (flags & KEYEVENTF_KEYUP) != 0, 1, extra);
}

/* ---- pointer ---- */

static pthread_once_t screen_once = PTHREAD_ONCE_INIT;
static int screen_w = 1024, screen_h = 768, cursor_x, cursor_y;

static void screen_init(void)
{
	Display *d = XOpenDisplay(NULL);
	if (d) {
		screen_w = DisplayWidth(d, DefaultScreen(d));
		screen_h = DisplayHeight(d, DefaultScreen(d));
		XCloseDisplay(d);
	}
	cursor_x = screen_w / 2;
	cursor_y = screen_h / 2;
}

static void move_cursor(int x, int y)
{
	cursor_x = x < 0 ? 0 : x >= screen_w ? screen_w - 1 : x;
	cursor_y = y < 0 ? 0 : y >= screen_h ? screen_h - 1 : y;
}

BOOL GetCursorPos(POINT *p)
{
	pthread_once(&screen_once, screen_init);
	if (!p)
		return 0;
	pthread_mutex_lock(&lock);
	*p = (POINT){ cursor_x, cursor_y };
	pthread_mutex_unlock(&lock);
	return 1;
}

BOOL SetCursorPos(int x, int y)
{
	pthread_once(&screen_once, screen_init);
	pthread_mutex_lock(&lock);
	move_cursor(x, y);
	POINT p = { cursor_x, cursor_y };
	pthread_mutex_unlock(&lock);
	trace("pointer moved to %d,%d", p.x, p.y);
	return 1;
}

void mouse_event(DWORD flags, DWORD dx, DWORD dy, DWORD data, ULONG_PTR extra)
{
	static const char *button[] = { "left button down", "left button up",
					"right button down", "right button up" };
	pthread_once(&screen_once, screen_init);
	pthread_mutex_lock(&lock);
	POINT p = { cursor_x, cursor_y };
	pthread_mutex_unlock(&lock);
	for (int i = 0; i < 4; i++)
		if (flags & (2 << i))
			trace("%s at %d,%d", button[i], p.x, p.y);
}

/* ---- kernel32, shell32, winmm ---- */

HMODULE GetModuleHandleW(const uint16_t *name)
{
	return (HMODULE)0x400000;
}

/* Whether execvp(file) would find a program to run. */
static int executable(const char *file)
{
	struct stat st;
	if (strchr(file, '/'))
		return access(file, X_OK) == 0 && stat(file, &st) == 0 && S_ISREG(st.st_mode);
	const char *path = getenv("PATH");
	char dirs[4096], full[4096], *save = NULL;
	snprintf(dirs, sizeof dirs, "%s", path ? path : "/usr/bin:/bin");
	for (char *d = strtok_r(dirs, ":", &save); d; d = strtok_r(NULL, ":", &save)) {
		snprintf(full, sizeof full, "%s/%s", d, file);
		if (executable(full))
			return 1;
	}
	return 0;
}

HINSTANCE ShellExecuteW(HWND hwnd, const uint16_t *op16, const uint16_t *file16,
			       const uint16_t *params16, const uint16_t *dir16, int show)
{
	char op[64], file[1024], params[2048], dir[1024];
	utf8(op16, op, sizeof op);
	utf8(file16, file, sizeof file);
	utf8(params16, params, sizeof params);
	utf8(dir16, dir, sizeof dir);
	trace("ShellExecute%s%s %s%s%s", *op ? " " : "", op, file, *params ? " " : "", params);
	if (!strncmp(file, "http://", 7) || !strncmp(file, "https://", 8) || !strncmp(file, "mailto:", 7)) {
		trace("browser opens %s", file);
		return (HINSTANCE)42;
	}
	if (!*file || !executable(file)) {
		trace("ShellExecute failed: %s not found", file);
		return (HINSTANCE)2;
	}
	/* argv and everything else is made before fork: the children only
	 * make async-signal-safe calls. The middle child exits at once and is
	 * reaped here, so the program, orphaned, belongs to init. */
	char *argv[128], *save = NULL;
	int argc = 0, fds[2];
	argv[argc++] = file;
	for (char *a = strtok_r(params, " ", &save); a && argc < 127; a = strtok_r(NULL, " ", &save))
		argv[argc++] = a;
	argv[argc] = NULL;
	sigset_t none;
	sigemptyset(&none);
	pid_t mid = -1, pid = -1;
	if (pipe2(fds, O_CLOEXEC) == 0) {
		mid = fork();
		if (mid == 0) {
			setsid();
			pid = fork();
			if (pid == 0) {
				sigprocmask(SIG_SETMASK, &none, NULL);
				signal(SIGPIPE, SIG_DFL);
				if (*dir && chdir(dir) < 0)
					_exit(127);
				closefrom(3);
				execvp(file, argv);
				_exit(127);
			}
			_exit(write(fds[1], &pid, sizeof pid) != sizeof pid);
		}
		close(fds[1]);
		if (mid < 0 || read(fds[0], &pid, sizeof pid) != sizeof pid)
			pid = -1;
		close(fds[0]);
		if (mid > 0)
			waitpid(mid, NULL, 0);
	}
	if (pid <= 0) {
		trace("ShellExecute failed: could not start %s", file);
		return (HINSTANCE)2;
	}
	trace("started %s (pid %d)", file, (int)pid);
	return (HINSTANCE)42;
}

int mciSendStringW(const uint16_t *cmd16, uint16_t *ret, UINT retLen, HWND cb)
{
	char cmd[1024];
	utf8(cmd16, cmd, sizeof cmd);
	if (strcasestr(cmd, "door open"))
		trace("CD door opened");
	else
		trace("mci %s", cmd);
	if (ret && retLen)
		ret[0] = 0;
	return 0;
}

/* ---- the remote control ---- */

static const struct { const char *name; char kind; BYTE code; } buttons[] = {
	{ "Digit0", 'k', 0x30 }, { "Digit1", 'k', 0x31 }, { "Digit2", 'k', 0x32 },
	{ "Digit3", 'k', 0x33 }, { "Digit4", 'k', 0x34 }, { "Digit5", 'k', 0x35 },
	{ "Digit6", 'k', 0x36 }, { "Digit7", 'k', 0x37 }, { "Digit8", 'k', 0x38 },
	{ "Digit9", 'k', 0x39 }, { "Up", 'k', 0x26 }, { "Down", 'k', 0x28 },
	{ "Left", 'k', 0x25 }, { "Right", 'k', 0x27 }, { "Enter", 'k', 0x0D },
	{ "Clear", 'k', 0x1B }, { "Unknown", 'k', 0x87 },
	{ "Back", 'a', 1 }, { "VolumeMute", 'a', 8 }, { "VolumeDown", 'a', 9 },
	{ "VolumeUp", 'a', 10 }, { "NextTrack", 'a', 11 }, { "PreviousTrack", 'a', 12 },
	{ "Stop", 'a', 13 }, { "Play", 'a', 46 }, { "Pause", 'a', 47 }, { "Record", 'a', 48 },
	{ "FastForward", 'a', 49 }, { "Rewind", 'a', 50 }, { "ChannelUp", 'a', 51 },
	{ "ChannelDown", 'a', 52 },
	{ "Details", 'r', 0x0F }, { "DVDMenu", 'r', 0x24 }, { "LiveTV", 'r', 0x25 },
	{ "Guide", 'r', 0x26 }, { "MyTV", 'r', 0x46 }, { "MyMusic", 'r', 0x47 },
	{ "RecordedTV", 'r', 0x48 }, { "MyPictures", 'r', 0x49 }, { "MyVideos", 'r', 0x4A },
	{ "DVDAngle", 'r', 0x4B }, { "DVDAudio", 'r', 0x4C }, { "DVDSubtitle", 'r', 0x4D },
	{ "Teletext", 'r', 0x5A }, { "Red", 'r', 0x5B }, { "Green", 'r', 0x5C },
	{ "Yellow", 'r', 0x5D }, { "Blue", 'r', 0x5E }, { "OEM1", 'r', 0x80 }, { "OEM2", 'r', 0x81 },
	{ "Suspend", 'p', 4 }, { "Resume", 'p', 18 },
};

int cr_remote_line(const char *line)
{
	char name[256];
	while (isspace((unsigned char)*line))
		line++;
	snprintf(name, sizeof name, "%s", line);
	for (size_t n = strlen(name); n && isspace((unsigned char)name[n - 1]); n--)
		name[n - 1] = 0;
	if (!*name)
		return 0;
	size_t i;
	for (i = 0; i < sizeof buttons / sizeof buttons[0]; i++)
		if (!strcasecmp(name, buttons[i].name))
			break;
	if (i == sizeof buttons / sizeof buttons[0]) {
		trace("remote: unknown button '%s'", name);
		return 0;
	}
	BYTE code = buttons[i].code;
	trace("remote: %s pressed", buttons[i].name);
	pthread_mutex_lock(&lock);
	HWND app = app_hwnd;
	pthread_mutex_unlock(&lock);
	switch (buttons[i].kind) {
	case 'k':
		dispatch_key(code, 0, 0, 0, 0);
		dispatch_key(code, 0, 1, 0, 0);
		break;
	case 'r':
		post_raw_input(code);
		break;
	case 'a':
		if (!app)
			trace("remote: WM_APPCOMMAND dropped, no window registered");
		else if (post(app, WM_APPCOMMAND, (WPARAM)app, (LPARAM)(code | 0x1000) << 16))
			trace("posted WM_APPCOMMAND %d to window 0x%lx", code, (unsigned long)(uintptr_t)app);
		break;
	case 'p':
		if (!app)
			trace("power %s dropped, no window registered", code == 4 ? "suspend" : "resume");
		else if (post(app, WM_POWERBROADCAST, code, 0))
			trace("power %s sent", code == 4 ? "suspend" : "resume");
		break;
	}
	return 1;
}

static void *remote_worker(void *line)
{
	cr_remote_line(line);
	return NULL;
}

/* Each line is handled on a thread of its own that then ends: Mono keeps a
 * thread that has run a managed hook on its books and waits for it at exit,
 * so the reader, blocked in open(), must never run one itself. */
static void *remote_reader(void *path)
{
	char *line = NULL;
	size_t cap = 0;
	pthread_t worker;
	for (;;) {
		FILE *f = fopen(path, "re");
		if (!f) {
			sleep(1);
			continue;
		}
		while (getline(&line, &cap, f) >= 0)
			if (pthread_create(&worker, NULL, remote_worker, line) == 0)
				pthread_join(worker, NULL);
		fclose(f);
	}
	return NULL;
}

__attribute__((constructor)) static void start_remote(void)
{
	const char *path = getenv("CR_REMOTE");
	pthread_t t;
	pthread_attr_t attr;
	if (!path || !*path)
		return;
	pthread_attr_init(&attr);
	pthread_attr_setdetachstate(&attr, PTHREAD_CREATE_DETACHED);
	if (pthread_create(&t, &attr, remote_reader, strdup(path)) != 0)
		trace("remote: could not start the reader for %s", path);
	pthread_attr_destroy(&attr);
}
