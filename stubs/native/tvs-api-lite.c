/* Stand-in for libtvs-api-lite.so: the broadcast service at the other end of the IPC connection. It answers the calls
 * the parts make from plain state: the channel list and the current source read at start from tvs-channels.txt
 * (TVS_CHANNELS, else the file beside this library), the current service, source and TV mode kept in memory, starting
 * from the file. A call is a tagged tree (2-byte header: type << 10 | tag, 4-byte length, payload) of the caller's
 * inputs; the answer is the tree of its outputs, the result code first. Service lists and counts answer the channels
 * the caller's criteria select (where, where-not, where-in, where-not-in on the columns a channel holds; order by
 * number, name or favourite position) of the list type asked for (the displayable list without the deleted ones). The edits the apps make (favourites and their order, locks, names, numbers,
 * deletions and restores, copies) are kept and written back to the file, so a later read, in this process or another,
 * shows them. A source switch or a service set raises its signal to the connections whose match rule asks for it. The
 * service's numbers (function codes, enum values, tags, columns) are not given by any file: the ones here are the
 * positions and values in the managed declarations of the calling library. Once its first connection opens the service
 * is up and makes its ready marker /run/tvs_ready. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include <unistd.h>
#include "tvs-buffer.h"

/* Types.ServiceDataTag, Types.SignalType, EIPCMessageType in declaration order. */
enum { TAG_CHANNEL_TYPE = 0, TAG_CHANNEL_NUMBER = 1, TAG_SERVICE_ID = 7, TAG_MAJOR = 8, TAG_MINOR = 9, TAG_SERVICE_NAME = 11 };
/* The flags the channel lists read of a service (lock, time lock, denotifiable, ATSC3, favourite, dynamic status, CAS, user
   flag 02, visible): the favourite lists (a bit a list), the lock and the visible flag (0: deleted, restorable) are the
   channel's; the others a plain default, none set. USER_HIDDEN and the handler name are what the apps set to restore or
   delete a channel and to rename it. */
enum { TAG_TIME_LOCKED_START = 21, TAG_TIME_LOCKED_DURATION = 22, TAG_DENOTIFIABLE = 23, TAG_USER_HIDDEN = 24, TAG_STVS_ATSC3 = 25,
       TAG_FAV_CHANNEL = 29, TAG_DYNAMIC_STATUS = 30, TAG_CAS = 31, TAG_USER_DEFINED_FLAG02 = 32, TAG_VISIBLE = 33,
       TAG_HANDLER_NAME = 34, TAG_LOCKED_MODE = 13 };
/* Types.LockedMode in declaration order: not locked is Normal (0 would be TimeLocked). */
enum { LOCKED_MODE_TIME = 0, LOCKED_MODE_CHANNEL = 1, LOCKED_MODE_TOTAL = 5, LOCKED_MODE_NORMAL = 4 };
/* The criteria's columns: CriteriaItemEnum and NavigationModeHelper's columns (major and minor are the same in both). */
enum { COL_MAJOR = 13, COL_MINOR = 14, COL_NAVI_NAME = 16, COL_SERVICE_TYPE = 17, COL_FAV_MEMBERSHIP = 63, COL_FAV_INDEX = 64,
       COL_GENRE = 114, COL_SERVICE_ID = 115, COL_CHANNEL_TYPE = 116, COL_SERVICE_NAME = 126, COL_LOCK = 127, COL_FAVORITE = 129 };
