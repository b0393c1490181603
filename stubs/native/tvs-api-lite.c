/* Stand-in for libtvs-api-lite.so: the broadcast service at the other end of the IPC connection. It answers the
 * calls the parts make from plain state: the channel list and the current source read at start from
 * tvs-channels.txt (TVS_CHANNELS, else the file beside this library), the current service, source and TV mode kept
 * in memory. A call is a tagged tree (2-byte header: type << 10 | tag, 4-byte length, payload) of the caller's inputs;
 * the answer is the tree of its outputs, the result code first. A source switch or a service set raises its signal
 * to the connections whose match rule asks for it. The service's numbers (function codes, enum values, tags) are not
 * given by any file: the ones here are the positions in the managed declarations of the calling library. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include "tvs-buffer.h"

/* Types.ServiceDataTag, Types.SignalType, EIPCMessageType in declaration order. */
enum { TAG_CHANNEL_TYPE = 0, TAG_CHANNEL_NUMBER = 1, TAG_SERVICE_ID = 7, TAG_MAJOR = 8, TAG_MINOR = 9, TAG_SERVICE_NAME = 11 };
/* The flags the channel lists read of a service (lock, time lock, denotifiable, ATSC3, favourite, dynamic status, CAS, user
   flag 02, visible): each a plain default, none set, the service visible (it is in the list). */
enum { TAG_TIME_LOCKED_START = 21, TAG_TIME_LOCKED_DURATION = 22, TAG_DENOTIFIABLE = 23, TAG_STVS_ATSC3 = 25, TAG_FAV_CHANNEL = 29,
       TAG_DYNAMIC_STATUS = 30, TAG_CAS = 31, TAG_USER_DEFINED_FLAG02 = 32, TAG_VISIBLE = 33, TAG_LOCKED_MODE = 13 };
/* Types.LockedMode in declaration order: not locked is Normal (0 would be TimeLocked). */
enum { LOCKED_MODE_NORMAL = 4 };
enum { SIGNAL_SOURCE_CHANGED = 7, SIGNAL_CURRENT_SERVICE_CHANGED = 25 };
enum { IPC_MESSAGE_SIGNAL = 0, IPC_MESSAGE_MAX = 14 };
/* The node types of the tree. */
enum { LEAF_FIXED = 0, LEAF_VARIABLE = 1, BRANCH_LIST = 2, BRANCH_MAP = 3 };
/* The function codes: ServiceNavigation.FunctionCode and SourceControl.FunctionCode. */
enum { NAV_SET_SERVICE = 0, NAV_GET_TV_MODE = 4, NAV_SET_TV_MODE = 5, NAV_GET_CURRENT_SERVICE = 11,
       NAV_GET_SERVICE_LIST = 31, NAV_GET_SERVICE_COUNT = 33, NAV_GET_CURRENT_SERVICE2 = 36 };
enum { SRC_SET_SOURCE = 0, SRC_SET_SOURCE2 = 1, SRC_GET_CURRENT_SOURCE = 4 };

typedef void (*IPCCallback)(int messageId, void *data);

typedef struct { unsigned long long id; int major, minor, type; char name[128]; } Channel;
typedef struct { int type, messageId, profile, screen; } Rule;
typedef struct { IPCCallback callbacks[IPC_MESSAGE_MAX]; Rule rules[256]; int ruleCount; } Connection;

static Channel channels[512];
static int channelCount, loaded, currentSource, antennaMode, serviceMode;
static unsigned long long currentService;
static Connection *connections[64];
static int connectionCount;

static void channels_path(char *path, size_t size)
{
    const char *env = getenv("TVS_CHANNELS");
    Dl_info info;
    if (env && *env) {
        snprintf(path, size, "%s", env);
    } else if (dladdr((void *)channels_path, &info) && info.dli_fname) {
        char lib[4096];
        snprintf(lib, sizeof lib, "%s", info.dli_fname);
        snprintf(path, size, "%s/tvs-channels.txt", dirname(lib));
    } else {
        snprintf(path, size, "tvs-channels.txt");
    }
}

