/* Stand-in for the context-aware service bridge (libcontextaware-bridge.so, 050): subjects, channel list, callbacks. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <pthread.h>
#include <strings.h>
#include <unistd.h>
#include "stub.h"

/* The channel list is the service's answer, the JSON document in the file that CONTEXTAWARE_CHANNELS names, else
 * contextaware-channels.json beside this library; a removed channel is dropped from it in memory. A subject written
 * is kept and read back, and calls that subject's subscribers; a request is answered, from another thread as the
 * service does, with what its subject holds. Removing a channel calls the channel callback with event 0, the
 * first-declared ContextAwareEventType (ChannelListChanged): no file gives the native numbers. */
#define MAX_ENTRIES 64
#define CHANNEL_LIST_CHANGED 0

typedef void (*subject_cb)(const char *subject, const char *event_data, void *user_data);
typedef void (*channel_changed_cb)(int event_type, const char *event_data, int event_size, void *user_data);

static struct { char *subject, *value; } subjects[MAX_ENTRIES];
static struct { char *subject; subject_cb cb; void *user_data; } subscribers[MAX_ENTRIES];
static channel_changed_cb channel_cb;
static void *channel_user_data;
static int source_type, model_type;
static char *channel_doc;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* The source extensions in ContextAwareSrcExtType's declared order, spelled as the list's "Source" values. */
static const char *source_ext[] = { "Air", "Cable", "Satellite", "HDMI1", "HDMI2", "HDMI3", "HDMI4", "HDMI5", "HDMI6" };

