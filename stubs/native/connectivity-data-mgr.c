/* Stand-in for the connectivity data manager (libcapi-vd-connectivity-data-mgr-tv): typed keys kept in memory. */
/* A set stores the value and calls the callbacks registered for that key with the changed node; a get answers what
 * was stored, and fails for a key never set or set with another type. The library's own keys (".../vd-connectivity-
 * data-mgr/...") are there from the start: never set, they read 0 (false) or "". */
#include <pthread.h>
#include "stub.h"

/* The node types as the callers number them. */
#define TYPE_STRING 40
#define TYPE_INT 41
#define TYPE_BOOL 43

typedef struct {
    const char *keyname;
    int type;
    union {
        int i;
        int b;
        double d;
        char *s;
    } value;
} keynode_t;

typedef void (*key_cb)(keynode_t *node, void *user_data);

typedef struct entry {
    char *key;
    int type;
    int number;
    char *text;
    struct entry *next;
} entry;

typedef struct watch {
    char *key;
    key_cb cb;
    void *user_data;
    struct watch *next;
} watch;

static entry *entries;
static watch *watches;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static entry *find(const char *key)
{
    entry *e;
    for (e = entries; e; e = e->next)
        if (strcmp(e->key, key) == 0)
            return e;
    return NULL;
}

static int own_key(const char *key)
{
    return strstr(key, "/vd-connectivity-data-mgr/") != NULL;
}

static void store(const char *key, int type, int number, const char *text)
{
    keynode_t node;
    watch *w;
    key_cb cbs[64];
    void *data[64];
    int n = 0, i;
    entry *e;

    pthread_mutex_lock(&lock);
    e = find(key);
    if (!e) {
        e = calloc(1, sizeof *e);
        e->key = strdup(key);
        e->next = entries;
        entries = e;
    }
    free(e->text);
    e->type = type;
    e->number = number;
    e->text = text ? strdup(text) : NULL;
    for (w = watches; w && n < 64; w = w->next)
        if (strcmp(w->key, key) == 0) {
            cbs[n] = w->cb;
            data[n++] = w->user_data;
        }
    pthread_mutex_unlock(&lock);

    STUB_LOG("conn-data-mgr", "set %s", key);
    for (i = 0; i < n; i++) {
        char *copy = text ? strdup(text) : NULL;
        memset(&node, 0, sizeof node);
        node.keyname = key;
        node.type = type;
        if (type == TYPE_STRING)
            node.value.s = copy;
        else
            node.value.i = number;
        cbs[i](&node, data[i]);
        free(copy);
    }
}

int conn_data_mgr_set_bool(const char *key, int value)
{
    if (!key)
        return -1;
    store(key, TYPE_BOOL, value, NULL);
    return 0;
}

int conn_data_mgr_set_int(const char *key, int value)
{
    if (!key)
        return -1;
    store(key, TYPE_INT, value, NULL);
    return 0;
}

int conn_data_mgr_set_str(const char *key, const char *value, int len)
{
    if (!key || !value)
        return -1;
    store(key, TYPE_STRING, 0, value);
    return 0;
}

static int get_number(const char *key, int type, int *out)
{
    entry *e;
    int ret = -1;
    if (!key || !out)
        return -1;
    pthread_mutex_lock(&lock);
    e = find(key);
    if (e && e->type == type) {
        *out = e->number;
        ret = 0;
    } else if (!e && own_key(key)) {
        *out = 0;
        ret = 0;
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

int conn_data_mgr_get_bool(const char *key, int *value)
{
    return get_number(key, TYPE_BOOL, value);
}

int conn_data_mgr_get_int(const char *key, int *value)
{
    return get_number(key, TYPE_INT, value);
}

/* The caller frees the returned copy. */
char *conn_data_mgr_get_str(const char *key)
{
    entry *e;
    char *ret = NULL;
    if (!key)
        return NULL;
    pthread_mutex_lock(&lock);
    e = find(key);
    if (e && e->type == TYPE_STRING)
        ret = strdup(e->text);
    else if (!e && own_key(key))
        ret = strdup("");
    pthread_mutex_unlock(&lock);
    return ret;
}

void conn_data_mgr_notify_key_changed(const char *key, key_cb cb, void *user_data)
{
    watch *w;
    if (!key || !cb)
        return;
    w = calloc(1, sizeof *w);
    w->key = strdup(key);
    w->cb = cb;
    w->user_data = user_data;
    pthread_mutex_lock(&lock);
    w->next = watches;
    watches = w;
    pthread_mutex_unlock(&lock);
}

void conn_data_mgr_ignore_key_changed(const char *key, key_cb cb)
{
    watch **p;
    if (!key)
        return;
    pthread_mutex_lock(&lock);
    for (p = &watches; *p;) {
        if (strcmp((*p)->key, key) == 0 && (*p)->cb == cb) {
            watch *gone = *p;
            *p = gone->next;
            free(gone->key);
            free(gone);
        } else {
            p = &(*p)->next;
        }
    }
    pthread_mutex_unlock(&lock);
}