/* Every channel here is a TV service (NavigationModeHelper: 1 TV, 2 radio). */
enum { SERVICE_TYPE_TV = 1, SORT_DESCENDING = 1, FAV_LISTS = 9 };
enum { SIGNAL_SOURCE_CHANGED = 7, SIGNAL_CURRENT_SERVICE_CHANGED = 25 };
/* Types.ServiceListType: the displayable list leaves out the deleted channels; Unknown and ALL hold every one. */
enum { LIST_DISPLAYABLE = 0 };
enum { IPC_MESSAGE_SIGNAL = 0, IPC_MESSAGE_MAX = 14 };
/* The node types of the tree. */
enum { LEAF_FIXED = 0, LEAF_VARIABLE = 1, BRANCH_LIST = 2, BRANCH_MAP = 3 };
/* The function codes: ServiceNavigation.FunctionCode and SourceControl.FunctionCode. */
enum { NAV_SET_SERVICE = 0, NAV_GET_TV_MODE = 4, NAV_SET_TV_MODE = 5, NAV_GET_CURRENT_SERVICE = 11,
       NAV_GET_SERVICE_LIST = 31, NAV_GET_SERVICE_COUNT = 33, NAV_GET_CURRENT_SERVICE2 = 36 };
enum { SRC_SET_SOURCE = 0, SRC_SET_SOURCE2 = 1, SRC_GET_CURRENT_SOURCE = 4 };
/* Service.FunctionCode. */
enum { SVC_FIND_SERVICE_LIST = 0, SVC_FIND_SERVICE = 1, SVC_GET_SERVICE_COUNT = 2, SVC_UPDATE_SERVICE_LIST = 4,
       SVC_GET_FAVORITES = 6, SVC_UPDATE_FAVORITES = 7, SVC_MOVE_FAVORITES = 8, SVC_COPY_SERVICE_LIST = 9,
       SVC_DELETE_SERVICE_LIST = 11, SVC_REORDER_DIGITAL_SERVICES = 17, SVC_NOTIFY_SERVICE_LIST_UPDATE = 37 };

typedef void (*IPCCallback)(int messageId, void *data);

/* fav[list]: the channel's position in that favourite list (from 1), 0 when it is not in it. */
typedef struct { unsigned long long id; int major, minor, type, fav[FAV_LISTS], locked, visible, genre; char name[128]; } Channel;
typedef struct { int type, messageId, profile, screen; } Rule;
typedef struct { IPCCallback callbacks[IPC_MESSAGE_MAX]; Rule rules[256]; int ruleCount; } Connection;

static Channel channels[512];
static int channelCount, loaded, currentSource, antennaMode, serviceMode;
static char channelsFile[4096];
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

/* FAVOURITES of a channel line: "-" or comma-separated lists, each "LIST" (placed after the list's channels read
   before it) or "LIST:POSITION". */
static int read_favourites(Channel *c, const char *text)
{
    memset(c->fav, 0, sizeof c->fav);
    if (strcmp(text, "-") == 0)
        return 1;
    for (const char *p = text; *p;) {
        char *end;
        long list = strtol(p, &end, 10), position = 0;
        if (end == p || list < 1 || list >= FAV_LISTS)
            return 0;
        if (*end == ':') {
            p = end + 1;
            position = strtol(p, &end, 10);
            if (end == p || position < 1)
                return 0;
        } else {
            for (int i = 0; i < channelCount; i++)
                if (channels[i].fav[list] > position)
                    position = channels[i].fav[list];
            position++;
        }
        c->fav[list] = (int)position;
        p = *end == ',' ? end + 1 : end;
        if (*end && *end != ',')
            return 0;
    }
    return 1;
}

/* Lines: "source N", "current SERVICE_ID", "tvmode ANTENNA_MODE SERVICE_MODE" (the numbers of Types.AntennaMode and
   Types.ServiceMode; none: 0 0), "channel SERVICE_ID MAJOR MINOR CHANNEL_TYPE FAVOURITES LOCKED VISIBLE [genre=N] NAME"
   (LOCKED 1: locked; VISIBLE 0: deleted, restorable; a line without these three is in no favourite list, unlocked,
   visible; N: the channel's genre, a genre's NPARAM of broadcastapp-categories.txt, none without it); '#' starts a
   comment. */
