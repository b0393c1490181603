/* Stand-in for the Cynara client (libcynara-client): the TV's privilege checker.
 * A check is allowed when the privilege stands, one a line, in the policy file: the file that CYNARA_POLICY names,
 * else cynara.policy beside this library. Anything else is denied. The file is read at every check. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <libgen.h>
#include "stub.h"

#define CYNARA_API_SUCCESS 0
#define CYNARA_API_ACCESS_ALLOWED 2
/* No file of the project gives the denied code; any value but 2 is a denial to the callers. */
#define CYNARA_API_ACCESS_DENIED 1

static int handle;

int cynara_initialize(void **cynara, const void *conf)
{
    *cynara = &handle;
    return CYNARA_API_SUCCESS;
}

int cynara_finish(void *cynara)
{
    return CYNARA_API_SUCCESS;
}

static void policy_path(char *path, size_t size)
{
    const char *env = getenv("CYNARA_POLICY");
    Dl_info info;
    if (env && *env) {
        snprintf(path, size, "%s", env);
    } else if (dladdr((void *)policy_path, &info) && info.dli_fname) {
        char lib[4096];
        snprintf(lib, sizeof lib, "%s", info.dli_fname);
        snprintf(path, size, "%s/cynara.policy", dirname(lib));
    } else {
        snprintf(path, size, "cynara.policy");
    }
}

int cynara_check(void *cynara, const char *client, const char *session, const char *user, const char *privilege)
{
    char path[4096], line[1024];
    int result = CYNARA_API_ACCESS_DENIED;
    FILE *file;
    policy_path(path, sizeof path);
    file = fopen(path, "r");
    if (!file)
        return CYNARA_API_ACCESS_DENIED;
    while (fgets(line, sizeof line, file)) {
        line[strcspn(line, "\r\n")] = 0;
        if (privilege && strcmp(line, privilege) == 0) {
            result = CYNARA_API_ACCESS_ALLOWED;
            break;
        }
    }
    fclose(file);
    return result;
}
