/* Stand-in for the TV's webappservice module (libwebappservice.so): the downloadable apps' database, installer and
 * launcher. The installed apps are read from the file that WAS_APPS_FILE names, else downloadable-apps.tsv beside
 * this library; installs, uninstalls, launches, ratings and locks change the copy kept here. A request is carried
 * out at once and reported through the caller's callback; registered change callbacks are called when that changes.
 * A request an app applies to is refused with ErrAppIsNotInstalled (132) when the app is not installed. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include "stub.h"

/* AppManager.CallBackEventType gives these; no file gives the rest, which follow on from 502 as the part's
 * Interop.CallBackType declares them. */
enum {
    EV_INSTALL_START = 100, EV_INSTALL_SUCCESS = 110,
    EV_UNINSTALL_START = 120, EV_UNINSTALL_SUCCESS = 122, EV_UNINSTALL_FAILED = 123,
    EV_DOWNLOAD_CANCELED_FAILED = 131,
    EV_MULTI_UNINSTALL_START = 140, EV_MULTI_UNINSTALL_COMPLETE = 143, EV_CANCEL_MULTI_UNINSTALL_COMPLETE = 144,
    EV_RESET_START = 500, EV_RESET_END = 502,
    EV_LAUNCH_START, EV_LAUNCHED, EV_SHOWED, EV_LAUNCH_FAILED, EV_RESUME, EV_RESUME_FAILED, EV_TERMINATE,
    EV_TERMINATE_FAILED, EV_APP_SYNC_COMPLETED, EV_APP_SYNC_FAILED, EV_APP_SYNC_INSTALL_COMPLETED,
    EV_APP_SYNC_UNINSTALL_COMPLETED, EV_APP_AUTO_UPDATE_COMPLETE,
};

#define ERR_NONE 0
#define ERR_INPUT_PARAMETER 15
#define ERR_APP_IS_NOT_INSTALLED 132
#define LAUNCH_ERR_OTHERS 404
#define APP_STATUS_INSTALLED 0
#define APP_STATUS_NOT_INSTALLED 1
#define INSTALL_STATUS_OTHERS 1
#define STATUS_COMPLETE 2
#define MAX_APPS 128
#define MAX_CBS 32

typedef void (*notify_cb)(const char *app_id, int type, int progress, int result, void *user_data);
typedef void (*list_cb)(void *user_data, int result, void *apps, unsigned count);
typedef void (*id_notify_cb)(const char *store_id, int status, const char *etag, void *user_data);
typedef void (*reset_cb)(int type, int progress, void *user_data);
typedef void (*install_status_cb)(const char *store_id, int status, void *user_data);
typedef void (*remove_data_cb)(const char *store_id, int result, void *user_data);
typedef void (*status_changed_cb)(int status, void *user_data);
typedef void (*appid_changed_cb)(const char *app_id, void *user_data);

typedef struct { const char *id; int type; } was_app_id_s;
typedef struct { long long app_size, data_size, cache_size; } was_app_package_size_info_s;
typedef struct { const char *text[20]; } was_debug_info_s;
typedef struct { int app_featured, is_premium_game, app_type; } was_app_filter_s;

/* The part's Interop.AppInfoData, field for field. */
typedef struct {
    const char *store_id;
    const char *app_id;
    const char *title;
    const char *version;
    int is_locked;
    const char *installed_path;
    const char *icon_path;
    const char *apps_panel_icon_path;
    const char *install_date;
    const char *package_name;
    const char *widget_category;
    const char *runtitle;
    const char *type;
    const char *icon_color_pick;
    const char *title_font_color_pick;
    const char *firstscreen_icon_path;
    int gamepad;
    const char *firstscreen_icon_dir;
    int size;
    int use_count;
    int app_index;
    int featured;
    int app_type;
    int install_state;
    int is_hidden;
    int is_support_voice;
    int is_support_gesture;
    int is_network;
    int is_removable;
    int is_display;
    int is_multi_screen;
    int rating;
    int is_premium_game;
    int is_need_login;
    int is_need_update;
    int installed_source_type;
    int is_updated;
    int is_ticker;
    int is_multi_screen2;
    int is_multi_tasking;
    int is_usb_app;
    int is_age_auth;
    int age_limit;
    int is_need_uninstall;
    int ambient_screen_support;
    int is_icon_multilang_support;
    const char *ambient_icon_path;
    int launch_type;
    int hbbtv;
    const char *native_id;
    int waiting_screen_type;
    const char *launch_user_data;
    int is_transparent_support;
    int is_partial_overlay_support;
    int is_websdi_support;
    int is_disk_cache;
    int is_force_launch_support;
    const char *content_id;
} AppInfoData;