static void load(void)
{
    char line[512];
    FILE *file;
    if (loaded)
        return;
    loaded = 1;
    /* The service is up: its ready marker, which the home's service list cache waits for, as on the TV. */
    if ((file = fopen("/run/tvs_ready", "a")))
        fclose(file);
    channels_path(channelsFile, sizeof channelsFile);
    file = fopen(channelsFile, "r");
    if (!file) {
        STUB_LOG("TVS", "no channel list at %s", channelsFile);
        return;
    }
    while (fgets(line, sizeof line, file)) {
        Channel *c = &channels[channelCount];
        int at = 0, flags = 0;
        char favourites[128];
        line[strcspn(line, "\r\n")] = 0;
        if (sscanf(line, "source %d", &currentSource) == 1 || sscanf(line, "current %llu", &currentService) == 1 ||
            sscanf(line, "tvmode %d %d", &antennaMode, &serviceMode) == 2)
            continue;
        if (channelCount < 512 && sscanf(line, "channel %llu %d %d %d %n", &c->id, &c->major, &c->minor, &c->type, &at) == 4 && at) {
            c->locked = 0;
            c->visible = 1;
            c->genre = 0;
            memset(c->fav, 0, sizeof c->fav);
            if (sscanf(line + at, "%127s %d %d %n", favourites, &c->locked, &c->visible, &flags) == 3 && flags &&
                (c->locked == 0 || c->locked == 1) && (c->visible == 0 || c->visible == 1) && read_favourites(c, favourites))
                at += flags;
            else
                c->locked = 0, c->visible = 1, memset(c->fav, 0, sizeof c->fav);
            if (sscanf(line + at, "genre=%d %n", &c->genre, &flags) == 1 && flags)
                at += flags;
            snprintf(c->name, sizeof c->name, "%s", line + at);
            channelCount++;
        }
    }
    fclose(file);
}

/* Writes the channels back to the file they came from: its other lines as they were, the channel lines (in the
   service's order of the list) where the first one stood. */
static void save(void)
{
    char temp[4200], line[512];
    FILE *in, *out;
    int written = 0;
    if (!channelsFile[0])
        return;
    snprintf(temp, sizeof temp, "%s.%d", channelsFile, (int)getpid());
    out = fopen(temp, "w");
    if (!out) {
        STUB_LOG("TVS", "cannot write the channel list %s", temp);
        return;
    }
    in = fopen(channelsFile, "r");
    while (1) {
        int isChannel;
        if (!in || !fgets(line, sizeof line, in))
            line[0] = 0;
        isChannel = strncmp(line, "channel ", 8) == 0;
        if (!written && (isChannel || !line[0])) {
            for (int i = 0; i < channelCount; i++) {
                Channel *c = &channels[i];
                char favourites[128] = "";
                for (int list = 1; list < FAV_LISTS; list++)
                    if (c->fav[list])
                        snprintf(favourites + strlen(favourites), sizeof favourites - strlen(favourites), "%s%d:%d",
                                 favourites[0] ? "," : "", list, c->fav[list]);
                char genre[32] = "";
                if (c->genre)
                    snprintf(genre, sizeof genre, "genre=%d ", c->genre);
                fprintf(out, "channel %llu %d %d %d %s %d %d %s%s\n", c->id, c->major, c->minor, c->type,
                        favourites[0] ? favourites : "-", c->locked, c->visible, genre, c->name);
            }
            written = 1;
        }
        if (!line[0])
            break;
        if (!isChannel)
            fputs(line, out);
    }
    if (in)
        fclose(in);
    fclose(out);
    if (rename(temp, channelsFile) != 0)
        STUB_LOG("TVS", "cannot replace the channel list %s", channelsFile);
}

static Channel *find_channel(unsigned long long id)
{
    for (int i = 0; i < channelCount; i++)
        if (channels[i].id == id)
            return &channels[i];
    return NULL;
}

