/* Stand-in for the resource manager library: a set whose resources are all free. States read 0, resource lists are
 * empty, and the subscribed callbacks are kept; no conflict happens here. */
#include <stdbool.h>
#include "stub.h"

#define SUBSCRIBERS 64

typedef void (*state_change_cb)(void *state, void *user_data);
typedef void (*conflict_cb)(void *conflict, void *user_data);

static struct { int category; state_change_cb cb; void *user_data; } subscribers[SUBSCRIBERS];
static conflict_cb conflict;

int rm_conflict_get_category_id(void *rsc) { return -1; }
int rm_conflict_get_device_id(void *rsc) { return -1; }
int rm_conflict_get_consumer_id(void *rsc) { return -1; }
int rm_conflict_get_multiview_zone_id_consumer(void *rsc) { return -1; }
int rm_conflict_get_multiview_zone_id_requester(void *rsc) { return -1; }
const char *rm_conflict_get_app_id(void *rsc) { return NULL; }

int rm_get_resource_state(int rsc_id, int *state) { *state = 0; return 0; }

int rm_subscribe_resource_state_change(int category, state_change_cb cb, void *user_data)
{
    int i;
    for (i = 0; i < SUBSCRIBERS; i++) {
        if (!subscribers[i].cb) {
            subscribers[i].category = category;
            subscribers[i].cb = cb;
            subscribers[i].user_data = user_data;
            return 0;
        }
    }
    return -1;
}

int rm_unsubscribe_resource_state_change(int category, state_change_cb cb)
{
    int i;
    for (i = 0; i < SUBSCRIBERS; i++)
        if (subscribers[i].cb == cb && subscribers[i].category == category)
            subscribers[i].cb = NULL;
    return 0;
}

int rm_rsc_state_get_category(void *state) { return -1; }
int rm_rsc_state_get_device_id(void *state) { return -1; }
int rm_rsc_state_get_state(void *state) { return -1; }

int rm_get_resource_list(int category, void **list)
{
    *list = calloc(1, sizeof(int));
    return 0;
}

void rm_free_resource_list(void *list) { free(list); }
void *rm_resource_list_get_next(void *list) { return NULL; }
void *rm_resource_list_get_first(void *list) { return NULL; }
int rm_resource_get_id(void *resource) { return -1; }
int rm_resource_get_max_resolution(void *resource) { return -1; }
bool rm_resource_support_overlay(void *resource) { return false; }
int rm_resource_get_max_sampling_format(void *resource) { return -1; }
int rm_subscribe_resource_conflict_event(conflict_cb cb, void *user_data) { conflict = cb; return 0; }
int rm_unsubscribe_resource_conflict_event(conflict_cb cb) { if (conflict == cb) conflict = NULL; return 0; }