/* The part's Interop.AppSyncListData, field for field. */
typedef struct {
    const char *store_id;
    int state;
    const char *title, *app_icon, *app_panel_icon, *first_screen_icon, *version, *update_date;
    int size, featured;
    const char *icon_color_pick, *font_color_pick;
    int is_display;
    const char *first_screen_icon_dir;
    int is_hidden_install;
} AppSyncListData;

typedef struct {
    int installed, running, rating, locked, skip_popup, last_used;
    char *store_id, *app_id, *title, *version, *run_title, *package_name;
} app_t;

static app_t apps[MAX_APPS];
static int app_count, loaded, use_clock, sync_status, auto_update_status;
static char *current_app, *installed_app_id;
static struct { void *cb; void *user_data; char *id; } monitors[MAX_CBS], changed[4][MAX_CBS];
static struct { list_cb list; notify_cb result; void *user_data; } auto_update[MAX_CBS];
enum { CH_FACTORY_RESET, CH_APPSYNC_START, CH_SMARTHUB_RESET, CH_INSTALLED_APPID };

static void data_path(char *path, size_t size)
{
    const char *env = getenv("WAS_APPS_FILE");
    Dl_info info;
    if (env && *env) {
        snprintf(path, size, "%s", env);
    } else if (dladdr((void *)data_path, &info) && info.dli_fname) {
        char lib[4096];
        snprintf(lib, sizeof lib, "%s", info.dli_fname);
        snprintf(path, size, "%s/downloadable-apps.tsv", dirname(lib));
    } else {
        snprintf(path, size, "downloadable-apps.tsv");
    }
}

static char *field(char **line)
{
    char *start = *line, *tab;
    if (!start)
        return strdup("");
    tab = strchr(start, '\t');
    if (tab) {
        *tab = 0;
        *line = tab + 1;
    } else {
        start[strcspn(start, "\r\n")] = 0;
        *line = NULL;
    }
    return strdup(start);
}

static app_t *add_app(const char *store_id)
{
    app_t *app;
    if (app_count >= MAX_APPS)
        return NULL;
    app = &apps[app_count++];
    memset(app, 0, sizeof *app);
    app->store_id = strdup(store_id);
    app->app_id = strdup(store_id);
    app->title = strdup(store_id);
    app->version = strdup("");
    app->run_title = strdup("");
    app->package_name = strdup("");
    return app;
}

static void load(void)
{
    char path[4096], line[4096];
    FILE *file;
    if (loaded)
        return;
    loaded = 1;
    data_path(path, sizeof path);
    file = fopen(path, "r");
    if (!file)
        return;
    while (fgets(line, sizeof line, file) && app_count < MAX_APPS) {
        char *rest = line;
        app_t *app;
        if (line[0] == '#' || line[0] == '\n')
            continue;
        app = &apps[app_count++];
        memset(app, 0, sizeof *app);
        app->store_id = field(&rest);
        app->app_id = field(&rest);
        app->title = field(&rest);
        app->version = field(&rest);
        app->run_title = field(&rest);
        app->package_name = field(&rest);
        app->installed = 1;
    }
    fclose(file);
}

/* An app by store id or app id, installed or not. */
static app_t *find(const char *id)
{
    int i;
    load();
    for (i = 0; id && i < app_count; i++)
        if (strcmp(apps[i].store_id, id) == 0 || strcmp(apps[i].app_id, id) == 0)
            return &apps[i];
    return NULL;
}

static app_t *find_installed(const char *id)
{
    app_t *app = find(id);
    return app && app->installed ? app : NULL;
}

