/* Stand-in for the cartoon-transfer library (libcartoon_transfer): turns a photo into a cartoon with the given models.
 * Nothing is drawn; each call is logged and succeeds (no file of the project gives its other result codes).
 * ImageInfo follows the C# layout of Tizen.TV.Service.PhotoAnalysis.ImageInfo. */
#include <assert.h>
#include "stub.h"

#define TAG "cartoon-transfer"

typedef struct {
    int size_w, size_h, img_x, img_y, img_w, img_h, face_size;
    char input_path[256];
    char output_path[256];
} ImageInfo;

static_assert(sizeof(ImageInfo) == 540, "ImageInfo");

int CartoonTransferRun(const char *src, const char *dst, int type, int face_size, const char *cartoon_param,
                       const char *cartoon_bin, const char *seg_param, const char *seg_bin)
{
    STUB_LOG(TAG, "run %s -> %s (type %d, face %d)", src ? src : "", dst ? dst : "", type, face_size);
    return 0;
}

int CartoonTransferRun2(ImageInfo *info, int type, const char *cartoon_param, const char *cartoon_bin,
                        const char *seg_param, const char *seg_bin)
{
    STUB_LOG(TAG, "run %s -> %s (type %d, face %d)", info->input_path, info->output_path, type, info->face_size);
    return 0;
}

void CartoonTransferStop(void)
{
    STUB_LOG(TAG, "stop");
}

void CartoonTransferClearCache(void)
{
    STUB_LOG(TAG, "clear cache");
}
