/* Shared helper of the device-library stand-ins that answer from a plain key=value file beside the library. */
#ifndef STUB_INI_H
#define STUB_INI_H
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include "stub.h"

/* The file that the environment variable env names, else the file name beside the library that holds anchor. */
static void ini_path(const char *env, const char *name, void *anchor, char *path, size_t size)
{
    const char *value = getenv(env);
    Dl_info info;
    if (value && *value) {
        snprintf(path, size, "%s", value);
    } else if (dladdr(anchor, &info) && info.dli_fname) {
        char lib[4096];
        snprintf(lib, sizeof lib, "%s", info.dli_fname);
        snprintf(path, size, "%s/%s", dirname(lib), name);
    } else {
        snprintf(path, size, "%s", name);
    }
}

/* Copies the value of key into out and returns 1, or returns 0 when the file has no such key. Lines starting with
 * '#' are comments. The file is read at every call. */
static int ini_lookup(const char *path, const char *key, char *out, size_t size)
{
    char line[2048];
    size_t len = strlen(key);
    int found = 0;
    FILE *file = fopen(path, "r");
    if (!file)
        return 0;
    while (fgets(line, sizeof line, file)) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '#')
            continue;
        if (strncmp(line, key, len) == 0 && line[len] == '=') {
            snprintf(out, size, "%s", line + len + 1);
            found = 1;
            break;
        }
    }
    fclose(file);
    return found;
}
#endif