static app_t *find_run_title(const char *run_title)
{
    int i;
    load();
    for (i = 0; run_title && i < app_count; i++)
        if (apps[i].installed && strcmp(apps[i].run_title, run_title) == 0)
            return &apps[i];
    return NULL;
}

static char *copy(const char *text)
{
    return strdup(text ? text : "");
}

static void set_text(char **slot, const char *text)
{
    free(*slot);
    *slot = text ? strdup(text) : NULL;
}

static int keep(void *list, int size, void *cb, void *user_data, const char *id)
{
    struct { void *cb; void *user_data; char *id; } *slots = list;
    int i;
    for (i = 0; i < size; i++) {
        if (!slots[i].cb) {
            slots[i].cb = cb;
            slots[i].user_data = user_data;
            slots[i].id = id ? strdup(id) : NULL;
            return 0;
        }
    }
    return ERR_INPUT_PARAMETER;
}

/* Tells the caller and everyone monitoring the app. */
static void report(const char *id, int type, int progress, int result, notify_cb cb, void *user_data)
{
    int i;
    if (cb)
        cb(id, type, progress, result, user_data);
    for (i = 0; i < MAX_CBS; i++)
        if (monitors[i].cb && monitors[i].id && id && strcmp(monitors[i].id, id) == 0)
            ((notify_cb)monitors[i].cb)(id, type, progress, result, monitors[i].user_data);
}

static int install(const char *id, notify_cb cb, void *user_data)
{
    app_t *app;
    int i;
    if (!id || !*id)
        return ERR_INPUT_PARAMETER;
    app = find(id);
    if (!app && !(app = add_app(id)))
        return ERR_INPUT_PARAMETER;
    report(app->store_id, EV_INSTALL_START, 0, ERR_NONE, cb, user_data);
    app->installed = 1;
    set_text(&installed_app_id, app->app_id);
    report(app->store_id, EV_INSTALL_SUCCESS, 100, ERR_NONE, cb, user_data);
    for (i = 0; i < MAX_CBS; i++)
        if (changed[CH_INSTALLED_APPID][i].cb)
            ((appid_changed_cb)changed[CH_INSTALLED_APPID][i].cb)(app->app_id, changed[CH_INSTALLED_APPID][i].user_data);
    return ERR_NONE;
}

static void uninstall(const char *id, notify_cb cb, void *user_data)
{
    app_t *app = find_installed(id);
    if (!app) {
        report(id, EV_UNINSTALL_FAILED, 0, ERR_APP_IS_NOT_INSTALLED, cb, user_data);
        return;
    }
    report(app->store_id, EV_UNINSTALL_START, 0, ERR_NONE, cb, user_data);
    app->installed = 0;
    app->running = 0;
    if (current_app && strcmp(current_app, app->store_id) == 0)
        set_text(&current_app, NULL);
    report(app->store_id, EV_UNINSTALL_SUCCESS, 100, ERR_NONE, cb, user_data);
}

static void fill_info(AppInfoData *data, const app_t *app, int dup)
{
    const char *empty = "";
    const char *text[] = { app->store_id, app->app_id, app->title, app->version, app->run_title, app->package_name };
    memset(data, 0, sizeof *data);
#define TEXT(f, v) data->f = dup ? copy(v) : (v)
    TEXT(store_id, text[0]);
    TEXT(app_id, text[1]);
    TEXT(title, text[2]);
    TEXT(version, text[3]);
    TEXT(installed_path, empty);
    TEXT(icon_path, empty);
    TEXT(apps_panel_icon_path, empty);
    TEXT(install_date, empty);
    TEXT(package_name, text[5]);
    TEXT(widget_category, empty);
    TEXT(runtitle, text[4]);
    TEXT(type, empty);
    TEXT(icon_color_pick, empty);
    TEXT(title_font_color_pick, empty);
    TEXT(firstscreen_icon_path, empty);
    TEXT(firstscreen_icon_dir, empty);
    TEXT(ambient_icon_path, empty);
    TEXT(native_id, empty);
    TEXT(launch_user_data, empty);
    TEXT(content_id, empty);
#undef TEXT
    data->app_index = (int)(app - apps);
    data->is_locked = app->locked;
    data->rating = app->rating;
    data->use_count = app->last_used ? 1 : 0;
}

