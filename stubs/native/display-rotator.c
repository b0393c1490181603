/* Stand-in for the display rotator library (libdisplay-rotator): a set without a rotator. It reports itself not
 * supported; its status record stays stopped, and a registered callback is kept. */
#include <stdbool.h>
#include "stub.h"

typedef struct { int status; int orientation; float angle; } display_rotator_status;
typedef bool (*display_rotator_event_cb)(display_rotator_status *status, void *data);

static display_rotator_status current;
static display_rotator_event_cb callback;
static void *callback_data;

bool display_rotator_is_supported(void)
{
    return false;
}

int display_rotator_get_status(display_rotator_status *status)
{
    *status = current;
    return 0;
}

int display_rotator_set_orientation(int orientation)
{
    current.orientation = orientation;
    if (callback)
        callback(&current, callback_data);
    return 0;
}

int display_rotator_register_callback(display_rotator_event_cb cb, void *data)
{
    callback = cb;
    callback_data = data;
    return 0;
}

int display_rotator_unregister_callback(display_rotator_event_cb cb)
{
    if (callback == cb)
        callback = NULL;
    return 0;
}
