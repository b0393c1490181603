/* Stand-in for the hybrid broadcast programme guide (libitvs-hybrid-info): programmes come from a plain file. */
/* The file is the one ITVS_HYBRID_PROGRAMS names; without it there are no programmes. One programme a line,
 * tab-separated, "-" for an empty field, '#' starts a comment line:
 *   service  start  duration  utc_duration  title  detail  guidance  thumbnails  flags  contents  pdsd
 * start is in seconds since the epoch; thumbnails are URLs separated by spaces, indexed by image type; flags is a
 * comma list of sign, ad (audio description), subtitle, data; contents is a comma list of nibble1:nibble2 pairs.
 * A subscriber is called from a watcher thread whenever the file changes. */
#include <pthread.h>
#include <stdint.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>
#include "stub.h"

#define MAX_THUMBS 8
#define MAX_CONTENTS 16

typedef struct {
    char *buffer;
    uint64_t service;
    uint32_t start, duration, utc_duration, pdsd;
    const char *title, *detail, *guidance;
    const char *thumbs[MAX_THUMBS];
    int nthumbs;
    int sign, ad, subtitle, data;
    int ncontents;
    uint8_t nibble1[MAX_CONTENTS], nibble2[MAX_CONTENTS];
} program;

typedef struct {
    int size;
    program **items;
} program_list;

typedef void (*change_cb)(void);
typedef void *(*native_ptr_cb)(void *);

static native_ptr_cb native_ptr;
static change_cb subscriber;
static pthread_t watcher;
static int watching;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static const char *field(char **cursor)
{
    char *f = strsep(cursor, "\t");
    if (!f || strcmp(f, "-") == 0)
        return "";
    return f;
}

/* Parses one line into a programme that owns its copy of the line; NULL for a comment or a short line. */
static program *parse(const char *line)
{
    program *p;
    char *cursor, *word, *list;
    const char *fields[11];
    int i;
    if (line[0] == '#' || line[0] == '\0')
        return NULL;
    p = calloc(1, sizeof *p);
    p->buffer = strdup(line);
    p->buffer[strcspn(p->buffer, "\r\n")] = 0;
    cursor = p->buffer;
    for (i = 0; i < 11; i++)
        fields[i] = field(&cursor);
    if (!*fields[0]) {
        free(p->buffer);
        free(p);
        return NULL;
    }
    p->service = strtoull(fields[0], NULL, 0);
    p->start = (uint32_t)strtoul(fields[1], NULL, 0);
    p->duration = (uint32_t)strtoul(fields[2], NULL, 0);
    p->utc_duration = (uint32_t)strtoul(fields[3], NULL, 0);
    p->title = fields[4];
    p->detail = fields[5];
    p->guidance = fields[6];
    list = (char *)fields[7];
    while ((word = strsep(&list, " ")) && p->nthumbs < MAX_THUMBS)
        if (*word)
            p->thumbs[p->nthumbs++] = word;
    list = (char *)fields[8];
    while ((word = strsep(&list, ","))) {
        p->sign |= strcmp(word, "sign") == 0;
        p->ad |= strcmp(word, "ad") == 0;
        p->subtitle |= strcmp(word, "subtitle") == 0;
        p->data |= strcmp(word, "data") == 0;
    }
    list = (char *)fields[9];
    while ((word = strsep(&list, ",")) && p->ncontents < MAX_CONTENTS) {
        unsigned a, b;
        if (sscanf(word, "%u:%u", &a, &b) == 2) {
            p->nibble1[p->ncontents] = (uint8_t)a;
            p->nibble2[p->ncontents++] = (uint8_t)b;
        }
    }
    p->pdsd = (uint32_t)strtoul(fields[10], NULL, 0);
    return p;
}

static FILE *open_guide(void)
{
    const char *path = getenv("ITVS_HYBRID_PROGRAMS");
    return path && *path ? fopen(path, "r") : NULL;
}

static char *copy(const char *s)
{
    return s ? strdup(s) : NULL;
}

int HCProgramAPIGetPresentProgram(uint64_t service, void **out)
{
    char line[4096];
    uint64_t now = (uint64_t)time(NULL);
    FILE *file = open_guide();
    *out = NULL;
    if (!file)
        return 0;
    while (fgets(line, sizeof line, file)) {
        program *p = parse(line);
        if (!p)
            continue;
        if (p->service == service && p->start <= now && now < (uint64_t)p->start + p->duration) {
            *out = p;
            break;
        }
        free(p->buffer);
        free(p);
    }
    fclose(file);
    return *out ? 1 : 0;
}

