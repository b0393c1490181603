/* Stand-in for the TV's native source list (libsourcelist.so): the input sources and their names and device types.
 * The list is the JSON array in the file that SOURCELIST_FILE names, else sourcelist.json beside this library.
 * Names and device types that are set are kept per source and read back, as the platform keeps them for every program
 * and across starts: in the file sourcelist of the run folder (TV_RUN_DIR, else tv-run under TMPDIR or /tmp), read on
 * top of the list file (which is never written) at each call and rewritten under a lock at each set. A change raises
 * the registered callbacks: in the process that made it, and in every other process with callbacks once the file shows it.
 * A source's device type not set here is the one its object in the file gives (deviceType), else 0; its edit name
 * not set here (or set empty) is the one its object gives (editName, percent-decoded), else empty.
 * The list given out carries the names set: a source's edit name and detected name are the ones set for its source
 * type and MBR index, else for its type with no index (-2), percent-encoded as in the file; an empty name is none. */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <libgen.h>
#include <pthread.h>
#include <sys/file.h>
#include <sys/inotify.h>
#include <sys/stat.h>
#include <unistd.h>
#include "flatjson.h"

/* No file gives the native kinds of change; the callers only name Pendding (0). A change made here is reported as 1. */
#define SOURCE_LIST_CHANGED 1
#define MAX_ENTRIES 64

typedef void (*sourcelist_changed_cb)(int event_type, void *user_data);

static struct { sourcelist_changed_cb cb; void *user_data; } callbacks[MAX_ENTRIES];
static struct { int used, source_type, index, device_type, device_set; char *edit_name, *detected_name; unsigned detected_type; } entries[MAX_ENTRIES];
static int current_source = -1;
static char current_key[256];
/* Guards entries and known; known is the kept file's text this process last wrote or heard of. */
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static char *known;
static int watching;

static void data_path(char *path, size_t size)
{
    const char *env = getenv("SOURCELIST_FILE");
    Dl_info info;
    if (env && *env) {
        snprintf(path, size, "%s", env);
    } else if (dladdr((void *)data_path, &info) && info.dli_fname) {
        char lib[4096];
        snprintf(lib, sizeof lib, "%s", info.dli_fname);
        snprintf(path, size, "%s/sourcelist.json", dirname(lib));
    } else {
        snprintf(path, size, "sourcelist.json");
    }
}

static char *read_file(const char *path)
{
    FILE *file = fopen(path, "rb");
    char *text;
    long size;
    if (!file)
        return NULL;
    fseek(file, 0, SEEK_END);
    size = ftell(file);
    fseek(file, 0, SEEK_SET);
    text = malloc(size + 1);
    size = (long)fread(text, 1, size, file);
    text[size] = 0;
    fclose(file);
    return text;
}

/* The slot of a source at an MBR index, made when make is set. */
static int entry(int source_type, int index, int make)
{
    int i, free_slot = -1;
    for (i = 0; i < MAX_ENTRIES; i++) {
        if (entries[i].used && entries[i].source_type == source_type && entries[i].index == index)
            return i;
        if (!entries[i].used && free_slot < 0)
            free_slot = i;
    }
    if (!make || free_slot < 0)
        return -1;
    entries[free_slot].used = 1;
    entries[free_slot].source_type = source_type;
    entries[free_slot].index = index;
    return free_slot;
}

/* The kept file, locked: shared for a read (NULL while none is kept), exclusive for a change (made when missing). */
static FILE *open_kept(int lock_kind)
{
    char dir[4096], path[4200];
    int fd;
    run_folder(dir, sizeof dir);
    snprintf(path, sizeof path, "%s/sourcelist", dir);
    fd = lock_kind == LOCK_EX ? open(path, O_RDWR | O_CREAT, 0666) : open(path, O_RDONLY);
    if (fd < 0)
        return NULL;
    while (flock(fd, lock_kind) != 0 && errno == EINTR)
        ;
    return fdopen(fd, lock_kind == LOCK_EX ? "r+" : "r");
}

