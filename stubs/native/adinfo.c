/* Stand-in for the ad-tracking information library (libadinfo): the TV's advertising id (TIFA) and its
 * limit-ad-tracking (LAT) setting. The id is ADINFO_TIFA from the environment; without one the TV has no id and the
 * getter answers 2, the invalid-state code its caller checks. LAT is on when ADINFO_LAT is 1, off by default. */
#include "stub.h"

#define ADINFO_SUCCESS 0
#define ADINFO_INVALID_STATE 2

/* The id goes to the caller in memory from malloc, which the caller frees. */
int adinfo_get_tifa(char **tifa)
{
    const char *id = getenv("ADINFO_TIFA");
    if (!id || !*id)
        return ADINFO_INVALID_STATE;
    *tifa = strdup(id);
    return ADINFO_SUCCESS;
}

int adinfo_is_lat_enabled(void)
{
    const char *lat = getenv("ADINFO_LAT");
    return lat && strcmp(lat, "1") == 0;
}