/* The installed apps as one array of AppInfoData, most recently used first when recent is set. */
static int app_list(int limit, int recent, void **list, int *count)
{
    AppInfoData *out;
    int i, j, n = 0;
    load();
    out = calloc(app_count ? app_count : 1, sizeof *out);
    if (!out)
        return ERR_INPUT_PARAMETER;
    for (i = 0; i < app_count; i++) {
        if (!apps[i].installed || (recent && !apps[i].last_used))
            continue;
        for (j = n; recent && j > 0 && apps[out[j - 1].app_index].last_used < apps[i].last_used; j--)
            out[j] = out[j - 1];
        fill_info(&out[j], &apps[i], 0);
        n++;
    }
    if (limit >= 0 && n > limit)
        n = limit;
    *list = out;
    *count = n;
    return ERR_NONE;
}

/* ---- WASManagerAPI ---- */

int WASAppSync_0(list_cb list, notify_cb result, void *user_data)
{
    AppSyncListData *out;
    int i, n = 0;
    load();
    out = calloc(app_count ? app_count : 1, sizeof *out);
    for (i = 0; out && i < app_count; i++) {
        if (!apps[i].installed)
            continue;
        out[n].store_id = apps[i].store_id;
        out[n].title = apps[i].title;
        out[n].version = apps[i].version;
        out[n].is_display = 1;
        n++;
    }
    sync_status = STATUS_COMPLETE;
    if (list)
        list(user_data, ERR_NONE, out, n);
    free(out);
    if (result)
        result("", EV_APP_SYNC_COMPLETED, 100, ERR_NONE, user_data);
    return ERR_NONE;
}

int WASInstallWebApp_0(was_app_id_s app, const char *pkg_path, const char *install_path, notify_cb cb, void *user_data)
{
    return install(app.id, cb, user_data);
}

int WASUpdateWebApp_0(was_app_id_s app, notify_cb cb, void *user_data)
{
    if (!find_installed(app.id))
        return ERR_APP_IS_NOT_INSTALLED;
    return install(app.id, cb, user_data);
}

int WASInstallApp_0(void *request, notify_cb cb, void *user_data)
{
    return install((const char *)request, cb, user_data);
}

int WASCancelInstallWebApp_0(was_app_id_s app, notify_cb cb, void *user_data)
{
    /* Installs finish at once here, so there is never a download to cancel. */
    report(app.id, EV_DOWNLOAD_CANCELED_FAILED, 0, ERR_NONE, cb, user_data);
    return ERR_NONE;
}

int WASUninstallWebApp_0(was_app_id_s app, notify_cb cb, void *user_data)
{
    uninstall(app.id, cb, user_data);
    return ERR_NONE;
}

int WASForceUninstallWebApp_0(was_app_id_s app, notify_cb cb, void *user_data)
{
    uninstall(app.id, cb, user_data);
    return ERR_NONE;
}

int WASUninstallApp_0(void *request, notify_cb cb, void *user_data)
{
    uninstall((const char *)request, cb, user_data);
    return ERR_NONE;
}

int WASMultiUninstallWebApp_0(const char **ids, int count, notify_cb cb, void *user_data)
{
    int i;
    report("", EV_MULTI_UNINSTALL_START, 0, ERR_NONE, cb, user_data);
    for (i = 0; ids && i < count; i++)
        uninstall(ids[i], cb, user_data);
    report("", EV_MULTI_UNINSTALL_COMPLETE, 100, ERR_NONE, cb, user_data);
    return ERR_NONE;
}

int WASCancelMultiUninstallWebApp_0(notify_cb cb, void *user_data)
{
    report("", EV_CANCEL_MULTI_UNINSTALL_COMPLETE, 0, ERR_NONE, cb, user_data);
    return ERR_NONE;
}

