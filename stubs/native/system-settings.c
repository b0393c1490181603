/* Stand-in for the system-settings library (libcapi-system-settings): the set's settings by key number. A value set
 * is kept and read back (a key never set reads 0, false or ""); setting a value calls the key's changed callback. */
#include <stdbool.h>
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

static void changed(int key)
{
    if (callbacks[key])
        callbacks[key](key, user_data_of[key]);
}

int system_settings_set_value_int(int key, int value)
{
    if (!valid(key)) return -22;
    ints[key] = value;
    changed(key);
    return SYSTEM_SETTINGS_ERROR_NONE;
}

int system_settings_get_value_int(int key, int *value)
{
    if (!valid(key)) return -22;
    *value = ints[key];
    return SYSTEM_SETTINGS_ERROR_NONE;
}

int system_settings_set_value_bool(int key, bool value)
{
    if (!valid(key)) return -22;
    bools[key] = value;
    changed(key);
    return SYSTEM_SETTINGS_ERROR_NONE;
}

int system_settings_get_value_bool(int key, bool *value)
{
    if (!valid(key)) return -22;
    *value = bools[key];
    return SYSTEM_SETTINGS_ERROR_NONE;
}

int system_settings_set_value_string(int key, const char *value)
{
    if (!valid(key)) return -22;
    free(strings[key]);
    strings[key] = strdup(value ? value : "");
    changed(key);
    return SYSTEM_SETTINGS_ERROR_NONE;
}

int system_settings_get_value_string(int key, char **value)
{
    if (!valid(key)) return -22;
    *value = strdup(strings[key] ? strings[key] : "");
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
