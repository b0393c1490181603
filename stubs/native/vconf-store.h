/* Shared helper of the device-library stand-ins that read or write the settings store (vconf.c, installed at
 * /usr/lib/libvconf.so.0): the store of this process, the one the managed Vconf uses. Before its first use the store
 * is seeded from the file VCONF_INI names, else vconf.ini beside the calling library (see vconf.c). */
#ifndef STUB_VCONF_STORE_H
#define STUB_VCONF_STORE_H
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include "stub.h"

static inline void *vconf_store(const char *name)
{
    static void *lib;
    static int tried;
    if (!tried) {
        char path[4096];
        void (*seed)(const char *);
        tried = 1;
        lib = dlopen("/usr/lib/libvconf.so.0", RTLD_NOW);
        seed = lib ? (void (*)(const char *))dlsym(lib, "vconf_stub_seed") : NULL;
        Dl_info info;
        const char *env = getenv("VCONF_INI");
        if (env && *env) {
            snprintf(path, sizeof path, "%s", env);
        } else if (dladdr((void *)vconf_store, &info) && info.dli_fname) {
            char lib[4096];
            snprintf(lib, sizeof lib, "%s", info.dli_fname);
            snprintf(path, sizeof path, "%s/vconf.ini", dirname(lib));
        } else {
            snprintf(path, sizeof path, "vconf.ini");
        }
        if (seed)
            seed(path);
    }
    return lib ? dlsym(lib, name) : NULL;
}

/* The value of key (malloc'd, freed with free), or NULL for a key never set. */
static inline char *vconf_get(const char *key)
{
    char *(*get)(const char *) = (char *(*)(const char *))vconf_store("vconf_get_str");
    return get ? get(key) : NULL;
}

static inline int vconf_set(const char *key, const char *value)
{
    int (*set)(const char *, const char *) = (int (*)(const char *, const char *))vconf_store("vconf_set_str");
    return set ? set(key, value) : -1;
}
#endif