int WASMonitorWebAppInstallStatus_0(was_app_id_s app, notify_cb cb, void *user_data)
{
    return keep(monitors, MAX_CBS, (void *)cb, user_data, app.id);
}

int WASUnmonitorWebAppInstallStatus_0(was_app_id_s app)
{
    int i;
    for (i = 0; i < MAX_CBS; i++) {
        if (monitors[i].cb && monitors[i].id && app.id && strcmp(monitors[i].id, app.id) == 0) {
            free(monitors[i].id);
            monitors[i].id = NULL;
            monitors[i].cb = NULL;
        }
    }
    return ERR_NONE;
}

int WASGetInstallingApps_0(void **list, int *count)
{
    *list = NULL;
    *count = 0;
    return ERR_NONE;
}

int WASGetDeviceNeedMemoryForOperation_0(int type, void **list, int *count)
{
    *list = NULL;
    *count = 0;
    return ERR_NONE;
}

int WASGetAppAutoUpdateStatus_0(int *status)
{
    *status = auto_update_status;
    return ERR_NONE;
}

int WASMonitorAppAutoUpdate_0(list_cb list, notify_cb result, void *user_data)
{
    int i;
    for (i = 0; i < MAX_CBS; i++) {
        if (!auto_update[i].list && !auto_update[i].result) {
            auto_update[i].list = list;
            auto_update[i].result = result;
            auto_update[i].user_data = user_data;
            return ERR_NONE;
        }
    }
    return ERR_INPUT_PARAMETER;
}

int WASAppAutoUpdate_0(void)
{
    int i;
    /* Nothing here has a newer version to fetch: the update completes with an empty list. */
    auto_update_status = STATUS_COMPLETE;
    for (i = 0; i < MAX_CBS; i++) {
        if (auto_update[i].list)
            auto_update[i].list(auto_update[i].user_data, ERR_NONE, NULL, 0);
        if (auto_update[i].result)
            auto_update[i].result("", EV_APP_AUTO_UPDATE_COMPLETE, 100, ERR_NONE, auto_update[i].user_data);
    }
    return ERR_NONE;
}

int WASSCTGuideMessageString_0(char **message)
{
    *message = copy("");
    return ERR_NONE;
}

int WASSCTDiagnoseString_0(char **message, int *result)
{
    *message = copy("");
    *result = 0;
    return ERR_NONE;
}

int WASGetDebugInfo_0(was_debug_info_s *info)
{
    int i;
    for (i = 0; i < 20; i++)
        info->text[i] = copy("");
    return ERR_NONE;
}

int WASRequestappidByRuntitle_0(const char *run_title, const char *etag, id_notify_cb cb, void *user_data)
{
    app_t *app = find_run_title(run_title);
    if (cb)
        cb(app ? app->store_id : "", app ? APP_STATUS_INSTALLED : APP_STATUS_NOT_INSTALLED, etag ? etag : "", user_data);
    return ERR_NONE;
}

int WASRequestAppInstallStatus_0(const char *store_id, install_status_cb cb, void *user_data)
{
    if (cb)
        cb(store_id, INSTALL_STATUS_OTHERS, user_data);
    return ERR_NONE;
}

int WASCheckAppInstallStatus_0(const char *store_id, int *status)
{
    *status = INSTALL_STATUS_OTHERS;
    return ERR_NONE;
}

int WASGetAppPackageSizeInfo_0(const char *store_id, was_app_package_size_info_s *size)
{
    memset(size, 0, sizeof *size);
    return find_installed(store_id) ? ERR_NONE : ERR_APP_IS_NOT_INSTALLED;
}

int WASRequestRemoveAppUserData_0(const char *store_id, remove_data_cb cb, void *user_data)
{
    if (cb)
        cb(store_id, find_installed(store_id) ? ERR_NONE : ERR_APP_IS_NOT_INSTALLED, user_data);
    return ERR_NONE;
}

int WASSkipUpdatePopup_0(const char *id)
{
    app_t *app = find_installed(id);
    if (!app)
        return ERR_APP_IS_NOT_INSTALLED;
    app->skip_popup = 1;
    return ERR_NONE;
}

int WASGetAppsSyncStatus_0(int *status)
{
    *status = sync_status;
    return ERR_NONE;
}

