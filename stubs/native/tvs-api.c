/* Stand-in for libtvs-api.so, the broadcast service's client library: its message buffers, its service-name
 * utilities (answered from the channel list of libtvs-api-lite.so's stand-in, the multilingual one too) and its
 * liveness check. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include "tvs-buffer.h"

void *TCMessageBuffer_Create(void)
{
    return calloc(1, sizeof(TCMessageBuffer));
}

void TCMessageBuffer_Destroy(TCMessageBuffer *b)
{
    if (!b)
        return;
    free(b->data);
    free(b);
}

int TCMessageBuffer_PushConcatenated(TCMessageBuffer *b, unsigned int size, const unsigned char *data)
{
    tvs_buffer_write(b, b->size, data, size);
    return 1;
}

int TCMessageBuffer_WriteConcatenated(TCMessageBuffer *b, unsigned int size, const unsigned char *data, int offset)
{
    tvs_buffer_write(b, (unsigned int)offset, data, size);
    return 1;
}

void TCMessageBuffer_ReadConcatenated(TCMessageBuffer *b, unsigned int size, unsigned char *data, int offset)
{
    unsigned int n = (unsigned int)offset < b->size ? b->size - (unsigned int)offset : 0;
    memcpy(data, b->data + offset, n < size ? n : size);
}

unsigned int TCMessageBuffer_GetFullBufferSize(TCMessageBuffer *b)
{
    return b->size;
}

unsigned int TCMessageBuffer_Print(TCMessageBuffer *b)
{
    STUB_LOG("TVS", "message buffer of %u bytes", b->size);
    return b->size;
}

/* The channel list lives in the service's stand-in, libtvs-api-lite.so beside this library. */
int TCServiceDataUtility_GetServiceName(unsigned long long serviceId, unsigned int *size, unsigned char *data, int remembered)
{
    char path[4096];
    Dl_info info;
    void *lite = NULL;
    int (*name)(unsigned long long, unsigned int *, unsigned char *) = NULL;
    if (dladdr((void *)TCServiceDataUtility_GetServiceName, &info) && info.dli_fname) {
        snprintf(path, sizeof path, "%s", info.dli_fname);
        snprintf(strrchr(path, '/') ? strrchr(path, '/') + 1 : path, 64, "libtvs-api-lite.so");
        lite = dlopen(path, RTLD_NOW);
    }
    if (lite)
        name = (int (*)(unsigned long long, unsigned int *, unsigned char *))dlsym(lite, "tvs_stub_service_name");
    if (!name) {
        *size = 0;
        return 0;
    }
    return name(serviceId, size, data);
}

/* The service id in the buffer 048 sends for a service's data: the list of the call's values, the service's list,
   its TreeSize leaf, its TreeData leaf, then the map of one leaf per tag (the id under tag 7, 8 bytes). */
static unsigned long long service_id_of(const TCMessageBuffer *b)
{
    const unsigned char *p = b && b->data ? b->data + 6 + 6 + 10 + 6 + 6 : NULL, *end = b && b->data ? b->data + b->size : NULL;
    while (p && p + 6 <= end) {
        unsigned short header;
        int len;
        memcpy(&header, p, 2);
        if (header >> 10 == 0) {
            p += 6;
            continue;
        }
        memcpy(&len, p + 2, 4);
        if ((header & 0x3ff) == 7 && len == 8 && p + 14 <= end) {
            unsigned long long id;
            memcpy(&id, p + 6, 8);
            return id;
        }
        p += 6 + len;
    }
    return 0;
}

/* One name a service here, in every language: the channel list's (as renamed). */
int TCServiceDataUtility_GetMultilanguageServiceName(void *serviceData, unsigned int *size, unsigned char *data, int preferLang)
{
    return TCServiceDataUtility_GetServiceName(service_id_of(serviceData), size, data, 1);
}

/* The service runs as long as its stand-in is loaded. */
void TCServiceUtility_IsTvsTerminated(int *isTerminated)
{
    *isTerminated = 0;
}