/* A bit for each favourite list holding the channel (list 1: bit 0). */
static int favourite_lists(const Channel *c)
{
    int bits = 0;
    for (int list = 1; list < FAV_LISTS; list++)
        if (c->fav[list])
            bits |= 1 << (list - 1);
    return bits;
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
                           { TAG_DENOTIFIABLE, 0 }, { TAG_STVS_ATSC3, 0 }, { TAG_FAV_CHANNEL, favourite_lists(c) },
                           { TAG_DYNAMIC_STATUS, 0 }, { TAG_CAS, 0 }, { TAG_USER_DEFINED_FLAG02, 0 }, { TAG_VISIBLE, c->visible },
                           { TAG_LOCKED_MODE, c->locked ? LOCKED_MODE_CHANNEL : LOCKED_MODE_NORMAL } };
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

/* The next node of a branch's payload: its type, tag and payload (a fixed leaf is 4 bytes with no length). */
static int next_node(const unsigned char **at, const unsigned char *end, int *type, int *tag, Node *node)
{
    unsigned short header;
    if (*at + 2 > end)
        return 0;
    memcpy(&header, *at, 2);
    *type = header >> 10;
    *tag = header & 0x3ff;
    if (*type == LEAF_FIXED) {
        if (*at + 6 > end)
            return 0;
        node->data = *at + 2;
        node->len = 4;
    } else {
        if (*at + 6 > end)
            return 0;
        memcpy(&node->len, *at + 2, 4);
        node->data = *at + 6;
        if (node->len < 0 || node->data + node->len > end)
            return 0;
    }
    *at = node->data + node->len;
    return 1;
}

/* ---- the caller's criteria (048's CriteriaHelper: its navigation mode, then its where, where-not, where-in,
   where-not-in maps, its sort order, fetched and grouped columns, under their tags 0-6) ---- */
typedef struct { int column, negate, count; char values[64][32]; } Condition;
typedef struct { Condition conditions[32]; int count, order[8][2], orderCount; } Criteria;

static void text_of(const Node *n, char *text, int size)
{
    int len = n->len < size - 1 ? n->len : size - 1;
    memcpy(text, n->data, (size_t)len);
    text[len] = 0;
}

static void read_conditions(const Node *map, Criteria *criteria, int negate, int isList)
{
    const unsigned char *at = map->data, *end = map->data + map->len;
    int type, tag;
    Node key, value;
    while (criteria->count < 32 && next_node(&at, end, &type, &tag, &key) && next_node(&at, end, &type, &tag, &value)) {
        Condition *c = &criteria->conditions[criteria->count++];
        c->column = node_int(&key);
        c->negate = negate;
        c->count = 0;
        if (!isList) {
            text_of(&value, c->values[c->count++], 32);
        } else {
            const unsigned char *item = value.data, *itemsEnd = value.data + value.len;
            Node one;
            while (c->count < 64 && next_node(&item, itemsEnd, &type, &tag, &one))
                text_of(&one, c->values[c->count++], 32);
        }
    }
}

static void read_criteria(const Node *n, Criteria *criteria)
{
    const unsigned char *at = n->data, *end = n->data + n->len;
    int type, tag;
    Node child;
    memset(criteria, 0, sizeof *criteria);
    while (next_node(&at, end, &type, &tag, &child)) {
        if (type != BRANCH_LIST)
            continue;
        if (tag <= 3)
            read_conditions(&child, criteria, tag == 1 || tag == 3, tag >= 2);
        else if (tag == 4) {
            /* The sort pairs (column, order) packed in one leaf. */
            const unsigned char *pairs = child.data, *pairsEnd = child.data + child.len;
            Node packed;
            if (next_node(&pairs, pairsEnd, &type, &tag, &packed))
                for (int i = 0; i + 8 <= packed.len && criteria->orderCount < 8; i += 8, criteria->orderCount++)
                    memcpy(criteria->order[criteria->orderCount], packed.data + i, 8);
        }
    }
}