int HCProgramAPIGetProgramList(uint64_t service, uint32_t start, uint32_t duration, void **handle)
{
    char line[4096];
    uint64_t end = (uint64_t)start + duration;
    program_list *list = calloc(1, sizeof *list);
    FILE *file = open_guide();
    *handle = list;
    if (!file)
        return 0;
    while (fgets(line, sizeof line, file)) {
        program *p = parse(line);
        if (!p)
            continue;
        if (p->service == service && p->start < end && (uint64_t)p->start + p->duration > start) {
            list->items = realloc(list->items, (list->size + 1) * sizeof *list->items);
            list->items[list->size++] = p;
        } else {
            free(p->buffer);
            free(p);
        }
    }
    fclose(file);
    return 1;
}

int HCProgramAPIListSize(void *handle)
{
    return handle ? ((program_list *)handle)->size : 0;
}

void *HCProgramAPIListElement(void *handle, int index)
{
    program_list *list = handle;
    return list && index >= 0 && index < list->size ? list->items[index] : NULL;
}

/* The list owns only its array: each element is handed out and disposed on its own. */
void HCProgramListDispose(void *handle)
{
    program_list *list = handle;
    if (!list)
        return;
    free(list->items);
    free(list);
}

void HCProgramDispose(void *handle)
{
    program *p = handle;
    if (!p)
        return;
    free(p->buffer);
    free(p);
}

void CMemoryFree(void *memory)
{
    free(memory);
}

#define P ((program *)handle)

/* No programme (a failed look-up hands out no handle) has an empty title: its callers read a title as a string. */
char *HCProgramTitle(void *handle) { return copy(handle ? P->title : ""); }
char *HCProgramDetail(void *handle) { return handle ? copy(P->detail) : NULL; }
char *HCProgramGetGuidance(void *handle) { return handle ? copy(P->guidance) : NULL; }

char *HCProgramGetThumbnailUrl(void *handle, int type)
{
    return handle && type >= 0 && type < P->nthumbs ? copy(P->thumbs[type]) : NULL;
}

uint32_t HCProgramStartTime(void *handle) { return handle ? P->start : 0; }
uint32_t HCProgramDuration(void *handle) { return handle ? P->duration : 0; }
uint32_t HCProgramUtcDuration(void *handle) { return handle ? P->utc_duration : 0; }
uint32_t HCProgramGetPDSD(void *handle) { return handle ? P->pdsd : 0; }
int HCProgramIsSignLanguage(void *handle) { return handle ? P->sign : 0; }
int HCProgramIsAudioDescription(void *handle) { return handle ? P->ad : 0; }
int HCProgramIsSubtitleAvailable(void *handle) { return handle ? P->subtitle : 0; }
int HCProgramIsDataServiceAvailable(void *handle) { return handle ? P->data : 0; }
int HCProgramGetNumOfContents(void *handle) { return handle ? P->ncontents : 0; }

int HCProgramGetContentInfo(void *handle, uint8_t *nibble1, int index, uint8_t *nibble2)
{
    if (!handle || index < 0 || index >= P->ncontents)
        return 0;
    *nibble1 = P->nibble1[index];
    *nibble2 = P->nibble2[index];
    return 1;
}

static int guide_state(struct stat *st)
{
    const char *path = getenv("ITVS_HYBRID_PROGRAMS");
    memset(st, 0, sizeof *st);
    return path && *path ? stat(path, st) : -1;
}

static void *watch(void *arg)
{
    struct stat last, now;
    guide_state(&last);
    for (;;) {
        change_cb cb;
        usleep(20000);
        pthread_mutex_lock(&lock);
        cb = watching ? subscriber : NULL;
        pthread_mutex_unlock(&lock);
        if (!cb)
            return NULL;
        guide_state(&now);
        if (now.st_mtim.tv_sec != last.st_mtim.tv_sec || now.st_mtim.tv_nsec != last.st_mtim.tv_nsec
            || now.st_size != last.st_size || now.st_ino != last.st_ino) {
            last = now;
            STUB_LOG("itvs-hybrid-info", "programme guide changed");
            cb();
        }
    }
}

void SubscribeProgramChange(change_cb cb)
{
    pthread_mutex_lock(&lock);
    subscriber = cb;
    if (!watching) {
        watching = 1;
        pthread_create(&watcher, NULL, watch, NULL);
    }
    pthread_mutex_unlock(&lock);
}

void UnSubscribeProgramChange(void)
{
    int was;
    pthread_mutex_lock(&lock);
    was = watching;
    watching = 0;
    subscriber = NULL;
    pthread_mutex_unlock(&lock);
    if (was && !pthread_equal(pthread_self(), watcher))
        pthread_join(watcher, NULL);
}

/* Kept for the library's own use; nothing here calls it. */
void SetFunForNativePTR(native_ptr_cb cb)
{
    native_ptr = cb;
}
