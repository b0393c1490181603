/* Stand-in for the TV's input-source service (libep-system-api): the current source of each profile.
 * A source set is kept per profile and read back; a profile with none set is on the TV source (0). Every source
 * is taken as present: no file of the project gives the native code for a missing source. */
#include <pthread.h>
#include "stub.h"

#define TAG "ep-system-api"
#define MAX_PROFILES 64

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct { int profile; int source; } current[MAX_PROFILES];
static int count;

int ep_source_get_source(int *source, int profile, int caller)
{
    int i;
    pthread_mutex_lock(&lock);
    *source = 0;
    for (i = 0; i < count; i++)
        if (current[i].profile == profile)
            *source = current[i].source;
    pthread_mutex_unlock(&lock);
    return 0;
}

int ep_source_set_source(int source, int profile, int banner, int caller, const char *service_id)
{
    int i;
    pthread_mutex_lock(&lock);
    for (i = 0; i < count; i++)
        if (current[i].profile == profile)
            break;
    if (i < MAX_PROFILES) {
        if (i == count)
            count++;
        current[i].profile = profile;
        current[i].source = source;
    }
    pthread_mutex_unlock(&lock);
    STUB_LOG(TAG, "source %d on profile %d (service %s)", source, profile, service_id ? service_id : "");
    return 0;
}

int ep_source_check_source_existed(int source)
{
    return 0;
}