/* The favourite list the criteria select (their favourite membership), 0 for none. */
static int criteria_favourite_list(const Criteria *criteria)
{
    for (int i = 0; i < criteria->count; i++)
        if (criteria->conditions[i].column == COL_FAV_MEMBERSHIP && !criteria->conditions[i].negate)
            return atoi(criteria->conditions[i].values[0]);
    return 0;
}

/* A column a channel does not hold reads 0. */
static long long column_number(const Channel *c, int column)
{
    switch (column) {
    case COL_MAJOR: return c->major;
    case COL_MINOR: return c->minor;
    case COL_SERVICE_ID: return (long long)c->id;
    case COL_CHANNEL_TYPE: return c->type;
    case COL_GENRE: return c->genre;
    case COL_SERVICE_TYPE: return SERVICE_TYPE_TV;
    case COL_LOCK: return c->locked;
    case COL_FAVORITE: return favourite_lists(c) != 0;
    default: return 0;
    }
}

static int column_is(const Channel *c, int column, const char *value)
{
    long long number = strtoll(value, NULL, 10);
    if (column == COL_NAVI_NAME || column == COL_SERVICE_NAME)
        return strcmp(c->name, value) == 0;
    if (column == COL_FAV_MEMBERSHIP)
        return number > 0 && number < FAV_LISTS && c->fav[number] > 0;
    return column_number(c, column) == number;
}

static int selected(const Channel *c, const Criteria *criteria)
{
    for (int i = 0; i < criteria->count; i++) {
        const Condition *condition = &criteria->conditions[i];
        int any = 0;
        for (int v = 0; v < condition->count && !any; v++)
            any = column_is(c, condition->column, condition->values[v]);
        if (any == condition->negate)
            return 0;
    }
    return 1;
}

static const Criteria *sortCriteria;

/* The criteria's sort order, then the channel numbers, then the list's order. */
static int compare_channels(const void *left, const void *right)
{
    const Channel *a = *(Channel *const *)left, *b = *(Channel *const *)right;
    int list = criteria_favourite_list(sortCriteria);
    for (int i = 0; i < sortCriteria->orderCount; i++) {
        int column = sortCriteria->order[i][0], sign = sortCriteria->order[i][1] == SORT_DESCENDING ? -1 : 1;
        long long d;
        if (column == COL_NAVI_NAME || column == COL_SERVICE_NAME)
            d = strcmp(a->name, b->name);
        else if (column == COL_FAV_INDEX)
            d = list > 0 && list < FAV_LISTS ? a->fav[list] - b->fav[list] : 0;
        else
            d = column_number(a, column) - column_number(b, column);
        if (d)
            return d < 0 ? -sign : sign;
    }
    if (a->major != b->major)
        return a->major - b->major;
    if (a->minor != b->minor)
        return a->minor - b->minor;
    return a < b ? -1 : a > b;
}

/* The channels the criteria select (of a displayable list, only those not deleted), in their order. */
static int select_channels(const Criteria *criteria, Channel **out, int displayable)
{
    int count = 0;
    for (int i = 0; i < channelCount; i++)
        if (selected(&channels[i], criteria) && (channels[i].visible || !displayable))
            out[count++] = &channels[i];
    sortCriteria = criteria;
    qsort(out, (size_t)count, sizeof *out, compare_channels);
    return count;
}

static void put_service_list(TCMessageBuffer *out, Channel **list, int count)
{
    unsigned int at;
    put_header(out, BRANCH_LIST, 0);
    at = begin_length(out);
    for (int i = 0; i < count; i++)
        put_service(out, list[i]);
    end_length(out, at);
}

/* ---- the service's edits ---- */
/* Numbers a favourite list's positions 1, 2, ... in their order, closing the gaps. */
static void close_favourite_gaps(int list)
{
    for (int position = 1, next = 1; next <= channelCount; next++) {
        int lowest = -1;
        for (int i = 0; i < channelCount; i++)
            if (channels[i].fav[list] >= position && (lowest < 0 || channels[i].fav[list] < channels[lowest].fav[list]))
                lowest = i;
        if (lowest < 0)
            break;
        channels[lowest].fav[list] = -position++;
    }
    for (int i = 0; i < channelCount; i++)
        if (channels[i].fav[list] < 0)
            channels[i].fav[list] = -channels[i].fav[list];
}