static char *read_stream(FILE *file)
{
    size_t size = 4097, used = 0, n;
    char *text = malloc(size);
    rewind(file);
    while ((n = fread(text + used, 1, size - used - 1, file)) > 0) {
        used += n;
        if (used + 1 == size)
            text = realloc(text, size *= 2);
    }
    text[used] = 0;
    return text;
}

/* A name field of the kept file: x and the name's bytes in hex, or - for none. */
static char *name_field(const char *field)
{
    size_t i, len;
    char *name;
    if (field[0] != 'x')
        return NULL;
    len = strlen(field + 1) / 2;
    name = malloc(len + 1);
    for (i = 0; i < len; i++) {
        unsigned int byte;
        sscanf(field + 1 + 2 * i, "%2x", &byte);
        name[i] = (char)byte;
    }
    name[len] = 0;
    return name;
}

static void put_name(FILE *out, const char *name)
{
    fputs(name ? " x" : " -", out);
    for (; name && *name; name++)
        fprintf(out, "%02x", (unsigned char)*name);
}

/* The entries from the kept file's lines: "TYPE INDEX DEVICE_SET DEVICE_TYPE DETECTED_TYPE EDIT_NAME DETECTED_NAME". */
static void load(const char *text)
{
    static char edit[8192], detected[8192];
    int i, type, index, device_set, device_type;
    unsigned detected_type;
    for (i = 0; i < MAX_ENTRIES; i++) {
        free(entries[i].edit_name);
        free(entries[i].detected_name);
        memset(&entries[i], 0, sizeof entries[i]);
    }
    for (; text && *text; text = strchr(text, '\n') ? strchr(text, '\n') + 1 : NULL) {
        if (sscanf(text, "%d %d %d %d %u %8191s %8191s", &type, &index, &device_set, &device_type, &detected_type, edit, detected) == 7
            && (i = entry(type, index, 1)) >= 0) {
            entries[i].device_set = device_set;
            entries[i].device_type = device_type;
            entries[i].detected_type = detected_type;
            entries[i].edit_name = name_field(edit);
            entries[i].detected_name = name_field(detected);
        }
    }
}

/* Takes the kept entries before a read, or before a change, for which the file stays open and locked until kept(). */
static FILE *begin(int change)
{
    FILE *file;
    char *text;
    pthread_mutex_lock(&lock);
    file = open_kept(change ? LOCK_EX : LOCK_SH);
    text = file ? read_stream(file) : NULL;
    load(text);
    free(text);
    if (file && !change) {
        fclose(file);
        file = NULL;
    }
    return file;
}

/* Writes the entries back into the file a change opened; ends the read or change. */
static void kept(FILE *file)
{
    if (file) {
        char *text;
        size_t size;
        int i;
        FILE *out = open_memstream(&text, &size);
        for (i = 0; i < MAX_ENTRIES; i++) {
            if (!entries[i].used)
                continue;
            fprintf(out, "%d %d %d %d %u", entries[i].source_type, entries[i].index, entries[i].device_set,
                    entries[i].device_type, entries[i].detected_type);
            put_name(out, entries[i].edit_name);
            put_name(out, entries[i].detected_name);
            fputc('\n', out);
        }
        fclose(out);
        rewind(file);
        fflush(file);
        if (ftruncate(fileno(file), 0) == 0) {
            fputs(text, file);
            fflush(file);
        }
        free(known);
        known = text;
        fclose(file);
    }
    pthread_mutex_unlock(&lock);
}

static void notify_changed(void)
{
    int i;
    for (i = 0; i < MAX_ENTRIES; i++)
        if (callbacks[i].cb)
            callbacks[i].cb(SOURCE_LIST_CHANGED, callbacks[i].user_data);
}

/* The kept file's text now; known is set to it. Whether it differs from what was known. */
static int changed_elsewhere(void)
{
    FILE *file;
    char *text;
    int changed;
    pthread_mutex_lock(&lock);
    file = open_kept(LOCK_SH);
    text = file ? read_stream(file) : strdup("");
    if (file)
        fclose(file);
    changed = strcmp(text, known ? known : "") != 0;
    free(known);
    known = text;
    pthread_mutex_unlock(&lock);
    return changed;
}

