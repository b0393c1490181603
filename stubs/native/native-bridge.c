/* Stand-in for the .NET native bridge (libdotnet-native-bridge): frees what a device library handed out. */
#include "stub.h"

void free_native_data(void *data)
{
    free(data);
}
