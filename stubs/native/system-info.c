/* Stand-in for the system-info library (libcapi-system-info): the set's feature flags and system information, and
 * its runtime information. Values come from a key=value file: SYSTEM_INFO_INI, else system-info.ini beside this
 * library. Keys by name are looked up as written; keys by number as "system_info.N" and "runtime_info.N". A key the
 * file lacks gives false, 0 or "" (a feature that is off). */
#include <stdbool.h>
#include "ini.h"

#define SYSTEM_INFO_ERROR_NONE 0

static int lookup(const char *key, char *out, size_t size)
{
    char path[4096];
    ini_path("SYSTEM_INFO_INI", "system-info.ini", (void *)lookup, path, sizeof path);
    return ini_lookup(path, key, out, size);
}

static bool to_bool(const char *value)
{
    return strcmp(value, "true") == 0 || strcmp(value, "1") == 0;
}

static int get_bool(const char *key, bool *value)
{
    char text[1024];
    *value = lookup(key, text, sizeof text) && to_bool(text);
    return SYSTEM_INFO_ERROR_NONE;
}

static int get_int(const char *key, int *value)
{
    char text[1024];
    *value = lookup(key, text, sizeof text) ? atoi(text) : 0;
    return SYSTEM_INFO_ERROR_NONE;
}

static int get_string(const char *key, char **value)
{
    char text[1024];
    *value = strdup(lookup(key, text, sizeof text) ? text : "");
    return SYSTEM_INFO_ERROR_NONE;
}

static const char *numbered(const char *prefix, int key, char *buffer, size_t size)
{
    snprintf(buffer, size, "%s.%d", prefix, key);
    return buffer;
}

int system_info_get_platform_bool(const char *key, bool *value) { return get_bool(key, value); }
int system_info_get_platform_int(const char *key, int *value) { return get_int(key, value); }
int system_info_get_platform_string(const char *key, char **value) { return get_string(key, value); }
int system_info_get_custom_bool(const char *key, bool *value) { return get_bool(key, value); }
int system_info_get_custom_int(const char *key, int *value) { return get_int(key, value); }
int system_info_get_custom_string(const char *key, char **value) { return get_string(key, value); }

int system_info_get_value_int(int key, int *value)
{
    char name[64];
    return get_int(numbered("system_info", key, name, sizeof name), value);
}

int system_info_get_value_bool(int key, bool *value)
{
    char name[64];
    return get_bool(numbered("system_info", key, name, sizeof name), value);
}

int system_info_get_value_string(int key, char **value)
{
    char name[64];
    return get_string(numbered("system_info", key, name, sizeof name), value);
}

/* The value is a comma-separated list of integers; the array stays allocated, as the caller keeps the pointer. */
typedef struct { int value_num; int *values; } system_info_value_array;

int system_info_get_value_int_array(int key, system_info_value_array *value)
{
    char name[64], text[1024], *item, *save = NULL;
    int count = 0;
    value->value_num = 0;
    value->values = calloc(256, sizeof(int));
    if (!lookup(numbered("system_info", key, name, sizeof name), text, sizeof text))
        return SYSTEM_INFO_ERROR_NONE;
    for (item = strtok_r(text, ",", &save); item && count < 256; item = strtok_r(NULL, ",", &save))
        value->values[count++] = atoi(item);
    value->value_num = count;
    return SYSTEM_INFO_ERROR_NONE;
}

/* Runtime information. */
typedef void (*runtime_info_changed_cb)(int key, void *user_data);
#define RUNTIME_KEYS 256
static runtime_info_changed_cb runtime_callbacks[RUNTIME_KEYS];
static void *runtime_user_data[RUNTIME_KEYS];

int runtime_info_get_value_int(int key, int *value)
{
    char name[64];
    return get_int(numbered("runtime_info", key, name, sizeof name), value);
}

int runtime_info_get_value_bool(int key, bool *value)
{
    char name[64];
    return get_bool(numbered("runtime_info", key, name, sizeof name), value);
}

int runtime_info_get_value_double(int key, double *value)
{
    char name[64], text[1024];
    *value = lookup(numbered("runtime_info", key, name, sizeof name), text, sizeof text) ? atof(text) : 0.0;
    return SYSTEM_INFO_ERROR_NONE;
}

int runtime_info_get_value_string(int key, char **value)
{
    char name[64];
    return get_string(numbered("runtime_info", key, name, sizeof name), value);
}

int runtime_info_set_changed_cb(int key, runtime_info_changed_cb callback, void *user_data)
{
    if (key >= 0 && key < RUNTIME_KEYS) {
        runtime_callbacks[key] = callback;
        runtime_user_data[key] = user_data;
    }
    return SYSTEM_INFO_ERROR_NONE;
}

int runtime_info_unset_changed_cb(int key)
{
    if (key >= 0 && key < RUNTIME_KEYS)
        runtime_callbacks[key] = NULL;
    return SYSTEM_INFO_ERROR_NONE;
}

/* The memory and CPU records: this machine has no such device data for the set, so they stay as given (the system
 * record) or zeroed (the per-process records). */
int runtime_info_get_system_memory_info(void *info) { return SYSTEM_INFO_ERROR_NONE; }
int runtime_info_get_cpu_usage(void *usage) { return SYSTEM_INFO_ERROR_NONE; }

int runtime_info_get_process_memory_info(int *pid, int size, void **info)
{
    *info = calloc(size > 0 ? size : 1, 64);
    return SYSTEM_INFO_ERROR_NONE;
}

int runtime_info_get_process_cpu_usage(int *pid, int size, void **usage)
{
    *usage = calloc(size > 0 ? size : 1, 64);
    return SYSTEM_INFO_ERROR_NONE;
}

int runtime_info_get_processor_count(int *num_core)
{
    return get_int("runtime_info.processor_count", num_core);
}

int runtime_info_get_processor_current_frequency(int core_idx, int *frequency)
{
    return get_int("runtime_info.processor_current_frequency", frequency);
}

int runtime_info_get_processor_max_frequency(int core_idx, int *frequency)
{
    return get_int("runtime_info.processor_max_frequency", frequency);
}