/* Another process's change of the kept file (written and closed there) raises this process's callbacks. */
static void *watch(void *unused)
{
    char dir[4096], events[4096] __attribute__((aligned(__alignof__(struct inotify_event))));
    ssize_t n;
    int fd = inotify_init1(IN_CLOEXEC);
    run_folder(dir, sizeof dir);
    if (fd < 0 || inotify_add_watch(fd, dir, IN_CLOSE_WRITE | IN_MOVED_TO) < 0)
        return NULL;
    changed_elsewhere();
    while ((n = read(fd, events, sizeof events)) > 0 || (n < 0 && errno == EINTR)) {
        int ours = 0;
        for (char *p = events; n > 0 && p < events + n; p += sizeof(struct inotify_event) + ((struct inotify_event *)p)->len)
            ours |= ((struct inotify_event *)p)->len && strcmp(((struct inotify_event *)p)->name, "sourcelist") == 0;
        if (ours && changed_elsewhere())
            notify_changed();
    }
    return NULL;
}

/* Strings returned to the caller are freed by it, so each is a fresh copy. */
static char *copy(const char *text)
{
    return strdup(text ? text : "");
}

/* The number of member key of the object at obj, else fallback. */
static int member_int(const char *obj, const char *key, int fallback)
{
    const char *start, *end;
    return json_find(obj, key, &start, &end) ? atoi(start) : fallback;
}

/* text percent-encoded (all but letters, digits and -._~), as a JSON string, malloc'd. */
static char *encoded(const char *text)
{
    char *out = malloc(strlen(text) * 3 + 3), *o = out;
    *o++ = '"';
    for (; *text; text++) {
        unsigned char c = (unsigned char)*text;
        if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || strchr("-._~", c))
            *o++ = (char)c;
        else
            o += sprintf(o, "%%%02X", c);
    }
    *o++ = '"';
    *o = 0;
    return out;
}

/* The object text with member key set to the name kept, when one is kept; else a copy. */
static char *with_name(char *object, const char *key, const char *name)
{
    char *raw, *now;
    if (!name || !*name)
        return object;
    raw = encoded(name);
    now = json_set(object, (int)strlen(object), key, raw);
    free(raw);
    free(object);
    return now;
}

/* The list file's text (malloc'd, in *text) and its object of a source at an MBR index, else NULL. */
static const char *listed(char **text, int source_type, int index)
{
    char path[4096];
    const char *p;
    data_path(path, sizeof path);
    if (!(*text = read_file(path)))
        return NULL;
    for (p = *text; *p; p = *p == '{' ? json_skip(p) : p + 1)
        if (*p == '{' && member_int(p, "sourceType", 0) == source_type && member_int(p, "mbrActivityIndex", -2) == index)
            return p;
    return NULL;
}

/* The device type the list file gives a source at an MBR index (its optional deviceType), else 0. */
static int listed_device_type(int source_type, int index)
{
    char *text = NULL;
    const char *object = listed(&text, source_type, index);
    int device_type = object ? member_int(object, "deviceType", 0) : 0;
    free(text);
    return device_type;
}

/* The edit name the list file gives a source at an MBR index (its editName, percent-decoded), else NULL. */
static char *listed_edit_name(int source_type, int index)
{
    char *text = NULL, *name = NULL, *o;
    const char *object = listed(&text, source_type, index), *start, *end;
    unsigned int byte;
    if (object && json_find(object, "editName", &start, &end) && *start == '"' && end - start >= 2) {
        o = name = malloc(end - start);
        for (start++; start < end - 1; start++) {
            if (*start == '%' && isxdigit((unsigned char)start[1]) && isxdigit((unsigned char)start[2])) {
                sscanf(start + 1, "%2x", &byte);
                *o++ = (char)byte;
                start += 2;
            } else {
                *o++ = *start;
            }
        }
        *o = 0;
    }
    free(text);
    return name;
}

