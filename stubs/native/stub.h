/* Shared helpers of the device-library stand-ins: a log line on standard error, as the TV's loggers do; the run folder
 * where the OS keeps what it shares between apps and across restarts. */
#ifndef STUB_H
#define STUB_H
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define STUB_LOG(tag, ...) do { fprintf(stderr, "I/%s: ", tag); fprintf(stderr, __VA_ARGS__); fputc('\n', stderr); } while (0)

/* The run folder (TV_RUN_DIR, else tv-run under TMPDIR or /tmp) into dir, made with its parents when missing. */
static inline void run_folder(char *dir, size_t size)
{
    const char *env = getenv("TV_RUN_DIR");
    if (env && *env)
        snprintf(dir, size, "%s", env);
    else
        snprintf(dir, size, "%s/tv-run", getenv("TMPDIR") && *getenv("TMPDIR") ? getenv("TMPDIR") : "/tmp");
    for (char *p = dir + 1; *p; p++) {
        if (*p == '/') {
            *p = 0;
            mkdir(dir, 0777);
            *p = '/';
        }
    }
    mkdir(dir, 0777);
}

#endif