/* Each (service id, in the list) pair of the tuples: added at the list's end or taken out of it. */
static int update_favourites(const Node *tuples, int list)
{
    const unsigned char *at = tuples->data, *end = tuples->data + tuples->len;
    int type, tag, changed = 0;
    Node tuple;
    if (list < 1 || list >= FAV_LISTS)
        return -1;
    while (next_node(&at, end, &type, &tag, &tuple)) {
        const unsigned char *item = tuple.data, *itemEnd = tuple.data + tuple.len;
        Node id, add;
        Channel *c;
        if (!next_node(&item, itemEnd, &type, &tag, &id) || !next_node(&item, itemEnd, &type, &tag, &add))
            continue;
        c = find_channel(node_u64(&id));
        if (!c)
            continue;
        if (node_int(&add) && !c->fav[list]) {
            int last = 0;
            for (int i = 0; i < channelCount; i++)
                if (channels[i].fav[list] > last)
                    last = channels[i].fav[list];
            c->fav[list] = last + 1;
        } else if (!node_int(&add)) {
            c->fav[list] = 0;
        }
        changed++;
    }
    close_favourite_gaps(list);
    return changed;
}

/* The given services go to the index target of the favourite list, the others keep their order around them. */
static int move_favourites(const Node *ids, int target, int list)
{
    const unsigned char *at = ids->data, *end = ids->data + ids->len;
    int type, tag, count = 0, moved = 0;
    Channel *order[512], *moving[512];
    Node packed;
    if (list < 1 || list >= FAV_LISTS)
        return -1;
    if (next_node(&at, end, &type, &tag, &packed))
        for (int i = 0; i + 8 <= packed.len; i += 8) {
            unsigned long long id;
            Channel *c;
            memcpy(&id, packed.data + i, 8);
            c = find_channel(id);
            if (c && c->fav[list])
                moving[moved++] = c;
        }
    close_favourite_gaps(list);
    for (int position = 1; position <= channelCount; position++)
        for (int i = 0; i < channelCount; i++) {
            int isMoving = 0;
            for (int m = 0; m < moved; m++)
                isMoving |= moving[m] == &channels[i];
            if (channels[i].fav[list] == position && !isMoving)
                order[count++] = &channels[i];
        }
    if (target < 0)
        target = 0;
    if (target > count)
        target = count;
    memmove(order + target + moved, order + target, sizeof *order * (size_t)(count - target));
    memcpy(order + target, moving, sizeof *order * (size_t)moved);
    for (int i = 0; i < count + moved; i++)
        order[i]->fav[list] = i + 1;
    return 1;
}

/* A service's data as 048 writes it: its list's TreeSize leaf, then TreeData holding the map of one leaf per tag. The
   numbers, the name the app gives (its handler name), the lock and the restore/delete flag (USER_HIDDEN, 1 keeping
   the channel as 003's add and delete set it) are kept; the other tags are the service's own. */
