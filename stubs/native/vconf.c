/* Stand-in for the TV's settings store (vconf, libvconf): one store a process, shared by the managed Vconf
 * (stubs/Tizen.TV/Vconf.cs) and the device-library stand-ins that read or write settings (vconf-store.h).
 * Values are kept as text. The store is seeded once from a key=value file ('#' starts a comment line): the first
 * seed call whose file opens fills the keys not yet set. A set calls the changed hook (the managed Vconf's, which
 * calls the callbacks registered for the key). */
#include <pthread.h>
#include "stub.h"

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static char **keys, **values;
static size_t count, capacity;
static int seeded;
static void (*changed_hook)(const char *key, const char *value);

static long find(const char *key)
{
    size_t i;
    for (i = 0; i < count; i++)
        if (strcmp(keys[i], key) == 0)
            return (long)i;
    return -1;
}

/* Keeps value under key (replacing it unless keep_old); called with the lock held. */
static void put(const char *key, const char *value, int keep_old)
{
    long i = find(key);
    if (i >= 0) {
        if (keep_old)
            return;
        free(values[i]);
        values[i] = strdup(value);
        return;
    }
    if (count == capacity) {
        capacity = capacity ? capacity * 2 : 64;
        keys = realloc(keys, capacity * sizeof *keys);
        values = realloc(values, capacity * sizeof *values);
    }
    keys[count] = strdup(key);
    values[count] = strdup(value);
    count++;
}

void vconf_stub_seed(const char *path)
{
    char line[8192];
    FILE *file;
    pthread_mutex_lock(&lock);
    if (!seeded && path && (file = fopen(path, "r"))) {
        seeded = 1;
        while (fgets(line, sizeof line, file)) {
            char *eq;
            line[strcspn(line, "\r\n")] = 0;
            eq = strchr(line, '=');
            if (line[0] == '#' || !eq || eq == line)
                continue;
            *eq = 0;
            put(line, eq + 1, 1);
        }
        fclose(file);
    }
    pthread_mutex_unlock(&lock);
}

void vconf_stub_set_hook(void (*hook)(const char *key, const char *value))
{
    changed_hook = hook;
}

/* A copy of the value (freed with vconf_stub_free), or NULL for a key never set. */
char *vconf_get_str(const char *key)
{
    char *value = NULL;
    long i;
    if (!key)
        return NULL;
    pthread_mutex_lock(&lock);
    i = find(key);
    if (i >= 0)
        value = strdup(values[i]);
    pthread_mutex_unlock(&lock);
    return value;
}

int vconf_set_str(const char *key, const char *value)
{
    if (!key)
        return -1;
    pthread_mutex_lock(&lock);
    put(key, value ? value : "", 0);
    pthread_mutex_unlock(&lock);
    if (changed_hook)
        changed_hook(key, value ? value : "");
    return 0;
}

void vconf_stub_free(char *value)
{
    free(value);
}
