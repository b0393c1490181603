/* Stand-in helpers shared by libtvs-api.so and libtvs-api-lite.so: the message buffer both libraries hand around. */
#ifndef TVS_BUFFER_H
#define TVS_BUFFER_H
#include "stub.h"

typedef struct {
    unsigned char *data;
    unsigned int size;
    unsigned int cap;
} TCMessageBuffer;

static inline void tvs_buffer_reserve(TCMessageBuffer *b, unsigned int size)
{
    if (size > b->cap) {
        b->cap = size * 2 + 64;
        b->data = realloc(b->data, b->cap);
    }
}

static inline void tvs_buffer_write(TCMessageBuffer *b, unsigned int offset, const void *data, unsigned int size)
{
    tvs_buffer_reserve(b, offset + size);
    memcpy(b->data + offset, data, size);
    if (offset + size > b->size)
        b->size = offset + size;
}

#endif