static int update_service(const Node *service)
{
    const unsigned char *at = service->data, *end = service->data + service->len, *entry, *entriesEnd;
    int type, tag, major = -1, minor = -1, lockedMode = -1, hidden = -1;
    unsigned long long id = 0;
    char name[128] = "";
    Node size, tree, map, leaf;
    Channel *c;
    if (!next_node(&at, end, &type, &tag, &size) || !next_node(&at, end, &type, &tag, &tree))
        return 0;
    at = tree.data;
    if (!next_node(&at, tree.data + tree.len, &type, &tag, &map))
        return 0;
    entry = map.data;
    entriesEnd = map.data + map.len;
    while (next_node(&entry, entriesEnd, &type, &tag, &leaf)) {
        if (tag == TAG_SERVICE_ID)
            id = node_u64(&leaf);
        else if (tag == TAG_MAJOR)
            major = node_int(&leaf);
        else if (tag == TAG_MINOR)
            minor = node_int(&leaf);
        else if (tag == TAG_LOCKED_MODE)
            lockedMode = node_int(&leaf);
        else if (tag == TAG_USER_HIDDEN)
            hidden = node_int(&leaf);
        else if (tag == TAG_HANDLER_NAME) {
            /* Big-endian UTF-16 to UTF-8. */
            TCMessageBuffer utf8 = { 0 };
            for (int i = 0; i + 1 < leaf.len; i += 2) {
                unsigned int ch = (unsigned int)(leaf.data[i] << 8 | leaf.data[i + 1]);
                unsigned char bytes[3];
                int n = ch < 0x80 ? 1 : ch < 0x800 ? 2 : 3;
                if (n == 1) bytes[0] = (unsigned char)ch;
                else if (n == 2) { bytes[0] = (unsigned char)(0xc0 | ch >> 6); bytes[1] = (unsigned char)(0x80 | (ch & 0x3f)); }
                else { bytes[0] = (unsigned char)(0xe0 | ch >> 12); bytes[1] = (unsigned char)(0x80 | ((ch >> 6) & 0x3f)); bytes[2] = (unsigned char)(0x80 | (ch & 0x3f)); }
                tvs_buffer_write(&utf8, utf8.size, bytes, (unsigned int)n);
            }
            snprintf(name, sizeof name, "%.*s", (int)utf8.size, utf8.data ? (char *)utf8.data : "");
            free(utf8.data);
        }
    }
    c = find_channel(id);
    if (!c)
        return 0;
    if (major >= 0)
        c->major = major;
    if (minor >= 0)
        c->minor = minor;
    if (lockedMode >= 0)
        c->locked = lockedMode == LOCKED_MODE_CHANNEL || lockedMode == LOCKED_MODE_TOTAL || lockedMode == LOCKED_MODE_TIME;
    if (hidden >= 0)
        c->visible = hidden != 0;
    if (name[0])
        snprintf(c->name, sizeof c->name, "%s", name);
    return 1;
}

/* Each (service id, new major) pair: a copy of the service under a new id (after the highest), in no favourite list. */
static int copy_services(const Node *pairs)
{
    const unsigned char *at = pairs->data, *end = pairs->data + pairs->len;
    int type, tag, copied = 0;
    Node id, major;
    while (channelCount < 512 && next_node(&at, end, &type, &tag, &id) && next_node(&at, end, &type, &tag, &major)) {
        Channel *from = find_channel(node_u64(&id)), *copy = &channels[channelCount];
        unsigned long long highest = 0;
        unsigned short newMajor = 0;
        if (!from)
            continue;
        memcpy(&newMajor, major.data, major.len < 2 ? (size_t)major.len : 2);
        for (int i = 0; i < channelCount; i++)
            if (channels[i].id > highest)
                highest = channels[i].id;
        *copy = *from;
        copy->id = highest + 1;
        copy->major = newMajor;
        memset(copy->fav, 0, sizeof copy->fav);
        channelCount++;
        copied++;
    }
    return copied;
}