/* Lines: "source N", "current SERVICE_ID", "channel SERVICE_ID MAJOR MINOR CHANNEL_TYPE NAME"; '#' starts a comment. */
static void load(void)
{
    char path[4096], line[512];
    FILE *file;
    if (loaded)
        return;
    loaded = 1;
    channels_path(path, sizeof path);
    file = fopen(path, "r");
    if (!file) {
        STUB_LOG("TVS", "no channel list at %s", path);
        return;
    }
    while (fgets(line, sizeof line, file)) {
        Channel *c = &channels[channelCount];
        int at = 0;
        line[strcspn(line, "\r\n")] = 0;
        if (sscanf(line, "source %d", &currentSource) == 1 || sscanf(line, "current %llu", &currentService) == 1)
            continue;
        if (channelCount < 512 && sscanf(line, "channel %llu %d %d %d %n", &c->id, &c->major, &c->minor, &c->type, &at) == 4 && at) {
            snprintf(c->name, sizeof c->name, "%s", line + at);
            channelCount++;
        }
    }
    fclose(file);
}

static Channel *find_channel(unsigned long long id)
{
    for (int i = 0; i < channelCount; i++)
        if (channels[i].id == id)
            return &channels[i];
    return NULL;
}

/* ---- the tree: writing ---- */
static void put_header(TCMessageBuffer *b, int type, int tag)
{
    unsigned short h = (unsigned short)((type << 10) | (tag & 0x3ff));
    tvs_buffer_write(b, b->size, &h, 2);
}

static unsigned int begin_length(TCMessageBuffer *b)
{
    int zero = 0;
    unsigned int at = b->size;
    tvs_buffer_write(b, b->size, &zero, 4);
    return at;
}

static void end_length(TCMessageBuffer *b, unsigned int at)
{
    int len = (int)(b->size - at - 4);
    memcpy(b->data + at, &len, 4);
}

static void put_leaf(TCMessageBuffer *b, const void *value, int size)
{
    put_header(b, LEAF_VARIABLE, 0);
    tvs_buffer_write(b, b->size, &size, 4);
    tvs_buffer_write(b, b->size, value, (unsigned int)size);
}

static void put_int(TCMessageBuffer *b, int value)
{
    put_leaf(b, &value, 4);
}

static void put_utf16(TCMessageBuffer *b, const char *text)
{
    for (const unsigned char *p = (const unsigned char *)text; *p;) {
        unsigned int ch = *p++;
        unsigned char be[2];
        if (ch >= 0xe0 && p[0] && p[1]) { ch = ((ch & 0x0f) << 12) | ((p[0] & 0x3f) << 6) | (p[1] & 0x3f); p += 2; }
        else if (ch >= 0xc0 && p[0]) { ch = ((ch & 0x1f) << 6) | (p[0] & 0x3f); p += 1; }
        be[0] = (unsigned char)(ch >> 8);
        be[1] = (unsigned char)ch;
        tvs_buffer_write(b, b->size, be, 2);
    }
}

/* A ServiceData: a list of its size and its tree, a map of one leaf per tag. */
static void put_service(TCMessageBuffer *b, const Channel *c)
{
    unsigned int list, sizeSlot, tree, map;
    put_header(b, BRANCH_LIST, 0);
    list = begin_length(b);
    put_header(b, LEAF_VARIABLE, 1);
    { int four = 4; tvs_buffer_write(b, b->size, &four, 4); }
    sizeSlot = begin_length(b);
    put_header(b, LEAF_VARIABLE, 2);
    tree = begin_length(b);
    put_header(b, BRANCH_MAP, 0);
    map = begin_length(b);
    if (c) {
        int fixed[][2] = { { TAG_MAJOR, c->major }, { TAG_MINOR, c->minor }, { TAG_CHANNEL_NUMBER, c->major },
                           { TAG_CHANNEL_TYPE, c->type }, { TAG_TIME_LOCKED_START, 0 }, { TAG_TIME_LOCKED_DURATION, 0 },
                           { TAG_DENOTIFIABLE, 0 }, { TAG_STVS_ATSC3, 0 }, { TAG_FAV_CHANNEL, 0 }, { TAG_DYNAMIC_STATUS, 0 },
                           { TAG_CAS, 0 }, { TAG_USER_DEFINED_FLAG02, 0 }, { TAG_VISIBLE, 1 }, { TAG_LOCKED_MODE, LOCKED_MODE_NORMAL } };
        unsigned int name;
        for (int i = 0; i < (int)(sizeof(fixed) / sizeof(fixed[0])); i++) {
            put_header(b, LEAF_FIXED, fixed[i][0]);
            tvs_buffer_write(b, b->size, &fixed[i][1], 4);
        }
        put_header(b, LEAF_VARIABLE, TAG_SERVICE_ID);
        { int eight = 8; tvs_buffer_write(b, b->size, &eight, 4); }
        tvs_buffer_write(b, b->size, &c->id, 8);
        /* The name as big-endian UTF-16 (from the file's UTF-8). */
        put_header(b, LEAF_VARIABLE, TAG_SERVICE_NAME);
        name = begin_length(b);
        put_utf16(b, c->name);
        end_length(b, name);
    }
    end_length(b, list);
    end_length(b, tree);
    { int len = (int)(b->size - tree - 4); memcpy(b->data + sizeSlot, &len, 4); }
    end_length(b, map);
}

