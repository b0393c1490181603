/* Stand-in for the media player library the wizard's background music uses (libmmplayer-api.so): a handle keeps the
 * uri, volume and looping it is given; nothing here plays sound. Every call returns 0, which the wizard does not check;
 * the state reads 0 (the wizard's PLAYER_STATE_NONE), since no file gives the player's state numbers. */
#include "stub.h"

typedef struct {
    char *uri;
    float left, right;
    int looping;
} player_s;

int player_create(player_s **player)
{
    *player = calloc(1, sizeof **player);
    return 0;
}

int player_set_uri(player_s *player, const char *uri)
{
    if (player) {
        free(player->uri);
        player->uri = strdup(uri ? uri : "");
    }
    return 0;
}

int player_prepare(player_s *player) { return 0; }

int player_unprepare(player_s *player) { return 0; }

int player_destroy(player_s *player)
{
    if (player) {
        free(player->uri);
        free(player);
    }
    return 0;
}

int player_start(player_s *player)
{
    STUB_LOG("MMPLAYER", "start %s", player && player->uri ? player->uri : "");
    return 0;
}

int player_stop(player_s *player) { return 0; }

int player_set_volume(player_s *player, float left, float right)
{
    if (player) {
        player->left = left;
        player->right = right;
    }
    return 0;
}

int player_set_looping(player_s *player, int looping)
{
    if (player)
        player->looping = looping;
    return 0;
}

int player_get_state(player_s *player, int *state)
{
    *state = 0;
    return 0;
}