static char *copy(const char *text)
{
    return text ? strdup(text) : NULL;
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

static void load_channels(void)
{
    char path[4096];
    const char *env = getenv("CONTEXTAWARE_CHANNELS");
    Dl_info info;
    if (channel_doc)
        return;
    if (env && *env) {
        snprintf(path, sizeof path, "%s", env);
    } else if (dladdr((void *)load_channels, &info) && info.dli_fname) {
        char lib[4096];
        snprintf(lib, sizeof lib, "%s", info.dli_fname);
        snprintf(path, sizeof path, "%s/contextaware-channels.json", dirname(lib));
    } else {
        snprintf(path, sizeof path, "contextaware-channels.json");
    }
    channel_doc = read_file(path);
}

/* The start of the channel array in the document, just past its '[', or NULL. */
static char *channel_array(void)
{
    char *list = channel_doc ? strstr(channel_doc, "\"ChList\"") : NULL;
    return list && (list = strchr(list, '[')) ? list + 1 : NULL;
}

/* The next channel object from p: its start and end (past '}'), or 0 at the end of the array. */
static int next_channel(char *p, char **start, char **end)
{
    while (*p && *p != '{' && *p != ']')
        p++;
    if (*p != '{' || !(*end = strchr(p, '}')))
        return 0;
    *start = p;
    (*end)++;
    return 1;
}

/* The value of key in one channel object, copied into out. */
static int field(const char *start, const char *end, const char *key, char *out, size_t size)
{
    char name[64];
    const char *p;
    size_t n = 0;
    snprintf(name, sizeof name, "\"%s\"", key);
    p = strstr(start, name);
    if (!p || p >= end || !(p = strchr(p, ':')))
        return 0;
    for (p++; *p == ' ' || *p == '"'; p++)
        ;
    while (p < end && *p != '"' && *p != ',' && *p != '}' && n + 1 < size)
        out[n++] = *p++;
    while (n && out[n - 1] == ' ')
        n--;
    out[n] = 0;
    return 1;
}

static int channel_count(void)
{
    char *p = channel_array(), *start, *end;
    int count = 0;
    while (p && next_channel(p, &start, &end)) {
        count++;
        p = end;
    }
    return count;
}

int CS_InitService(void)
{
    pthread_mutex_lock(&lock);
    load_channels();
    pthread_mutex_unlock(&lock);
    return 1;
}

int CS_FiniService(void)
{
    return 1;
}

int CS_SetSourceAndModel(int src, int model)
{
    source_type = src;
    model_type = model;
    return 1;
}

int CS_GetSourceAndModel(int *src, int *model)
{
    *src = source_type;
    *model = model_type;
    return 1;
}

char *CS_GetChannelList(int *element_size)
{
    char *result;
    pthread_mutex_lock(&lock);
    load_channels();
    *element_size = channel_count();
    result = copy(channel_doc);
    pthread_mutex_unlock(&lock);
    return result;
}

char *CS_GetCurrentChannelInfo(void)
{
    return NULL;
}

int CS_RemoveChannelFromListWithServiceID(int major, int minor, const char *service_id, int src_ext)
{
    char *p, *start, *end, value[256];
    int removed = 0, count = 0;
    char *event = NULL;
    pthread_mutex_lock(&lock);
    load_channels();
    p = channel_array();
    while (p && next_channel(p, &start, &end)) {
        if (field(start, end, "ChMajor", value, sizeof value) && atoi(value) == major
            && field(start, end, "ChMinor", value, sizeof value) && atoi(value) == minor
            && (!service_id || (field(start, end, "ServiceID", value, sizeof value) && !strcmp(value, service_id)))
            && src_ext >= 0 && src_ext < (int)(sizeof source_ext / sizeof *source_ext)
            && field(start, end, "Source", value, sizeof value) && !strcasecmp(value, source_ext[src_ext])) {
            /* Drop the object and the comma that joins it to its neighbour. */
            char *cut_start = start, *cut_end = end;
            while (*cut_end == ' ' || *cut_end == '\n' || *cut_end == '\r' || *cut_end == '\t')
                cut_end++;
            if (*cut_end == ',')
                cut_end++;
            else {
                char *q = start;
                while (q > channel_doc && (q[-1] == ' ' || q[-1] == '\n' || q[-1] == '\r' || q[-1] == '\t'))
                    q--;
                if (q > channel_doc && q[-1] == ',')
                    cut_start = q - 1;
            }
            memmove(cut_start, cut_end, strlen(cut_end) + 1);
            removed = 1;
            break;
        }
        p = end;
    }
    if (removed) {
        count = channel_count();
        event = copy(channel_doc);
    }
    pthread_mutex_unlock(&lock);
    STUB_LOG("contextaware", "remove channel %d-%d %s: %s", major, minor, service_id ? service_id : "", removed ? "removed" : "not in the list");
    if (removed && channel_cb)
        channel_cb(CHANNEL_LIST_CHANGED, event, count, channel_user_data);
    free(event);
    return removed;
}

int CS_RemoveChannelFromList(int major, int minor, int src_ext)
{
    return CS_RemoveChannelFromListWithServiceID(major, minor, NULL, src_ext);
}

int CS_RegisterChannelCallback(channel_changed_cb cb, void *user_data)
{
    channel_cb = cb;
    channel_user_data = user_data;
    return 1;
}

int CS_UnRegisterChannelCallback(void)
{
    channel_cb = NULL;
    channel_user_data = NULL;
    return 1;
}

static int subject_slot(const char *subject, int make)
{
    int i, free_slot = -1;
    for (i = 0; i < MAX_ENTRIES; i++) {
        if (subjects[i].subject && !strcmp(subjects[i].subject, subject))
            return i;
        if (!subjects[i].subject && free_slot < 0)
            free_slot = i;
    }
    if (make && free_slot >= 0)
        subjects[free_slot].subject = strdup(subject);
    return make ? free_slot : -1;
}

char *CS_ContextAware_Read(const char *subject, const char *input_json)
{
    char *result;
    int i;
    pthread_mutex_lock(&lock);
    i = subject ? subject_slot(subject, 0) : -1;
    result = copy(i < 0 ? NULL : subjects[i].value);
    pthread_mutex_unlock(&lock);
    return result;
}

int CS_ContextAware_Write(const char *subject, const char *input_json)
{
    struct { subject_cb cb; void *user_data; } called[MAX_ENTRIES];
    int i, n = 0;
    if (!subject)
        return 0;
    pthread_mutex_lock(&lock);
    i = subject_slot(subject, 1);
    if (i < 0) {
        pthread_mutex_unlock(&lock);
        return 0;
    }
    free(subjects[i].value);
    subjects[i].value = copy(input_json ? input_json : "");
    for (i = 0; i < MAX_ENTRIES; i++)
        if (subscribers[i].subject && !strcmp(subscribers[i].subject, subject)) {
            called[n].cb = subscribers[i].cb;
            called[n++].user_data = subscribers[i].user_data;
        }
    pthread_mutex_unlock(&lock);
    for (i = 0; i < n; i++)
        called[i].cb(subject, input_json, called[i].user_data);
    return 1;
}

int CS_WriteItemList(const char *input_json)
{
    STUB_LOG("contextaware", "item list %s", input_json ? input_json : "");
    return 1;
}

int CS_SetFirstscreenAction(const char *component_id, const char *json_data)
{
    STUB_LOG("contextaware", "first screen action %s: %s", component_id ? component_id : "", json_data ? json_data : "");
    return 1;
}

struct request { char *subject, *answer; subject_cb cb; void *user_data; };

static void *answer_request(void *arg)
{
    struct request *request = arg;
    usleep(10000);
    request->cb(request->subject, request->answer ? request->answer : "", request->user_data);
    free(request->subject);
    free(request->answer);
    free(request);
    return NULL;
}

int CS_ContextAware_Request(const char *subject, const char *input_json, subject_cb cb, void *user_data)
{
    pthread_t thread;
    struct request *request;
    if (!subject || !cb)
        return 0;
    request = calloc(1, sizeof *request);
    request->subject = strdup(subject);
    request->answer = CS_ContextAware_Read(subject, input_json);
    request->cb = cb;
    request->user_data = user_data;
    if (pthread_create(&thread, NULL, answer_request, request)) {
        free(request->subject);
        free(request->answer);
        free(request);
        return 0;
    }
    pthread_detach(thread);
    return 1;
}

int CS_ContextAware_Subscribe(const char *subject, subject_cb cb, void *user_data)
{
    int i;
    if (!subject || !cb)
        return 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_ENTRIES && subscribers[i].subject; i++)
        ;
    if (i < MAX_ENTRIES) {
        subscribers[i].subject = strdup(subject);
        subscribers[i].cb = cb;
        subscribers[i].user_data = user_data;
    }
    pthread_mutex_unlock(&lock);
    return i < MAX_ENTRIES;
}

int CS_ContextAware_Unsubscribe(const char *subject, subject_cb cb, void *user_data)
{
    int i, found = 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_ENTRIES && subject; i++)
        if (subscribers[i].subject && !strcmp(subscribers[i].subject, subject) && subscribers[i].cb == cb
            && subscribers[i].user_data == user_data) {
            free(subscribers[i].subject);
            subscribers[i].subject = NULL;
            found = 1;
            break;
        }
    pthread_mutex_unlock(&lock);
    return found;
}

char *CS_ContextAware_ReadHintList(const char *requester, const char *input)
{
    return NULL;
}
