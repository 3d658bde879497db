/* Stand-in for the modem lines of a real serial port: an LD_PRELOAD library that lets the
 * modem-line ioctls (TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC, TIOCSBRK, TIOCCBRK) succeed on a
 * pty, which refuses them. Mono's SerialPort sets RTS/DTR on open and Break on request; with
 * this library it can open the pty of stubs/serial_device.py. The lines are kept per descriptor.
 * Build: gcc -shared -fPIC -o stubs/libptyioctl.so stubs/ptyioctl.c -ldl
 * Use:   LD_PRELOAD=$PWD/stubs/libptyioctl.so mono CommOp/bin/Debug/net48/CommOp.exe */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int lines[4096];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int ret;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    ret = real_ioctl(fd, request, arg);
    if (ret == 0 || fd < 0 || fd >= 4096 || !isatty(fd))
        return ret;
    switch (request) {
    case TIOCMGET: *(int *)arg = lines[fd]; break;
    case TIOCMSET: lines[fd] = *(int *)arg; break;
    case TIOCMBIS: lines[fd] |= *(int *)arg; break;
    case TIOCMBIC: lines[fd] &= ~*(int *)arg; break;
    case TIOCSBRK: case TIOCCBRK: break;
    default: return ret;
    }
    errno = 0;
    return 0;
}
