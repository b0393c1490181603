/* Stand-in for the USB device library: a set with no USB device attached. Lists are empty, the ports' enabled
 * state and upstream source are kept, and the registered callbacks are kept. */
#include <stdbool.h>
#include "stub.h"

typedef void (*usb_device_action_cb)(void *device, const char *action, void *user_data);
typedef void (*usb_ports_action_cb)(const char *action, void *user_data);
typedef void (*storage_fstype_changed_cb)(const char *dev_path, int fs_type, void *user_data);

typedef struct { int count; } usb_device_list;

static usb_device_action_cb connected_cb, registered_cb;
static usb_ports_action_cb ports_cb;
static storage_fstype_changed_cb fstype_cb;
static int ports_enabled = 1, usb_source, next_signal_id = 1;

int usb_device_init(void) { return 0; }
void usb_device_fini(void) { }
int usb_get_connected_device_number(int usb_class) { return 0; }

int usb_device_get_device_list(int usb_class, usb_device_list **list)
{
    *list = calloc(1, sizeof(usb_device_list));
    return 0;
}

int usb_device_list_get_count(usb_device_list *list) { return list ? list->count : 0; }
int usb_device_list_get_first(usb_device_list *list, void **device) { *device = NULL; return -1; }
int usb_device_list_get_next(usb_device_list *list, void **device) { *device = NULL; return -1; }
int usb_device_free_device_list(usb_device_list *list) { free(list); return 0; }
void free_usb_device_h(void *device) { }

int usb_set_connected_cb(usb_device_action_cb cb, void *user_data) { connected_cb = cb; return 0; }
int usb_unset_connected_cb(void) { connected_cb = NULL; return 0; }
int usb_register_connected_cb(usb_device_action_cb cb, void *user_data) { registered_cb = cb; return 0; }
int usb_unregister_connected_cb(usb_device_action_cb cb) { if (registered_cb == cb) registered_cb = NULL; return 0; }
int usb_ports_status_register_connected_cb(usb_ports_action_cb cb, void *user_data) { ports_cb = cb; return 0; }
int usb_ports_status_unregister_connected_cb(usb_ports_action_cb cb) { if (ports_cb == cb) ports_cb = NULL; return 0; }

int storage_subscribe_fstype_changed(storage_fstype_changed_cb cb, void *user_data, int *signal_id)
{
    fstype_cb = cb;
    *signal_id = next_signal_id++;
    return 0;
}

/* Disabling and enabling the ports tell the ports' status callback ("disable", "enable"). */
int usb_disable(void)
{
    ports_enabled = 0;
    if (ports_cb)
        ports_cb("disable", NULL);
    return 0;
}

int usb_enable(void)
{
    ports_enabled = 1;
    if (ports_cb)
        ports_cb("enable", NULL);
    return 0;
}

int usb_ports_get_status(void) { return ports_enabled; }
int usb_device_set_usb_source(int source) { usb_source = source; return 0; }

/* The getters of a device handle; no handle is ever given out here. */
int usb_device_get_class(void *device) { return 0; }
int usb_mass_storage_get_filesystem_type(void *device) { return 0; }
int usb_mass_storage_get_disk_type(void *device) { return 0; }
int usb_device_get_sub_class(void *device) { return 0; }
int usb_device_get_protocol(void *device) { return 0; }
int usb_device_get_vendor_id(void *device) { return 0; }
int usb_device_get_product_id(void *device) { return 0; }
int usb_device_get_bus(void *device) { return 0; }
int usb_device_get_address(void *device) { return 0; }
int usb_device_get_number(void *device) { return 0; }
int usb_device_get_port(void *device) { return 0; }
int usb_mass_storage_state(void *device) { return 0; }
const char *usb_device_get_ports_all(void *device) { return NULL; }
const char *usb_device_get_manufacturer(void *device) { return NULL; }
const char *usb_device_get_product(void *device) { return NULL; }
const char *usb_device_get_devname(void *device) { return NULL; }
const char *usb_device_get_devpath(void *device) { return NULL; }
const char *usb_device_get_mountpath(void *device) { return NULL; }
const char *usb_device_get_serial(void *device) { return NULL; }
const char *usb_device_get_partlabel(void *device) { return NULL; }
const char *usb_device_get_model(void *device) { return NULL; }
const char *usb_device_get_device_id(void *device) { return NULL; }
int usb_mass_storage_check_filesystem(void *device) { return 0; }
int usb_mass_storage_mount(void *device) { return 0; }
int usb_mass_storage_unmount(void *device) { return 0; }