/* ---- the tree: reading the caller's inputs, one top-level node each ---- */
typedef struct { const unsigned char *data; int len; } Node;

static int read_inputs(const TCMessageBuffer *in, Node *nodes, int max)
{
    unsigned int at = 6, count = 0;
    while (in && at + 6 <= in->size && (int)count < max) {
        int len;
        memcpy(&len, in->data + at + 2, 4);
        nodes[count].data = in->data + at + 6;
        nodes[count].len = len;
        count++;
        at += 6 + (unsigned int)len;
    }
    return (int)count;
}

static int node_int(const Node *n)
{
    int v = 0;
    memcpy(&v, n->data, n->len < 4 ? n->len : 4);
    return v;
}

static unsigned long long node_u64(const Node *n)
{
    unsigned long long v = 0;
    memcpy(&v, n->data, n->len < 8 ? n->len : 8);
    return v;
}

/* ---- signals ---- */
static void raise_signal(int signal, int profile, int screen, long long value)
{
    for (int i = 0; i < connectionCount; i++) {
        Connection *c = connections[i];
        for (int r = 0; c && r < c->ruleCount; r++) {
            Rule *rule = &c->rules[r];
            if (rule->type == IPC_MESSAGE_SIGNAL && rule->messageId == signal && rule->profile == profile &&
                rule->screen == screen && c->callbacks[IPC_MESSAGE_SIGNAL]) {
                TCMessageBuffer message = { 0 };
                unsigned int top;
                put_header(&message, BRANCH_LIST, 0);
                top = begin_length(&message);
                put_int(&message, profile);
                put_int(&message, screen);
                put_leaf(&message, &value, 8);
                end_length(&message, top);
                c->callbacks[IPC_MESSAGE_SIGNAL](signal, &message);
                free(message.data);
                break;
            }
        }
    }
}

/* ---- the connection ---- */
void *TCIPCConnection_Create(const char *signalInterface, const char *signalObject, int withMainLoop)
{
    Connection *c = calloc(1, sizeof(Connection));
    load();
    if (connectionCount < 64)
        connections[connectionCount++] = c;
    return c;
}

void TCIPCConnection_Destroy(Connection *c)
{
    for (int i = 0; i < connectionCount; i++)
        if (connections[i] == c)
            connections[i] = NULL;
    free(c);
}

int TCIPCConnection_AddMatchRule(Connection *c, int type, int messageId, int profile, unsigned short screen)
{
    if (!c || c->ruleCount >= 256)
        return 0;
    c->rules[c->ruleCount++] = (Rule){ type, messageId, profile, screen };
    return 1;
}

int TCIPCConnection_RemoveMatchRule(Connection *c, int type, int messageId, int profile, unsigned short screen)
{
    for (int i = 0; c && i < c->ruleCount; i++) {
        Rule *r = &c->rules[i];
        if (r->type == type && r->messageId == messageId && r->profile == profile && r->screen == screen) {
            *r = c->rules[--c->ruleCount];
            return 1;
        }
    }
    return 0;
}

int TCIPCConnection_WaitForCreateInterface(Connection *c, const char *interfaceName)
{
    return 1;
}

void TCPIConnection_SetCallbackFunction(Connection *c, int type, IPCCallback callback)
{
    if (c && type >= 0 && type < IPC_MESSAGE_MAX)
        c->callbacks[type] = callback;
}

void TCPIConnection_UnsetCallbackFunction(Connection *c, int type, IPCCallback callback)
{
    if (c && type >= 0 && type < IPC_MESSAGE_MAX && c->callbacks[type] == callback)
        c->callbacks[type] = NULL;
}

