/* Stand-in for the system-settings library (libcapi-system-settings): the set's settings by key number. A value set
 * is kept and read back (a key never set reads 0, false or ""); setting a value calls the key's changed callback (in
 * this process). As on the TV, the values are shared by the apps and kept across restarts: in the file
 * system-settings of the run folder (TV_RUN_DIR, else tv-run under TMPDIR or /tmp), made when first needed; each get
 * reads it and each set rewrites it under a lock. */
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdbool.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <unistd.h>
#include "stub.h"

#define SYSTEM_SETTINGS_ERROR_NONE 0
#define KEYS 1024

typedef void (*system_settings_changed_cb)(int key, void *user_data);

static int ints[KEYS];
static bool bools[KEYS];
static char *strings[KEYS];
static system_settings_changed_cb callbacks[KEYS];
static void *user_data_of[KEYS];

static int valid(int key) { return key >= 0 && key < KEYS; }

/* Makes the run folder (and its parents) and opens the settings file locked; NULL when it can't. */
static FILE *open_store(int lock)
{
    char dir[4096], path[4200];
    run_folder(dir, sizeof dir);
    snprintf(path, sizeof path, "%s/system-settings", dir);
    int fd = open(path, O_RDWR | O_CREAT, 0666);
    if (fd < 0)
        return NULL;
    while (flock(fd, lock) != 0 && errno == EINTR)
        ;
    return fdopen(fd, "r+");
}

/* Reads the file into the arrays: lines "i KEY N", "b KEY 0|1", "s KEY HEX" (the string's bytes in hex). */
static void load(FILE *f)
{
    char kind, hex[8192];
    int key;
    long n;
    for (int k = 0; k < KEYS; k++) {
        ints[k] = 0;
        bools[k] = false;
        free(strings[k]);
        strings[k] = NULL;
    }
    rewind(f);
    while (fscanf(f, " %c %d", &kind, &key) == 2) {
        if (kind == 's') {
            if (fscanf(f, " %8191[0-9a-f]", hex) != 1)
                hex[0] = 0;
            if (!valid(key))
                continue;
            size_t len = strlen(hex) / 2;
            strings[key] = malloc(len + 1);
            for (size_t i = 0; i < len; i++) {
                unsigned int byte;
                sscanf(hex + 2 * i, "%2x", &byte);
                strings[key][i] = (char)byte;
            }
            strings[key][len] = 0;
        } else if (fscanf(f, " %ld", &n) == 1 && valid(key)) {
            if (kind == 'i')
                ints[key] = (int)n;
            else if (kind == 'b')
                bools[key] = n != 0;
        }
    }
}

static void save(FILE *f)
{
    rewind(f);
    fflush(f);
    if (ftruncate(fileno(f), 0) != 0)
        return;
    for (int k = 0; k < KEYS; k++) {
        if (ints[k])
            fprintf(f, "i %d %d\n", k, ints[k]);
        if (bools[k])
            fprintf(f, "b %d 1\n", k);
        if (strings[k] && *strings[k]) {
            fprintf(f, "s %d ", k);
            for (const unsigned char *c = (const unsigned char *)strings[k]; *c; c++)
                fprintf(f, "%02x", *c);
            fputc('\n', f);
        }
    }
    fflush(f);
}

/* Loads the shared values before a read (lock shared) or a change (lock exclusive, kept until store_end). */
static pthread_mutex_t in_process = PTHREAD_MUTEX_INITIALIZER;

static FILE *store_begin(int lock)
{
    pthread_mutex_lock(&in_process);
    FILE *f = open_store(lock);
    if (f)
        load(f);
    return f;
}

static void store_end(FILE *f, int changed_values)
{
    if (f) {
        if (changed_values)
            save(f);
        fclose(f);
    }
    pthread_mutex_unlock(&in_process);
}

static void changed(int key)
{
    if (callbacks[key])
        callbacks[key](key, user_data_of[key]);
}

int system_settings_set_value_int(int key, int value)
{
    if (!valid(key)) return -22;
    FILE *f = store_begin(LOCK_EX);
    ints[key] = value;
    store_end(f, 1);
    changed(key);
    return SYSTEM_SETTINGS_ERROR_NONE;
}

int system_settings_get_value_int(int key, int *value)
{
    if (!valid(key)) return -22;
    FILE *f = store_begin(LOCK_SH);
    *value = ints[key];
    store_end(f, 0);
    return SYSTEM_SETTINGS_ERROR_NONE;
}

int system_settings_set_value_bool(int key, bool value)
{
    if (!valid(key)) return -22;
    FILE *f = store_begin(LOCK_EX);
    bools[key] = value;
    store_end(f, 1);
    changed(key);
    return SYSTEM_SETTINGS_ERROR_NONE;
}

int system_settings_get_value_bool(int key, bool *value)
{
    if (!valid(key)) return -22;
    FILE *f = store_begin(LOCK_SH);
    *value = bools[key];
    store_end(f, 0);
    return SYSTEM_SETTINGS_ERROR_NONE;
}

int system_settings_set_value_string(int key, const char *value)
{
    if (!valid(key)) return -22;
    FILE *f = store_begin(LOCK_EX);
    free(strings[key]);
    strings[key] = strdup(value ? value : "");
    store_end(f, 1);
    changed(key);
    return SYSTEM_SETTINGS_ERROR_NONE;
}

int system_settings_get_value_string(int key, char **value)
{
    if (!valid(key)) return -22;
    FILE *f = store_begin(LOCK_SH);
    *value = strdup(strings[key] ? strings[key] : "");
    store_end(f, 0);
    return SYSTEM_SETTINGS_ERROR_NONE;
}

int system_settings_set_changed_cb(int key, system_settings_changed_cb callback, void *user_data)
{
    if (!valid(key)) return -22;
    callbacks[key] = callback;
    user_data_of[key] = user_data;
    return SYSTEM_SETTINGS_ERROR_NONE;
}

int system_settings_unset_changed_cb(int key)
{
    if (!valid(key)) return -22;
    callbacks[key] = NULL;
    return SYSTEM_SETTINGS_ERROR_NONE;
}
