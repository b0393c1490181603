/* Stand-in for the multiview control library (libcapi-multiview-tv): a handle keeps the connected mobile's type and
 * size and the registered change callbacks (nothing here changes the mode or the layout, so they are only kept).
 * The mode reads MVModeOff, the yes/no questions no; an app or layout id never given reads RETURN_VALUE_IS_EMPTY. */
#include "stub.h"

#define RETURN_OK 0
#define RETURN_ERROR (-1)
#define RETURN_INVALID_PARAMETER (-2)
#define RETURN_VALUE_IS_EMPTY (-3)
#define MV_MODE_OFF 1
#define MAX_CB 16

typedef struct {
    char *app_id;
    char *mobile_type;
    int width, height;
    void *mode_cb[MAX_CB];
    void *layout_cb[MAX_CB];
} multiview_s;

void *multiview_api_create(const char *app_id)
{
    multiview_s *mv = calloc(1, sizeof *mv);
    mv->app_id = strdup(app_id ? app_id : "");
    return mv;
}

void multiview_api_destroy(multiview_s *mv)
{
    if (!mv)
        return;
    free(mv->app_id);
    free(mv->mobile_type);
    free(mv);
}

static int answer_no(multiview_s *mv, int *ret)
{
    if (!mv || !ret)
        return RETURN_INVALID_PARAMETER;
    *ret = 0;
    return RETURN_OK;
}

int multiview_api_is_fullscreen_app_support_multiview(multiview_s *mv, const char *app, int *ret) { return answer_no(mv, ret); }
int multiview_api_is_layout_control_mode(multiview_s *mv, const char *layout, int *ret) { return answer_no(mv, ret); }
int multiview_api_is_layout_pip_mode(multiview_s *mv, const char *layout, int *ret) { return answer_no(mv, ret); }
int multiview_api_is_mobile_fullview(multiview_s *mv, const char *layout, int *ret) { return answer_no(mv, ret); }
int multiview_api_is_mobile_fullview_in_pip_mode(multiview_s *mv, const char *layout, int *ret) { return answer_no(mv, ret); }
int multiview_api_get_entry_point(multiview_s *mv, int *ret) { return answer_no(mv, ret); }

int multiview_api_get_mode(multiview_s *mv, int *mode)
{
    if (!mv || !mode)
        return RETURN_INVALID_PARAMETER;
    *mode = MV_MODE_OFF;
    return RETURN_OK;
}

/* An out string: a malloc'd copy that the caller frees, or NULL when there is none. */
static int answer_str(multiview_s *mv, char **ret, const char *value)
{
    if (!mv || !ret)
        return RETURN_INVALID_PARAMETER;
    *ret = value ? strdup(value) : NULL;
    return value ? RETURN_OK : RETURN_VALUE_IS_EMPTY;
}

int multiview_api_get_offappid(multiview_s *mv, char **ret) { return answer_str(mv, ret, NULL); }
int multiview_api_get_focused_appid(multiview_s *mv, char **ret) { return answer_str(mv, ret, NULL); }
int multiview_api_get_current_layout_id(multiview_s *mv, char **ret) { return answer_str(mv, ret, NULL); }
int multiview_api_get_next_layout_id(multiview_s *mv, char **ret) { return answer_str(mv, ret, NULL); }
int multiview_api_get_connected_mobile_type(multiview_s *mv, char **ret) { return answer_str(mv, ret, mv ? mv->mobile_type : NULL); }

int multiview_api_set_connected_mobile_size(multiview_s *mv, const char *type, int width, int height)
{
    if (!mv)
        return RETURN_INVALID_PARAMETER;
    free(mv->mobile_type);
    mv->mobile_type = type ? strdup(type) : NULL;
    mv->width = width;
    mv->height = height;
    return RETURN_OK;
}

int multiview_api_get_connected_mobile_size(multiview_s *mv, int *width, int *height)
{
    if (!mv || !width || !height)
        return RETURN_INVALID_PARAMETER;
    *width = mv->width;
    *height = mv->height;
    return RETURN_OK;
}

static int add_cb(multiview_s *mv, void **list, void *cb)
{
    int i;
    if (!mv || !cb)
        return RETURN_INVALID_PARAMETER;
    for (i = 0; i < MAX_CB; i++)
        if (!list[i]) {
            list[i] = cb;
            return RETURN_OK;
        }
    return RETURN_ERROR;
}

static int remove_cb(multiview_s *mv, void **list, void *cb)
{
    int i;
    if (!mv || !cb)
        return RETURN_INVALID_PARAMETER;
    for (i = 0; i < MAX_CB; i++)
        if (list[i] == cb) {
            list[i] = NULL;
            return RETURN_OK;
        }
    return RETURN_ERROR;
}

int multiview_api_add_mode_changed_cb(multiview_s *mv, void *cb, void *user) { return add_cb(mv, mv ? mv->mode_cb : NULL, cb); }
int multiview_api_remove_mode_changed_cb(multiview_s *mv, void *cb) { return remove_cb(mv, mv ? mv->mode_cb : NULL, cb); }
int multiview_api_add_layout_changed_cb(multiview_s *mv, void *cb, void *user) { return add_cb(mv, mv ? mv->layout_cb : NULL, cb); }
int multiview_api_remove_layout_changed_cb(multiview_s *mv, void *cb) { return remove_cb(mv, mv ? mv->layout_cb : NULL, cb); }
