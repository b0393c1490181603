/* Stand-in for the TV's CPU boost service (libcapi-boost-tv): a request for a running process or thread is granted. */
/* Every request struct begins with its framework type, which tells which request it is; the request is logged.
 * A process or thread that does not exist, or a missing app id, is refused with a negative result (no file of the
 * project gives the code; any negative value is a failure to the callers). */
#include <unistd.h>
#include "stub.h"

static int exists(const char *path_format, int id)
{
    char path[64];
    if (id <= 0)
        return 0;
    snprintf(path, sizeof path, path_format, id);
    return access(path, F_OK) == 0;
}

static int request(const char *by, const char *appid, int id, const char *path_format, const int *info)
{
    if (!info || !exists(path_format, id)) {
        STUB_LOG("boost", "refused: %s %d does not exist", by, id);
        return -1;
    }
    STUB_LOG("boost", "boost %s %d%s%s framework %d", by, id, appid ? " app " : "", appid ? appid : "", info[0]);
    return 0;
}

int boost_request_by_pid(int pid, const int *info)
{
    return request("pid", NULL, pid, "/proc/%d", info);
}

int boost_request_by_appid(const char *appid, int pid, const int *info)
{
    if (!appid) {
        STUB_LOG("boost", "refused: no app id");
        return -1;
    }
    return request("pid", appid, pid, "/proc/%d", info);
}

/* A thread id is found under /proc like a process id (the directory is there, though not listed). */
int boost_request_by_tid(int tid, const int *info)
{
    return request("tid", NULL, tid, "/proc/%d", info);
}
