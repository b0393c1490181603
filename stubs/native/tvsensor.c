/* Stand-in for the TV sensor library (libcapi-tvsensor-tv): each sensor's active state is kept and read back, and
 * setting it calls the activation callbacks; the ambient settings are kept, and setting one calls the ambient info
 * callbacks. Results are 1 (true, done); an unknown sensor or callback gives 0. */
#include "stub.h"

#define SENSOR_COUNT 3 /* LightSensor, SoundSensor, CameraSensor */
#define MAX_CB 16

typedef void (*sensor_cb)(void *user_data);
typedef struct { sensor_cb fn; void *user; } entry;

static int active[SENSOR_COUNT];
static entry activation[MAX_CB], ambient[MAX_CB];
static int sensitivity, display_time, slide_time;
static char *message, *background, *widget_order;

static int add(entry *list, sensor_cb fn, void *user)
{
    int i;
    for (i = 0; i < MAX_CB; i++)
        if (!list[i].fn) {
            list[i].fn = fn;
            list[i].user = user;
            return 1;
        }
    return 0;
}

static int drop(entry *list, sensor_cb fn)
{
    int i;
    for (i = 0; i < MAX_CB; i++)
        if (fn && list[i].fn == fn) {
            list[i].fn = NULL;
            return 1;
        }
    return 0;
}

static int raise_all(entry *list)
{
    int i;
    for (i = 0; i < MAX_CB; i++)
        if (list[i].fn)
            list[i].fn(list[i].user);
    return 1;
}

int tv_sensor_get_active_value(int type) { return type >= 0 && type < SENSOR_COUNT ? active[type] : 0; }

int tv_sensor_set_active_value(int type, int on)
{
    if (type < 0 || type >= SENSOR_COUNT)
        return 0;
    active[type] = on != 0;
    return raise_all(activation);
}

int tv_sensor_register_activation_callback(sensor_cb fn, void *user) { return fn ? add(activation, fn, user) : 0; }
int tv_sensor_unregister_activation_callback(sensor_cb fn) { return drop(activation, fn); }
int tv_ambient_info_register_callback(sensor_cb fn, void *user) { return fn ? add(ambient, fn, user) : 0; }
int tv_ambient_info_unregister_callback(sensor_cb fn) { return drop(ambient, fn); }

static void keep(char **slot, const char *value)
{
    free(*slot);
    *slot = value ? strdup(value) : NULL;
}

int tv_ambient_info_set_setting(const char *type, int on) { return raise_all(ambient); }
int tv_ambient_info_set_sensitivity_level(int level) { sensitivity = level; return raise_all(ambient); }
int tv_ambient_info_set_display_time(int sec) { display_time = sec; return raise_all(ambient); }
int tv_ambient_info_set_message(const char *msg) { keep(&message, msg); return raise_all(ambient); }
int tv_ambient_info_set_background_content(const char *name) { keep(&background, name); return raise_all(ambient); }
int tv_ambient_info_set_slide_time(int sec) { slide_time = sec; return raise_all(ambient); }
int tv_ambient_info_set_widget_order(const char *order) { keep(&widget_order, order); return raise_all(ambient); }