int WASBuiltinAppServiceReset_0(reset_cb cb, void *user_data)
{
    if (cb) {
        cb(EV_RESET_START, 0, user_data);
        cb(EV_RESET_END, 100, user_data);
    }
    return ERR_NONE;
}

/* ---- WASDBAPI ---- */

int WASGetTVSyncStatus(int *status)
{
    *status = 0;
    return ERR_NONE;
}

int WASGetAppRating(const char *store_id, int *rating)
{
    app_t *app = find_installed(store_id);
    *rating = app ? app->rating : 0;
    return app ? ERR_NONE : ERR_APP_IS_NOT_INSTALLED;
}

int WASSetAppRating(const char *store_id, int rating)
{
    app_t *app = find_installed(store_id);
    if (!app)
        return ERR_APP_IS_NOT_INSTALLED;
    app->rating = rating;
    return ERR_NONE;
}

int WASGetEmanualID(char **store_id)
{
    /* No e-manual app is among the installed apps here. */
    *store_id = NULL;
    return ERR_APP_IS_NOT_INSTALLED;
}

int WASGetAppList(was_app_filter_s filter, int view_mode, int option1, int option2, void **list, int *count)
{
    return app_list(-1, 0, list, count);
}

int WASGetAllAppList(void **list, int *count)
{
    return app_list(-1, 0, list, count);
}

int WASGetRecentlyUsedAppList(int limit, void **list, int *count)
{
    return app_list(limit, 1, list, count);
}

int WASGetAppInfo(const char *id, AppInfoData *data)
{
    app_t *app = find_installed(id);
    if (!app)
        return ERR_APP_IS_NOT_INSTALLED;
    fill_info(data, app, 1);
    return ERR_NONE;
}

int WASGetAppidByRuntitle(const char *run_title, char **store_id)
{
    app_t *app = find_run_title(run_title);
    *store_id = app ? copy(app->store_id) : NULL;
    return app ? ERR_NONE : ERR_APP_IS_NOT_INSTALLED;
}

int WASSetAppLock(const char *store_id, int locked)
{
    app_t *app = find_installed(store_id);
    if (!app)
        return ERR_APP_IS_NOT_INSTALLED;
    app->locked = locked;
    return ERR_NONE;
}

int WASIsISPApp(const char *store_id)
{
    return 1;
}

int WASIsHybridApp(const char *store_id)
{
    return 1;
}

int WASCheckingIsInstalling(const char *store_id)
{
    /* Installs finish at once here. */
    return 1;
}

int WASCheckUpdatePopup(const char *id)
{
    app_t *app = find_installed(id);
    return app && !app->skip_popup ? ERR_NONE : 1;
}

int WASGetFactoryResetType(int *type)
{
    *type = 0;
    return ERR_NONE;
}

int WASGetAppsyncStartStatus(int *status)
{
    *status = sync_status == STATUS_COMPLETE ? 2 : 0;
    return ERR_NONE;
}

int WASGetSmarthubResetStatus(int *status)
{
    *status = 0;
    return ERR_NONE;
}

int WASGetWasBootStatus(int *status)
{
    *status = 0;
    return ERR_NONE;
}

int WASGetInstalledAppId(char **app_id)
{
    *app_id = copy(installed_app_id);
    return ERR_NONE;
}

static int unkeep(int which, void *cb)
{
    int i;
    for (i = 0; i < MAX_CBS; i++)
        if (changed[which][i].cb == cb)
            changed[which][i].cb = NULL;
    return ERR_NONE;
}

int WASRegisterFactoryResetTypeChangedCB(status_changed_cb cb, void *user_data)
{
    return keep(changed[CH_FACTORY_RESET], MAX_CBS, (void *)cb, user_data, NULL);
}

int WASRegisterAppsyncStartChangedCB(status_changed_cb cb, void *user_data)
{
    return keep(changed[CH_APPSYNC_START], MAX_CBS, (void *)cb, user_data, NULL);
}

