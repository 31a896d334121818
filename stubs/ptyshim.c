/*
 * Serial-line stand-in, part 2: an LD_PRELOAD shim for the pty pair that stands in for the
 * device's serial line (socat, see stubs/device). Mono's SerialPort.Open sets RTS and DTR with
 * the modem-control ioctls TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC, which a pty refuses (ENOTTY).
 * For a terminal that refuses them, this shim keeps the modem lines in a variable of its own and
 * answers the ioctls from it; every other ioctl goes to the C library unchanged.
 *
 * Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int iModemLines = TIOCM_DSR | TIOCM_CTS | TIOCM_CAR;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...) = 0;
    va_list args;
    void *arg;
    int result, error;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl) real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == 0 || (errno != ENOTTY && errno != EINVAL)) return result;

    error = errno;
    if (!isatty(fd)) { errno = error; return result; }
    switch (request)
    {
        case TIOCMGET: *(int *)arg = iModemLines; return 0;
        case TIOCMSET: iModemLines = *(int *)arg; return 0;
        case TIOCMBIS: iModemLines |= *(int *)arg; return 0;
        case TIOCMBIC: iModemLines &= ~*(int *)arg; return 0;
    }
    errno = error;
    return result;
}
