/* Stand-in for the settings-menu service client (libsettings-api): menu items, their values, the items apps disable.
 * The menu's items come from the menu file: the file that SETTINGS_MENU names, else settings-menu.conf beside this
 * library, lines "<menu id>.parent=<menu id>" and "<menu id>.visible=0|1" (visible by default). An item's data list
 * is its sub-items in file order; its path is the items from the top down to it, each "<menu id>:<depth>;".
 * A value set is kept and read back. An item is enabled while no app disables it. A subscriber of blocked-menu
 * changes is called when one of its items turns disabled (status 0) or enabled again (status 1), with
 * {"menuIDList":"[id,id]"}. Lists go out ';'-terminated. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <pthread.h>
#include "stub.h"

/* Ids longer than the stand-in keeps are cut short on purpose. */
#pragma GCC diagnostic ignored "-Wformat-truncation"

#define TAG "settings-api"
#define MAX_ITEMS 256
#define MAX_SUBS 32
#define ID_LEN 128
#define VALUE_LEN 256
#define LIST_LEN 512 /* the callers' StringBuilder capacity */

typedef void (*blocked_cb)(int status, const char *menu_id_list);
typedef void (*async_cb)(int result, const char *menu_id);

static pthread_mutex_t lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;

static struct { char id[ID_LEN]; char value[VALUE_LEN]; } values[MAX_ITEMS];
static int value_count;

static struct { char id[ID_LEN]; char app[ID_LEN]; } disabled[MAX_ITEMS];
static int disabled_count;

static struct { blocked_cb cb; char ids[MAX_ITEMS][ID_LEN]; int count; } subs[MAX_SUBS];
static int sub_count;

/* The menu file, read at each lookup. */
static struct { char id[ID_LEN]; char parent[ID_LEN]; int visible; } menu[MAX_ITEMS];
static int menu_count;

static void menu_path(char *path, size_t size)
{
    const char *env = getenv("SETTINGS_MENU");
    Dl_info info;
    if (env && *env) {
        snprintf(path, size, "%s", env);
    } else if (dladdr((void *)menu_path, &info) && info.dli_fname) {
        char lib[4096];
        snprintf(lib, sizeof lib, "%s", info.dli_fname);
        snprintf(path, size, "%s/settings-menu.conf", dirname(lib));
    } else {
        snprintf(path, size, "settings-menu.conf");
    }
}

static int menu_find(const char *id)
{
    int i;
    for (i = 0; i < menu_count; i++)
        if (strcmp(menu[i].id, id) == 0)
            return i;
    return -1;
}

static void menu_load(void)
{
    char path[4096], line[512];
    FILE *file;
    menu_count = 0;
    menu_path(path, sizeof path);
    file = fopen(path, "r");
    if (!file)
        return;
    while (fgets(line, sizeof line, file)) {
        char *eq, *dot;
        int i;
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '#' || !(eq = strchr(line, '=')))
            continue;
        *eq = 0;
        if (!(dot = strrchr(line, '.')))
            continue;
        *dot = 0;
        if ((i = menu_find(line)) < 0) {
            if (menu_count == MAX_ITEMS)
                continue;
            i = menu_count++;
            snprintf(menu[i].id, ID_LEN, "%s", line);
            menu[i].parent[0] = 0;
            menu[i].visible = 1;
        }
        if (strcmp(dot + 1, "parent") == 0)
            snprintf(menu[i].parent, ID_LEN, "%s", eq + 1);
        else if (strcmp(dot + 1, "visible") == 0)
            menu[i].visible = atoi(eq + 1) != 0;
    }
    fclose(file);
}

static const char *parent_of(const char *id)
{
    int i = menu_find(id);
    return i >= 0 && menu[i].parent[0] ? menu[i].parent : NULL;
}

static int visible_of(const char *id)
{
    int i = menu_find(id);
    return i < 0 || menu[i].visible;
}

static int is_disabled(const char *id)
{
    int i;
    for (i = 0; i < disabled_count; i++)
        if (strcmp(disabled[i].id, id) == 0)
            return 1;
    return 0;
}

static void append(char *out, const char *text)
{
    size_t used = strlen(out);
    if (used + strlen(text) < LIST_LEN)
        strcat(out, text);
}

/* Calls each subscriber whose items include some of ids[0..count) with those of its items. */
static void notify(char ids[][ID_LEN], int count, int status)
{
    int s, i, j;
    for (s = 0; s < sub_count; s++) {
        char json[LIST_LEN] = "{\"menuIDList\":\"[";
        int found = 0;
        for (i = 0; i < count; i++)
            for (j = 0; j < subs[s].count; j++)
                if (strcmp(ids[i], subs[s].ids[j]) == 0) {
                    if (found++)
                        append(json, ",");
                    append(json, ids[i]);
                    break;
                }
        if (!found)
            continue;
        append(json, "]\"}");
        STUB_LOG(TAG, "blocked menu %s: %s", status ? "enabled" : "disabled", json);
        subs[s].cb(status, json);
    }
}

