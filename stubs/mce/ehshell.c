/*
 * Stand-in for Windows Media Center's shell (ehshell.exe) so ControlRemote
 * can find, start and close "Media Center" on Linux. Built as
 * windir/ehome/ehshell.exe; it only notes its start and end in the trace
 * file ($CR_TRACE, else win32-trace.log) and waits for SIGTERM or SIGINT.
 */
#define _GNU_SOURCE
#include <fcntl.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/time.h>
#include <time.h>
#include <unistd.h>

static volatile sig_atomic_t closing;

static void trace(const char *text)
{
	char line[256];
	struct timeval tv;
	struct tm tm;
	gettimeofday(&tv, NULL);
	localtime_r(&tv.tv_sec, &tm);
	snprintf(line, sizeof line, "%02d:%02d:%02d.%03d %s\n", tm.tm_hour, tm.tm_min, tm.tm_sec,
		 (int)(tv.tv_usec / 1000), text);
	const char *path = getenv("CR_TRACE");
	int fd = open(path && *path ? path : "win32-trace.log", O_WRONLY | O_CREAT | O_APPEND, 0644);
	if (fd < 0 || write(fd, line, strlen(line)) < 0)
		perror("ehshell stand-in: trace");
	if (fd >= 0)
		close(fd);
}

static void on_signal(int sig)
{
	closing = 1;
}

int main(void)
{
	char text[64];
	struct sigaction sa = { .sa_handler = on_signal };
	sigaction(SIGTERM, &sa, NULL);
	sigaction(SIGINT, &sa, NULL);
	snprintf(text, sizeof text, "Media Center stand-in started (pid %d)", (int)getpid());
	trace(text);
	while (!closing)
		pause();
	trace("Media Center stand-in closed");
	return 0;
}