/* The inputs start with the caller's profile and sub id; the outputs with the result code. */
int TCIPCConnection_Call(Connection *c, const char *interfaceName, short functionCode, TCMessageBuffer *in, TCMessageBuffer *out)
{
    Node arg[16];
    int n = read_inputs(in, arg, 16), profile = n > 0 ? node_int(&arg[0]) : 0, screen = n > 1 ? node_int(&arg[1]) : 0;
    unsigned int top;
    put_header(out, BRANCH_LIST, functionCode);
    top = begin_length(out);
    if (strcmp(interfaceName, "com.quavilor.IServiceNavigation") == 0) {
        if (functionCode == NAV_SET_SERVICE && n >= 3) {
            unsigned long long id = node_u64(&arg[2]);
            int found = find_channel(id) != NULL;
            if (found)
                currentService = id;
            put_int(out, found ? 1 : -1);
            end_length(out, top);
            if (found)
                raise_signal(SIGNAL_CURRENT_SERVICE_CHANGED, profile, screen, (long long)id);
            return 1;
        } else if (functionCode == NAV_GET_CURRENT_SERVICE || functionCode == NAV_GET_CURRENT_SERVICE2) {
            Channel *current = find_channel(currentService);
            put_int(out, current ? 1 : -1);
            put_service(out, current);
        } else if (functionCode == NAV_GET_SERVICE_LIST) {
            unsigned int list;
            put_int(out, 1);
            put_header(out, BRANCH_LIST, 0);
            list = begin_length(out);
            for (int i = 0; i < channelCount; i++)
                put_service(out, &channels[i]);
            end_length(out, list);
        } else if (functionCode == NAV_GET_SERVICE_COUNT) {
            put_int(out, 1);
            put_int(out, channelCount);
        } else if (functionCode == NAV_SET_TV_MODE && n >= 4) {
            antennaMode = node_int(&arg[2]);
            serviceMode = node_int(&arg[3]);
            put_int(out, 1);
        } else if (functionCode == NAV_GET_TV_MODE) {
            put_int(out, 1);
            put_int(out, antennaMode);
            put_int(out, serviceMode);
        } else {
            return 0;
        }
    } else if (strcmp(interfaceName, "com.quavilor.ISourceControl") == 0) {
        if ((functionCode == SRC_SET_SOURCE || functionCode == SRC_SET_SOURCE2) && n >= 3) {
            currentSource = node_int(&arg[2]);
            if (functionCode == SRC_SET_SOURCE2 && n >= 4)
                currentService = node_u64(&arg[3]);
            put_int(out, 1);
            end_length(out, top);
            raise_signal(SIGNAL_SOURCE_CHANGED, profile, screen, currentSource);
            return 1;
        } else if (functionCode == SRC_GET_CURRENT_SOURCE) {
            put_int(out, 1);
            put_int(out, currentSource);
        } else {
            return 0;
        }
    } else {
        return 0;
    }
    end_length(out, top);
    return 1;
}

int TCIPCConnection_CallAsync(Connection *c, const char *interfaceName, short functionCode, TCMessageBuffer *in)
{
    TCMessageBuffer out = { 0 };
    int result = TCIPCConnection_Call(c, interfaceName, functionCode, in, &out);
    free(out.data);
    return result;
}

/* The service name for libtvs-api.so's utility, as big-endian UTF-16; size comes back as its length in characters. */
int tvs_stub_service_name(unsigned long long id, unsigned int *size, unsigned char *data)
{
    Channel *c;
    TCMessageBuffer name = { 0 };
    load();
    c = find_channel(id);
    if (!c) {
        *size = 0;
        return 0;
    }
    put_utf16(&name, c->name);
    if (name.size > *size)
        name.size = *size & ~1u;
    memcpy(data, name.data, name.size);
    *size = name.size / 2;
    free(name.data);
    return 1;
}

/* ---- the cache: the service keeps none here, so every read misses and the caller asks over the connection ---- */
void *IPCCache_CreateReader(const char *cacheName)
{
    static int reader;
    return &reader;
}

int IPCCache_Destroy(void *instance)
{
    return 1;
}

int IPCCache_GetData(void *instance, const char *name, unsigned int tvsHandle, void **data, unsigned int *size)
{
    *data = NULL;
    *size = 0;
    return 0;
}

int TCFreeMemory(void *data)
{
    free(data);
    return 1;
}

/* ---- sessions: opened and closed, nothing to keep ---- */
int SessionControl__Open(void) { return 0; }
int SessionControl__Close(void) { return 0; }
int SessionControl__OpenDebugTrace(long long traceId, void *debugInfo) { return 0; }
int SessionControl__CloseDebugTrace(long long traceId) { return 0; }