static int disable(const char *id, const char *app)
{
    int i, was = is_disabled(id);
    for (i = 0; i < disabled_count; i++)
        if (strcmp(disabled[i].id, id) == 0 && strcmp(disabled[i].app, app ? app : "") == 0)
            return 0;
    if (disabled_count == MAX_ITEMS)
        return 0;
    snprintf(disabled[disabled_count].id, ID_LEN, "%s", id);
    snprintf(disabled[disabled_count].app, ID_LEN, "%s", app ? app : "");
    disabled_count++;
    return !was;
}

/* Drops the pairs that match id (any id when NULL) and app; fills changed with the ids now enabled. */
static int enable(const char *id, const char *app, char changed[][ID_LEN])
{
    int i = 0, count = 0;
    while (i < disabled_count) {
        if ((!id || strcmp(disabled[i].id, id) == 0) && strcmp(disabled[i].app, app ? app : "") == 0) {
            char gone[ID_LEN];
            snprintf(gone, ID_LEN, "%s", disabled[i].id);
            disabled[i] = disabled[--disabled_count];
            if (!is_disabled(gone))
                snprintf(changed[count++], ID_LEN, "%s", gone);
        } else {
            i++;
        }
    }
    return count;
}

int CSharpSubscribeBlockedMenuListCallback(const char **menu_ids, int size, blocked_cb cb, void *data)
{
    int i;
    pthread_mutex_lock(&lock);
    if (sub_count < MAX_SUBS) {
        subs[sub_count].cb = cb;
        subs[sub_count].count = 0;
        for (i = 0; i < size && i < MAX_ITEMS; i++)
            snprintf(subs[sub_count].ids[subs[sub_count].count++], ID_LEN, "%s", menu_ids[i]);
        sub_count++;
    }
    pthread_mutex_unlock(&lock);
    return 0;
}

int CSharpUnsubscribeBlockedMenuListCallback(blocked_cb cb)
{
    int i = 0;
    pthread_mutex_lock(&lock);
    while (i < sub_count) {
        if (subs[i].cb == cb)
            subs[i] = subs[--sub_count];
        else
            i++;
    }
    pthread_mutex_unlock(&lock);
    return 0;
}

void CSharpDisableItem(const char *id, const char *app)
{
    char changed[1][ID_LEN];
    pthread_mutex_lock(&lock);
    if (disable(id, app)) {
        snprintf(changed[0], ID_LEN, "%s", id);
        notify(changed, 1, 0);
    }
    pthread_mutex_unlock(&lock);
}

void CSharpEnableItem(const char *id, const char *app)
{
    char changed[MAX_ITEMS][ID_LEN];
    pthread_mutex_lock(&lock);
    notify(changed, enable(id, app, changed), 1);
    pthread_mutex_unlock(&lock);
}

void CSharpDisableItemsByList(const char **ids, int length, const char *app)
{
    char changed[MAX_ITEMS][ID_LEN];
    int i, count = 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < length; i++)
        if (disable(ids[i], app) && count < MAX_ITEMS)
            snprintf(changed[count++], ID_LEN, "%s", ids[i]);
    notify(changed, count, 0);
    pthread_mutex_unlock(&lock);
}

void CSharpRemoveDisabledItemsByAppname(const char *app)
{
    char changed[MAX_ITEMS][ID_LEN];
    pthread_mutex_lock(&lock);
    notify(changed, enable(NULL, app, changed), 1);
    pthread_mutex_unlock(&lock);
}

void CSharpGetDisabledItemsList(char *out)
{
    int i, j;
    pthread_mutex_lock(&lock);
    out[0] = 0;
    for (i = 0; i < disabled_count; i++) {
        for (j = 0; j < i; j++)
            if (strcmp(disabled[j].id, disabled[i].id) == 0)
                break;
        if (j < i)
            continue;
        append(out, disabled[i].id);
        append(out, ";");
    }
    pthread_mutex_unlock(&lock);
}

int CSharpIsItemEnabled(const char *id)
{
    int enabled;
    pthread_mutex_lock(&lock);
    enabled = !is_disabled(id);
    pthread_mutex_unlock(&lock);
    return enabled;
}

int CSharpGetItemEnable(const char *id, int *enable_out)
{
    *enable_out = CSharpIsItemEnabled(id);
    return 1;
}

static int path_enable(const char *id)
{
    int enabled = 1, depth = 0;
    pthread_mutex_lock(&lock);
    menu_load();
    for (; id && depth < MAX_ITEMS; id = parent_of(id), depth++)
        enabled = enabled && !is_disabled(id);
    pthread_mutex_unlock(&lock);
    return enabled;
}