int WASRegisterSmarthubResetStatusChangedCB(status_changed_cb cb, void *user_data)
{
    return keep(changed[CH_SMARTHUB_RESET], MAX_CBS, (void *)cb, user_data, NULL);
}

int WASRegisterInstalledAppIdChangedCB(appid_changed_cb cb, void *user_data)
{
    return keep(changed[CH_INSTALLED_APPID], MAX_CBS, (void *)cb, user_data, NULL);
}

int WASUnRegisterFactoryResetTypeChangedCB(status_changed_cb cb)
{
    return unkeep(CH_FACTORY_RESET, (void *)cb);
}

int WASUnRegisterAppsyncStartChangedCB(status_changed_cb cb)
{
    return unkeep(CH_APPSYNC_START, (void *)cb);
}

int WASUnRegisterSmarthubResetStatusChangedCB(status_changed_cb cb)
{
    return unkeep(CH_SMARTHUB_RESET, (void *)cb);
}

int WASUnRegisterInstalledAppIdChangedCB(appid_changed_cb cb)
{
    return unkeep(CH_INSTALLED_APPID, (void *)cb);
}

static void append_json(char **out, size_t *size, const app_t *app)
{
    char item[2048];
    size_t len = *out ? strlen(*out) : 0;
    int n = snprintf(item, sizeof item, "%s{\"storeId\":\"%s\",\"appId\":\"%s\",\"title\":\"%s\",\"version\":\"%s\"}",
        len > 1 ? "," : "", app->store_id, app->app_id, app->title, app->version);
    if (len + n + 2 > *size) {
        *size = (len + n + 2) * 2;
        *out = realloc(*out, *size);
    }
    memcpy(*out + len, item, n + 1);
}

int WASGetAppInfoJson(const char *id, char **json)
{
    app_t *app = find_installed(id);
    size_t size = 0;
    *json = NULL;
    if (!app)
        return ERR_APP_IS_NOT_INSTALLED;
    append_json(json, &size, app);
    return ERR_NONE;
}

int WASGetAppListJson(void *request, char **json)
{
    size_t size = 16;
    int i;
    load();
    *json = malloc(size);
    strcpy(*json, "[");
    for (i = 0; i < app_count; i++)
        if (apps[i].installed)
            append_json(json, &size, &apps[i]);
    strcat(*json, "]");
    return ERR_NONE;
}

int WASSetAppChange(void)
{
    return ERR_NONE;
}

/* ---- WASLauncherAPI ---- */

int WASLaunchAppExten(void *request, notify_cb cb, void *user_data)
{
    const char *id = (const char *)request;
    app_t *app = find_installed(id);
    if (!app) {
        report(id ? id : "", EV_LAUNCH_FAILED, 0, LAUNCH_ERR_OTHERS, cb, user_data);
        return ERR_NONE;
    }
    report(app->store_id, EV_LAUNCH_START, 0, ERR_NONE, cb, user_data);
    app->running = 1;
    app->last_used = ++use_clock;
    set_text(&current_app, app->store_id);
    report(app->store_id, EV_LAUNCHED, 0, ERR_NONE, cb, user_data);
    report(app->store_id, EV_SHOWED, 0, ERR_NONE, cb, user_data);
    return ERR_NONE;
}

static int terminate(app_t *app)
{
    if (!app || !app->running)
        return 1;
    app->running = 0;
    if (current_app && strcmp(current_app, app->store_id) == 0)
        set_text(&current_app, NULL);
    return ERR_NONE;
}

int WASTerminateApp(const char *id)
{
    return terminate(find_installed(id));
}

int WASTerminateAppWithPreload(const char *id)
{
    return terminate(find_installed(id));
}

int WASTerminateAppByRuntitle(const char *run_title)
{
    return terminate(find_run_title(run_title));
}

int WASGetAppStatus(const char *id, unsigned *status)
{
    app_t *app = find_installed(id);
    if (!app)
        return ERR_APP_IS_NOT_INSTALLED;
    *status = app->running ? 1 : 0;
    return ERR_NONE;
}

int WASGetCurrentShowingApp(char **app_id)
{
    *app_id = current_app ? copy(current_app) : NULL;
    return ERR_NONE;
}
