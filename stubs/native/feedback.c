/* Stand-in for the feedback library (/usr/lib/libfeedback.so.0): sound, vibration and LED feedback. Nothing plays
 * here; a play is logged, a resource path set is kept by type and pattern and read back. */
#include <stdbool.h>
#include <stdint.h>
#include "stub.h"

#define TAG "FEEDBACK"
#define SLOTS 256

static char *paths[SLOTS];

static int slot(int type, int pattern) { return ((type & 0xf) << 4 | (pattern & 0xf)) % SLOTS; }

int feedback_initialize(void) { return 0; }
int feedback_deinitialize(void) { return 0; }
int feedback_stop(void) { return 0; }

int feedback_play(int pattern)
{
    STUB_LOG(TAG, "play pattern %d", pattern);
    return 0;
}

int feedback_play_type(int type, int pattern)
{
    STUB_LOG(TAG, "play type %d pattern %d", type, pattern);
    return 0;
}

int feedback_play_type_by_name(const char *type, const char *pattern)
{
    STUB_LOG(TAG, "play type %s pattern %s", type ? type : "", pattern ? pattern : "");
    return 0;
}

int feedback_is_supported_pattern(int type, int pattern, bool *status)
{
    if (status)
        *status = false;
    return 0;
}

int feedback_get_resource_path(int type, int pattern, char **path)
{
    const char *value = paths[slot(type, pattern)];
    *path = strdup(value ? value : "");
    return 0;
}

int feedback_set_resource_path(int type, int pattern, const char *path)
{
    int s = slot(type, pattern);
    free(paths[s]);
    paths[s] = strdup(path ? path : "");
    return 0;
}