char *get_source_list(void)
{
    char path[4096], *text, *out;
    const char *p;
    size_t size, used = 0;
    data_path(path, sizeof path);
    if (!(text = read_file(path)))
        return NULL;
    size = strlen(text) + 1;
    out = malloc(size);
    begin(0);
    for (p = text; *p;) {
        const char *end = *p == '{' ? json_skip(p) : p + 1;
        char *piece = strndup(p, end - p);
        if (*p == '{') {
            int type = member_int(piece, "sourceType", 0), index = member_int(piece, "mbrActivityIndex", -2);
            int i = entry(type, index, 0), any = entry(type, -2, 0);
            piece = with_name(piece, "editName", i >= 0 && entries[i].edit_name && *entries[i].edit_name ?
                              entries[i].edit_name : any >= 0 ? entries[any].edit_name : NULL);
            piece = with_name(piece, "detectedName", i >= 0 && entries[i].detected_name && *entries[i].detected_name ?
                              entries[i].detected_name : any >= 0 ? entries[any].detected_name : NULL);
        }
        if (used + strlen(piece) + 1 > size) {
            size = (used + strlen(piece) + 1) * 2;
            out = realloc(out, size);
        }
        memcpy(out + used, piece, strlen(piece));
        used += strlen(piece);
        free(piece);
        p = end;
    }
    kept(NULL);
    out[used] = 0;
    free(text);
    return out;
}

char *get_usb_data(const char *unique_key)
{
    return NULL;
}

int connect_source(int source_type)
{
    current_source = source_type;
    current_key[0] = 0;
    STUB_LOG("sourcelist", "connect_source %d", source_type);
    return 1;
}

int connect_source_with_uniquekey(int source_type, const char *unique_key)
{
    current_source = source_type;
    snprintf(current_key, sizeof current_key, "%s", unique_key ? unique_key : "");
    STUB_LOG("sourcelist", "connect_source_with_uniquekey %d %s", source_type, current_key);
    return 1;
}

int set_edit_name(int source_type, const char *edit_name, int index)
{
    FILE *file = begin(1);
    int i = entry(source_type, index, 1);
    if (i >= 0) {
        free(entries[i].edit_name);
        entries[i].edit_name = copy(edit_name);
    }
    kept(file);
    if (i < 0)
        return 0;
    notify_changed();
    return 1;
}

char *get_edit_name(int source_type, int index)
{
    char *name;
    int i;
    begin(0);
    i = entry(source_type, index, 0);
    name = i >= 0 && entries[i].edit_name && *entries[i].edit_name ? copy(entries[i].edit_name) : listed_edit_name(source_type, index);
    kept(NULL);
    return name ? name : copy("");
}

int set_device_type(int source_type, int device_type, int index)
{
    FILE *file = begin(1);
    int i = entry(source_type, index, 1);
    if (i >= 0) {
        entries[i].device_type = device_type;
        entries[i].device_set = 1;
    }
    kept(file);
    if (i < 0)
        return 0;
    notify_changed();
    return 1;
}

int get_device_type(int source_type, int index)
{
    int i, device_type;
    begin(0);
    i = entry(source_type, index, 0);
    device_type = i >= 0 && entries[i].device_set ? entries[i].device_type : listed_device_type(source_type, index);
    kept(NULL);
    return device_type;
}

char *get_source_osd_text(int source_type)
{
    return copy("");
}

int set_source_detetedname_and_devicetype(int source_type, const char *detected_name, unsigned detected_type, int index)
{
    FILE *file = begin(1);
    int i = entry(source_type, index, 1);
    if (i >= 0) {
        free(entries[i].detected_name);
        entries[i].detected_name = copy(detected_name);
        entries[i].detected_type = detected_type;
    }
    kept(file);
    if (i < 0)
        return 0;
    notify_changed();
    return 1;
}

void register_sourcelist_changed_callback(sourcelist_changed_cb cb, void *user_data)
{
    int i;
    pthread_t thread;
    if (!watching && pthread_create(&thread, NULL, watch, NULL) == 0) {
        watching = 1;
        pthread_detach(thread);
    }
    for (i = 0; i < MAX_ENTRIES; i++) {
        if (!callbacks[i].cb) {
            callbacks[i].cb = cb;
            callbacks[i].user_data = user_data;
            return;
        }
    }
}

void unregister_sourcelist_changed_callback(void *user_data)
{
    int i;
    for (i = 0; i < MAX_ENTRIES; i++) {
        if (callbacks[i].cb && callbacks[i].user_data == user_data) {
            callbacks[i].cb = NULL;
            return;
        }
    }
}