static int path_visible(const char *id)
{
    int visible = 1, depth = 0;
    pthread_mutex_lock(&lock);
    menu_load();
    for (; id && depth < MAX_ITEMS; id = parent_of(id), depth++)
        visible = visible && visible_of(id);
    pthread_mutex_unlock(&lock);
    return visible;
}

int CSharpGetItemPathEnable(const char *id, int *enable_out)
{
    *enable_out = path_enable(id);
    return 1;
}

int CSharpGetItemVisible(const char *id, int *visible_out)
{
    pthread_mutex_lock(&lock);
    menu_load();
    *visible_out = visible_of(id);
    pthread_mutex_unlock(&lock);
    return 1;
}

int CSharpGetItemPathVisible(const char *id, int *visible_out)
{
    *visible_out = path_visible(id);
    return 1;
}

int CSharpGetItemVisibleAsync(const char *id, async_cb cb, void *data)
{
    int visible;
    CSharpGetItemVisible(id, &visible);
    cb(visible, id);
    return 1;
}

int CSharpGetItemPathEnableAsync(const char *id, async_cb cb, void *data)
{
    cb(path_enable(id), id);
    return 1;
}

int CSharpFlagServiceReady(void)
{
    return 1;
}

int CSharpGetItemDataList(const char *id, char *out)
{
    int i;
    pthread_mutex_lock(&lock);
    menu_load();
    out[0] = 0;
    for (i = 0; i < menu_count; i++)
        if (strcmp(menu[i].parent, id) == 0) {
            append(out, menu[i].id);
            append(out, ";");
        }
    pthread_mutex_unlock(&lock);
    return 1;
}

/* A value of an item's data list is one of its sub-items. */
static int in_data_list(const char *id, const char *value)
{
    const char *parent;
    menu_load();
    parent = parent_of(value);
    return parent && strcmp(parent, id) == 0;
}

int CSharpGetItemDataListEnable(const char *id, const char *value, int *enable_out)
{
    int found;
    pthread_mutex_lock(&lock);
    found = in_data_list(id, value);
    *enable_out = found && !is_disabled(value);
    pthread_mutex_unlock(&lock);
    return found;
}

int CSharpGetItemDataListVisible(const char *id, const char *value, int *visible_out)
{
    int found;
    pthread_mutex_lock(&lock);
    found = in_data_list(id, value);
    *visible_out = found && visible_of(value);
    pthread_mutex_unlock(&lock);
    return found;
}

int CSharpSetItemValue(const char *id, const char *value)
{
    int i;
    pthread_mutex_lock(&lock);
    for (i = 0; i < value_count; i++)
        if (strcmp(values[i].id, id) == 0)
            break;
    if (i == MAX_ITEMS) {
        pthread_mutex_unlock(&lock);
        return 0;
    }
    if (i == value_count)
        snprintf(values[value_count++].id, ID_LEN, "%s", id);
    snprintf(values[i].value, VALUE_LEN, "%s", value ? value : "");
    pthread_mutex_unlock(&lock);
    return 1;
}

/* The strings go to the caller, which frees them; the stand-in has no display names, so a value names itself. */
int CSharpGetItemValue(const char *id, char **value_name, char **value)
{
    int i;
    pthread_mutex_lock(&lock);
    *value_name = *value = NULL;
    for (i = 0; i < value_count; i++)
        if (strcmp(values[i].id, id) == 0) {
            *value_name = strdup(values[i].value);
            *value = strdup(values[i].value);
            break;
        }
    pthread_mutex_unlock(&lock);
    return *value != NULL;
}

int CSharpGetItemPath(const char *id, char *out)
{
    const char *chain[MAX_ITEMS];
    int count = 0, i;
    char piece[ID_LEN + 16];
    pthread_mutex_lock(&lock);
    menu_load();
    out[0] = 0;
    for (; id && count < MAX_ITEMS; id = parent_of(id))
        chain[count++] = id;
    for (i = count - 1; i >= 0; i--) {
        snprintf(piece, sizeof piece, "%s:%d;", chain[i], count - i);
        append(out, piece);
    }
    pthread_mutex_unlock(&lock);
    return 1;
}

int CSharpGetFirstVisibleSubItemByParentId(const char *id, char *out)
{
    int i;
    pthread_mutex_lock(&lock);
    menu_load();
    out[0] = 0;
    for (i = 0; i < menu_count; i++)
        if (strcmp(menu[i].parent, id) == 0 && menu[i].visible) {
            snprintf(out, LIST_LEN, "%s", menu[i].id);
            break;
        }
    pthread_mutex_unlock(&lock);
    return out[0] != 0;
}
