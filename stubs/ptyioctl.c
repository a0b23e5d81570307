/* Stand-in for a serial port's modem-control lines, loaded with LD_PRELOAD.
 * Mono's SerialPort.Open sets RTS and DTR through ioctl, which a pseudo-terminal refuses
 * ("Inappropriate ioctl for device"). On a pseudo-terminal this library lets TIOCMGET,
 * TIOCMSET, TIOCMBIS and TIOCMBIC succeed (no line is raised, TIOCMGET reads none); every
 * other call goes to the C library unchanged. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list args;
	va_start(args, request);
	void *arg = va_arg(args, void *);
	va_end(args);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int modemLines = request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC;
	int result = real_ioctl(fd, request, arg);
	if (result == -1 && modemLines)
	{
		const char *name = ttyname(fd);
		if (name != NULL && strncmp(name, "/dev/pts/", 9) == 0)
		{
			if (request == TIOCMGET)
				*(int *)arg = 0;
			return 0;
		}
	}
	return result;
}
