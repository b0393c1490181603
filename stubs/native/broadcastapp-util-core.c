/* Stand-in for the broadcast app utility core (libbroadcastapp-util-core): channel-list categories. A category
 * (navigation mode info) is a plain object; the current one is kept per TV mode in memory; the genre categories and
 * the channel-type names come from broadcastapp-categories.txt (BROADCASTAPP_CATEGORIES, else the file beside this
 * library), read at each call. Strings are handed back in memory the caller frees with CFreeCPtr. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include "stub.h"

typedef struct { int mode; unsigned long long param; int sort; int virtualGenre; } NavigationModeInfo;
typedef struct { int antennaMode, serviceMode; NavigationModeInfo info; } Current;

static Current currents[64];
static int currentCount;

static NavigationModeInfo *create(int mode, unsigned long long param, int sort, int virtualGenre)
{
    NavigationModeInfo *info = malloc(sizeof *info);
    *info = (NavigationModeInfo){ mode, param, sort, virtualGenre };
    return info;
}

void *CCNavigationModeInfo_e_ull_e(int mode, unsigned long long param, int sort) { return create(mode, param, sort, 0); }

void *CCNavigationModeInfo_e_ull_e_b(int mode, unsigned long long param, int sort, int virtualGenre)
{
    return create(mode, param, sort, virtualGenre);
}

/* A category over a list of values (bouquets, languages): the list itself is not kept. */
void *CCNavigationModeInfo_E_cptrptr_i_E(int mode, const char **list, int len, int sort) { return create(mode, 0, sort, 0); }

int CSetCurrentCategory(int antennaMode, int serviceMode, NavigationModeInfo *info)
{
    int i;
    if (!info)
        return 0;
    for (i = 0; i < currentCount; i++)
        if (currents[i].antennaMode == antennaMode && currents[i].serviceMode == serviceMode)
            break;
    if (i == 64)
        return 0;
    if (i == currentCount)
        currentCount++;
    currents[i] = (Current){ antennaMode, serviceMode, *info };
    return 1;
}

void *CGetCurrentCategory(int antennaMode, int serviceMode)
{
    for (int i = 0; i < currentCount; i++)
        if (currents[i].antennaMode == antennaMode && currents[i].serviceMode == serviceMode)
            return create(currents[i].info.mode, currents[i].info.param, currents[i].info.sort, currents[i].info.virtualGenre);
    return NULL;
}

/* -1 is the callers' Category.Unknow. */
int CGetCategory(NavigationModeInfo *info) { return info ? info->mode : -1; }
unsigned long long CGetGenreId(NavigationModeInfo *info) { return info ? info->param : 0; }
int CIsVirtualChannelGenre(NavigationModeInfo *info) { return info ? info->virtualGenre : 0; }
void CMemoryFree(void *ptr) { free(ptr); }
void CFreeCPtr(void *ptr) { free(ptr); }

static FILE *open_data(void)
{
    const char *env = getenv("BROADCASTAPP_CATEGORIES");
    char path[4096];
    Dl_info info;
    if (env && *env)
        return fopen(env, "r");
    if (dladdr((void *)open_data, &info) && info.dli_fname) {
        char lib[4096];
        snprintf(lib, sizeof lib, "%s", info.dli_fname);
        snprintf(path, sizeof path, "%s/broadcastapp-categories.txt", dirname(lib));
        return fopen(path, "r");
    }
    return NULL;
}

static void append(char **text, size_t *len, const char *part)
{
    size_t n = strlen(part);
    *text = realloc(*text, *len + n + 1);
    memcpy(*text + *len, part, n + 1);
    *len += n;
}

/* Lines "genre EMODE ESORT NPARAM VIRTUAL NAME" as the JSON array the callers parse; "" without the file. */
static char *genres(int virtualOnly)
{
    FILE *file = open_data();
    char line[512], item[1200], name[512];
    char *text = NULL;
    size_t len = 0;
    int count = 0;
    if (!file)
        return strdup("");
    append(&text, &len, "[");
    while (fgets(line, sizeof line, file)) {
        int mode, sort, virtualGenre, at = 0;
        unsigned long long param;
        line[strcspn(line, "\r\n")] = 0;
        if (sscanf(line, "genre %d %d %llu %d %n", &mode, &sort, &param, &virtualGenre, &at) != 4 || !at)
            continue;
        if (virtualOnly && !virtualGenre)
            continue;
        {
            size_t n = 0;
            for (const char *p = line + at; *p && n < sizeof name - 2; p++) {
                if (*p == '"' || *p == '\\')
                    name[n++] = '\\';
                name[n++] = *p;
            }
            name[n] = 0;
        }
        snprintf(item, sizeof item, "%s{\"name\":\"%s\",\"eMode\":%d,\"eSort\":%d,\"nParam\":%llu,\"isVirtualChannelsGenre\":%s}",
                 count++ ? "," : "", name, mode, sort, param, virtualGenre ? "true" : "false");
        append(&text, &len, item);
    }
    fclose(file);
    append(&text, &len, "]");
    return text;
}

char *CGetGenreCategories(int antennaMode, int serviceMode) { return genres(0); }
char *CGetVirtualChannelsGenre(int antennaMode, int serviceMode) { return genres(1); }

/* Lines "chtype NUMBER NAME"; NULL for a type the file does not name. */
char *CGetChannelTypeString(int antennaMode, int serviceMode, int chType)
{
    FILE *file = open_data();
    char line[512];
    char *name = NULL;
    if (!file)
        return NULL;
    while (!name && fgets(line, sizeof line, file)) {
        int type, at = 0;
        line[strcspn(line, "\r\n")] = 0;
        if (sscanf(line, "chtype %d %n", &type, &at) == 1 && at && type == chType)
            name = strdup(line + at);
    }
    fclose(file);
    return name;
}