/* The selected services: deleted (kept, not visible, to be restored) or, forced, taken out of the list. */
static int delete_services(const Criteria *criteria, int force)
{
    int deleted = 0;
    for (int i = 0; i < channelCount; i++) {
        if (!selected(&channels[i], criteria))
            continue;
        deleted++;
        if (force) {
            memmove(&channels[i], &channels[i + 1], sizeof *channels * (size_t)(channelCount - i - 1));
            channelCount--;
            i--;
        } else {
            channels[i].visible = 0;
        }
    }
    for (int list = 1; list < FAV_LISTS; list++)
        close_favourite_gaps(list);
    return deleted;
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
        } else if ((functionCode == NAV_GET_SERVICE_LIST || functionCode == NAV_GET_SERVICE_COUNT) && n >= 3) {
            Criteria criteria;
            Channel *list[512];
            int count;
            /* The list type: the list's comes before its last input (includeDefaultCurrent), the count's last. */
            int listType = node_int(&arg[functionCode == NAV_GET_SERVICE_LIST ? n - 2 : n - 1]);
            read_criteria(&arg[2], &criteria);
            count = select_channels(&criteria, list, listType == LIST_DISPLAYABLE);
            put_int(out, 1);
            if (functionCode == NAV_GET_SERVICE_LIST)
                put_service_list(out, list, count);
            else
                put_int(out, count);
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
    } else if (strcmp(interfaceName, "com.quavilor.IService") == 0) {
        /* These calls carry no profile: their inputs start with their own arguments. */
        Criteria criteria;
        Channel *list[512];
        int count, result = 1;
        if ((functionCode == SVC_FIND_SERVICE_LIST || functionCode == SVC_FIND_SERVICE || functionCode == SVC_GET_SERVICE_COUNT) && n >= 1) {
            read_criteria(&arg[0], &criteria);
            count = select_channels(&criteria, list, 0);
            put_int(out, functionCode == SVC_FIND_SERVICE && count == 0 ? -1 : 1);
            if (functionCode == SVC_FIND_SERVICE_LIST)
                put_service_list(out, list, count);
            else if (functionCode == SVC_FIND_SERVICE)
                put_service(out, count ? list[0] : NULL);
            else
                put_int(out, count);
        } else if (functionCode == SVC_GET_FAVORITES && n >= 1) {
            Channel *c = find_channel(node_u64(&arg[0]));
            unsigned int map;
            put_int(out, c ? 1 : -1);
            put_header(out, BRANCH_LIST, 0);
            map = begin_length(out);
            for (int list = 1; c && list < FAV_LISTS; list++) {
                unsigned char key = (unsigned char)list;
                put_leaf(out, &key, 1);
                put_int(out, c->fav[list] > 0);
            }
            end_length(out, map);
        } else if (functionCode == SVC_UPDATE_FAVORITES || functionCode == SVC_MOVE_FAVORITES ||
                   functionCode == SVC_UPDATE_SERVICE_LIST || functionCode == SVC_COPY_SERVICE_LIST ||
                   functionCode == SVC_DELETE_SERVICE_LIST) {
            if (functionCode == SVC_UPDATE_FAVORITES && n >= 2)
                result = update_favourites(&arg[0], node_int(&arg[1]) & 0xff);
            else if (functionCode == SVC_MOVE_FAVORITES && n >= 3)
                result = move_favourites(&arg[0], node_int(&arg[1]), node_int(&arg[2]) & 0xff);
            else if (functionCode == SVC_UPDATE_SERVICE_LIST && n >= 1) {
                const unsigned char *at = arg[0].data, *end = arg[0].data + arg[0].len;
                int type, tag;
                Node service;
                result = 0;
                while (next_node(&at, end, &type, &tag, &service))
                    result += update_service(&service);
            } else if (functionCode == SVC_COPY_SERVICE_LIST && n >= 1)
                result = copy_services(&arg[0]);
            else if (functionCode == SVC_DELETE_SERVICE_LIST && n >= 1) {
                read_criteria(&arg[0], &criteria);
                result = delete_services(&criteria, n >= 2 && (node_int(&arg[1]) & 0xff));
            }
            if (result > 0)
                save();
            STUB_LOG("TVS", "service call %d: %d changed", functionCode, result);
            /* The list update answers the count of services it updated; the others 1 when done. */
            put_int(out, functionCode == SVC_UPDATE_SERVICE_LIST || result < 0 ? result : 1);
        } else if (functionCode == SVC_REORDER_DIGITAL_SERVICES || functionCode == SVC_NOTIFY_SERVICE_LIST_UPDATE) {
            /* The numbers stay as the apps set them; nothing else listens here for list updates. */
            put_int(out, 1);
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
