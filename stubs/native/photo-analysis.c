/* Stand-in for the photo-analysis library (liblib-photo-analysis): smart crop and auto layout of photos.
 * Nothing is analysed: each photo's crop is the template rectangle asked for it, in the order given, and the auto
 * layout puts the photos side by side in equal columns over the whole screen, in the order given.
 * The structs follow the C# layouts of Tizen.TV.Service.PhotoAnalysis. */
#include <assert.h>
#include "stub.h"

#define TAG "photo-analysis"
#define PATH_LEN 256
#define MAX_IMAGES 15
#define MAX_CROPS 8

typedef struct { char str[PATH_LEN]; } ImagePath;
typedef struct { int cnt; ImagePath path[MAX_IMAGES]; int screen_width; int screen_height; } InputImageList;
typedef struct { int sx, sy, width, height; } PhotoRect;
typedef struct { float start_x, start_y, end_x, end_y; } ImagePos;
typedef struct { int cnt; ImagePath path[MAX_IMAGES]; ImagePos pos[MAX_IMAGES]; } ResultLayout;
typedef struct { int order[MAX_CROPS], sx[MAX_CROPS], sy[MAX_CROPS], width[MAX_CROPS], height[MAX_CROPS]; } TypeResultInfo;

static_assert(sizeof(InputImageList) == 3852, "InputImageList");
static_assert(sizeof(ResultLayout) == 4084, "ResultLayout");
static_assert(sizeof(TypeResultInfo) == 160, "TypeResultInfo");

void PhotoAnalysis_Init(void)
{
    STUB_LOG(TAG, "init");
}

void PhotoAnalysis_Run(const char **images, const PhotoRect *templates, TypeResultInfo *crops, int cnt)
{
    int i;
    for (i = 0; i < cnt && i < MAX_CROPS; i++) {
        crops->order[i] = i;
        crops->sx[i] = templates[i].sx;
        crops->sy[i] = templates[i].sy;
        crops->width[i] = templates[i].width;
        crops->height[i] = templates[i].height;
        STUB_LOG(TAG, "crop %d of %s: %d,%d %dx%d", i, images[0] ? images[0] : "", crops->sx[i], crops->sy[i],
                 crops->width[i], crops->height[i]);
    }
}

void AutoLayout_Run(const InputImageList *in, int is_shuffle, ResultLayout *out)
{
    int i, cnt = in->cnt < 0 ? 0 : in->cnt > MAX_IMAGES ? MAX_IMAGES : in->cnt;
    out->cnt = cnt;
    for (i = 0; i < cnt; i++) {
        out->path[i] = in->path[i];
        out->pos[i].start_x = (float)in->screen_width * i / cnt;
        out->pos[i].end_x = (float)in->screen_width * (i + 1) / cnt;
        out->pos[i].start_y = 0;
        out->pos[i].end_y = (float)in->screen_height;
    }
    STUB_LOG(TAG, "layout of %d photos on %dx%d", cnt, in->screen_width, in->screen_height);
}
