/*
 * Stands in for the modem lines (DTR/RTS/CTS...) of a real serial port when the program's port is
 * one end of a pseudo-terminal pair (socat), as with the logger stand-in in this folder. Mono's
 * SerialPort.Open sets DTR through TIOCMGET/TIOCMSET; a pty has no modem lines and the kernel
 * refuses those calls (ENOTTY or EINVAL), so the open fails. Loaded with LD_PRELOAD, this library
 * lets the four modem-line ioctls succeed (no lines set) where the kernel refuses them; every other
 * call, and the calls on real serial ports, go through unchanged.
 *
 * Build: gcc -shared -fPIC -O2 -o libptyshim.so ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, ...);
	va_list ap;
	void *arg;
	int rc;

	va_start(ap, request);
	arg = va_arg(ap, void *);
	va_end(ap);

	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

	rc = real_ioctl(fd, request, arg);
	if (rc == -1 && (errno == ENOTTY || errno == EINVAL)) {
		switch (request) {
		case TIOCMGET:
			if (arg)
				*(int *)arg = 0;
			return 0;
		case TIOCMSET:
		case TIOCMBIS:
		case TIOCMBIC:
			return 0;
		}
	}
	return rc;
}
