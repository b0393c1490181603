/* Stand-in for the power device library (deviced): the set's power state, wake-up reason and ambient mode. A state
 * set is kept and read back, and tells the state-changed callback the previous and the new state; the ambient mode,
 * ambient type and wake-up reason read 0. The background-standby callback is kept. */
#include <stdbool.h>
#include "stub.h"

typedef void (*state_changed_cb)(int prev_state, int cur_state, int prev_mode, int cur_mode, void *user_data);
typedef void (*background_standby_cb)(int reason, int off_type, bool in_active_mode, void *user_data);

static int state, wakeup_reason, ambient_mode, ambient_type;
static state_changed_cb changed_cb;
static void *changed_data;
static background_standby_cb standby_cb;

int deviced_power_get_state(int *value) { *value = state; return 0; }
int deviced_power_get_wakeup_reason(int *value) { *value = wakeup_reason; return 0; }
int deviced_get_ambient_mode(int *value) { *value = ambient_mode; return 0; }
int deviced_get_ambient_type(int *value) { *value = ambient_type; return 0; }

int deviced_power_set_state(int new_state, int flag)
{
    int prev = state;
    state = new_state;
    if (changed_cb && prev != new_state)
        changed_cb(prev, new_state, ambient_mode, ambient_mode, changed_data);
    return 0;
}

int deviced_power_set_state_changed_cb(state_changed_cb cb, void *user_data)
{
    changed_cb = cb;
    changed_data = user_data;
    return 0;
}

int deviced_power_unset_state_changed_cb(state_changed_cb cb)
{
    if (changed_cb == cb)
        changed_cb = NULL;
    return 0;
}

int deviced_power_set_background_standby_cb(background_standby_cb cb, void *user_data)
{
    standby_cb = cb;
    return 0;
}

int deviced_power_unset_background_standby_cb(background_standby_cb cb)
{
    if (standby_cb == cb)
        standby_cb = NULL;
    return 0;
}
