/* Stand-in for the convergence backup-and-restore client (libcapi-convergence-bnr): a register call keeps its
 * callback under a new handler id; a backup or restore request calls the trigger callbacks with its task, then the
 * response callbacks with its done response and the path. Results are BNR_ERROR_SUCCESS. */
#include <stdint.h>
#include "stub.h"

#define BNR_ERROR_SUCCESS 0
#define BNR_TRG_BACKUP 1
#define BNR_TRG_RESTORE 2
#define BNR_RSP_DONE_BACKUP 101
#define BNR_RSP_DONE_RESTORE 102
#define MAX_CB 16

typedef struct { const char *jsonrsp; const char *filepath; } bnr_resp_data_s;
typedef void (*bnr_cb)(int response, bnr_resp_data_s *respdata, void *userdata);
typedef void (*bnr_trg_cb)(int trigger, void *userdata);

static struct { int id; bnr_cb fn; void *user; } responses[MAX_CB];
static struct { int id; bnr_trg_cb fn; void *user; } triggers[MAX_CB];
static int next_id = 1;

intptr_t bnr_init(const char *cid, const char *appname) { return BNR_ERROR_SUCCESS; }
intptr_t bnr_deinit(const char *cid) { return BNR_ERROR_SUCCESS; }
intptr_t bnr_report_success(const char *cid) { return BNR_ERROR_SUCCESS; }
intptr_t bnr_report_failure(const char *cid) { return BNR_ERROR_SUCCESS; }

static void run(int trigger, int response, const char *jsonrsp, const char *path)
{
    bnr_resp_data_s data = { jsonrsp, path };
    int i;
    for (i = 0; i < MAX_CB; i++)
        if (triggers[i].fn)
            triggers[i].fn(trigger, triggers[i].user);
    for (i = 0; i < MAX_CB; i++)
        if (responses[i].fn)
            responses[i].fn(response, &data, responses[i].user);
}

intptr_t bnr_backup(const char *cid, const char *jsonschema, const char *filepath)
{
    run(BNR_TRG_BACKUP, BNR_RSP_DONE_BACKUP, jsonschema, filepath);
    return BNR_ERROR_SUCCESS;
}

intptr_t bnr_restore(const char *cid, const char *folderpath)
{
    run(BNR_TRG_RESTORE, BNR_RSP_DONE_RESTORE, NULL, folderpath);
    return BNR_ERROR_SUCCESS;
}

intptr_t bnr_callback_register(const char *cid, bnr_cb fn, void *userdata, int *handler)
{
    int i;
    for (i = 0; i < MAX_CB && responses[i].fn; i++);
    if (i < MAX_CB) {
        responses[i].id = *handler = next_id++;
        responses[i].fn = fn;
        responses[i].user = userdata;
    }
    return BNR_ERROR_SUCCESS;
}

intptr_t bnr_callback_deregister(int handler)
{
    int i;
    for (i = 0; i < MAX_CB; i++)
        if (responses[i].fn && responses[i].id == handler)
            responses[i].fn = NULL;
    return BNR_ERROR_SUCCESS;
}

intptr_t bnr_trigger_callback_register(const char *cid, bnr_trg_cb fn, void *userdata, int *handler)
{
    int i;
    for (i = 0; i < MAX_CB && triggers[i].fn; i++);
    if (i < MAX_CB) {
        triggers[i].id = *handler = next_id++;
        triggers[i].fn = fn;
        triggers[i].user = userdata;
    }
    return BNR_ERROR_SUCCESS;
}

intptr_t bnr_trigger_callback_deregister(int handler)
{
    int i;
    for (i = 0; i < MAX_CB; i++)
        if (triggers[i].fn && triggers[i].id == handler)
            triggers[i].fn = NULL;
    return BNR_ERROR_SUCCESS;
}
