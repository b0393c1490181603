/* Stand-in for the kernel's SMACK attribute. The TV's programs read their label from /proc/self/attr/current,
 * which a kernel without SMACK cannot read. Preloaded (LD_PRELOAD), this library answers that one file with the
 * label that SMACK_LABEL gives, else the floor label "_"; every other open goes to the C library. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <fcntl.h>
#include <stdarg.h>
#include <sys/mman.h>
#include <unistd.h>
#include "stub.h"

static const char *attr = "/proc/self/attr/current";

static int label_fd(void)
{
    const char *label = getenv("SMACK_LABEL");
    int fd = memfd_create("smack-label", 0);
    if (fd < 0)
        return fd;
    if (!label || !*label)
        label = "_";
    if (write(fd, label, strlen(label)) < 0 || lseek(fd, 0, SEEK_SET) < 0) {
        close(fd);
        return -1;
    }
    return fd;
}

typedef int (*open_fn)(const char *, int, ...);
typedef int (*openat_fn)(int, const char *, int, ...);

static mode_t mode_of(int flags, va_list ap)
{
    return (flags & (O_CREAT | O_TMPFILE)) ? va_arg(ap, mode_t) : 0;
}

int open(const char *path, int flags, ...)
{
    va_list ap;
    mode_t mode;
    va_start(ap, flags);
    mode = mode_of(flags, ap);
    va_end(ap);
    if (strcmp(path, attr) == 0)
        return label_fd();
    return ((open_fn)dlsym(RTLD_NEXT, "open"))(path, flags, mode);
}

int open64(const char *path, int flags, ...)
{
    va_list ap;
    mode_t mode;
    va_start(ap, flags);
    mode = mode_of(flags, ap);
    va_end(ap);
    if (strcmp(path, attr) == 0)
        return label_fd();
    return ((open_fn)dlsym(RTLD_NEXT, "open64"))(path, flags, mode);
}

int openat(int dir, const char *path, int flags, ...)
{
    va_list ap;
    mode_t mode;
    va_start(ap, flags);
    mode = mode_of(flags, ap);
    va_end(ap);
    if (strcmp(path, attr) == 0)
        return label_fd();
    return ((openat_fn)dlsym(RTLD_NEXT, "openat"))(dir, path, flags, mode);
}

int openat64(int dir, const char *path, int flags, ...)
{
    va_list ap;
    mode_t mode;
    va_start(ap, flags);
    mode = mode_of(flags, ap);
    va_end(ap);
    if (strcmp(path, attr) == 0)
        return label_fd();
    return ((openat_fn)dlsym(RTLD_NEXT, "openat64"))(dir, path, flags, mode);
}
