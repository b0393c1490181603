/*
 * Plays looping background music through a native media player reached by interop calls, with
 * `m_player` and `IsRunning` as the shared state. `Create` runs a fixed chain: create the player,
 * set the URI, set the volume, enable looping, prepare, then start. It stops at the first step
 * that returns false and marks the music running only when every step passed. `Destroy` undoes
 * this with stop, unprepare and destroy, then clears the handle and the flag. A step counts as
 * passed when its interop call returned without throwing; the integer codes the calls return play
 * no part in the result.
 */
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// Wizard BGM Class
    /// </summary>
    sealed internal class WizardBackgroundMusic : Singleton<WizardBackgroundMusic>
    {
        /// <summary>
        /// Native player handle; zero means no player exists. `CreatePlayer` fills it through the
        /// `out` argument, and `Destroy` resets it to zero.
        /// </summary>
        private IntPtr m_player = IntPtr.Zero;
        private bool Loop = false;
        /// <summary>
        /// Set only after the whole `Create` chain succeeds, and cleared by `Destroy`; it decides
        /// whether `Create` builds a player at all.
        /// </summary>
        private bool IsRunning = false;

        /// <summary>
        /// Create BGM
        /// </summary>
        public bool Create(string bgmPath)
        {
            FSLogger.Info($"bgmPath:{bgmPath} IsRunning:{IsRunning}");
            // A second `Create` while running returns true without touching the player, so its
            // `bgmPath` is ignored until `Destroy` has run.
            if (IsRunning)
            {
                return true;
            }
            // URI, volume and looping are set before prepare and start. If a step fails,
            // `IsRunning` stays false, so the next `Create` runs the chain again from
            // `CreatePlayer`.
            if (false == CreatePlayer())
                return false;
            if (false == SetMusicFilename(bgmPath))
                return false;
            if (false == SetMusicVolume())
                return false;
            if (false == SetLooping())
                return false;
            if (false == PreparePlayer())
                return false;
            if (false == StartPlayer())
                return false;

            IsRunning = true;
            return true;
        }

        /// <summary>
        /// Destroy BGM: stops the music and releases the player, so a later Create starts it again.
        /// </summary>
        public void Destroy()
        {
            FSLogger.Info($"IsRunning:{IsRunning}");
            // Runs whether or not `IsRunning` is set; each helper logs and returns false on its
            // own trouble, and `Destroy` ignores those results.
            StopPlayer();
            UnpreparePlayer();
            DestroyPlayer();
            // Zeroing the handle makes the guarded helpers (set URI, prepare, unprepare, destroy)
            // return false until a new player is created.
            m_player = IntPtr.Zero;
            IsRunning = false;
        }

        /// <summary>
        /// Player Create
        /// </summary>
        private bool CreatePlayer()
        {
            int Error = 0;
            try
            {
                // The native call writes the new handle into `m_player` through `out`; it is the
                // only place the handle is assigned a non-zero value.
                Error = Interop.MMPlayerAPI.player_create(out m_player);
            }
            catch (Exception e)
            {
                FSLogger.Error($"exception: {e}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Player Set URI
        /// </summary>
        private bool SetMusicFilename(string bgmPath)
        {
            // Guards against using a handle that was never created or was cleared by `Destroy`.
            if (IntPtr.Zero == m_player)
            {
                FSLogger.Error("m_player is NULL");
                return false;
            }

            int Error = 0;
            try
            {
                Error = Interop.MMPlayerAPI.player_set_uri(m_player, bgmPath);
            }
            catch (Exception e)
            {
                FSLogger.Error($"exception: {e}");
                return false;
            }
            FSLogger.Info($"player_set_uri OK");
            return true;
        }

        /// <summary>
        /// Player Prepare
        /// </summary>
        private bool PreparePlayer()
        {
            if (IntPtr.Zero == m_player)
            {
                FSLogger.Error("m_player is NULL");
                return false;
            }

            int Error = 0;
            try
            {
                Error = Interop.MMPlayerAPI.player_prepare(m_player);
            }
            catch (Exception e)
            {
                FSLogger.Error($"exception: {e}");
                return false;
            }
            FSLogger.Info($"player_prepare OK");
            return true;
        }

        /// <summary>
        /// Player unprepare
        /// </summary>
        private bool UnpreparePlayer()
        {
            if (IntPtr.Zero == m_player)
            {
                FSLogger.Error("m_player is NULL");
                return false;
            }

            int Error = 0;
            try
            {
                Error = Interop.MMPlayerAPI.player_unprepare(m_player);
            }
            catch (Exception e)
            {
                FSLogger.Error($"exception: {e}");
                return false;
            }
            FSLogger.Info($"player_unprepare OK");
            return true;
        }

        /// <summary>
        /// Player Destroy
        /// </summary>
        private bool DestroyPlayer()
        {
            if (IntPtr.Zero == m_player)
            {
                FSLogger.Error("m_player is NULL");
                return false;
            }

            int Error = 0;
            try
            {
                Error = Interop.MMPlayerAPI.player_destroy(m_player);
            }
            catch (Exception e)
            {
                FSLogger.Error($"exception: {e}");
                return false;
            }
            FSLogger.Info($"player_destroy OK");
            return true;
        }

        /// <summary>
        /// Player Start
        /// </summary>
        private bool StartPlayer()
        {
            int Error = 0;
            try
            {
                Error = Interop.MMPlayerAPI.player_start(m_player);
            }
            catch (Exception e)
            {
                FSLogger.Error($"exception: {e}");
                return false;
            }
            FSLogger.Info($"player_start OK");
            return true;
        }

        /// <summary>
        /// Player Stop
        /// </summary>
        private bool StopPlayer()
        {
            int Error = 0;
            try
            {
                Error = Interop.MMPlayerAPI.player_stop(m_player);
            }
            catch (Exception e)
            {
                FSLogger.Error($"exception: {e}");
                return false;
            }
            FSLogger.Info($"player_stop OK");
            return true;
        }

        /// <summary>
        /// Set Music Volume
        /// </summary>
        private bool SetMusicVolume()
        {
            int Error = 0;
            try
            {
                // Passes 0.7 as both the left and the right channel volume.
                Error = Interop.MMPlayerAPI.player_set_volume(m_player, 0.7f, 0.7f);
            }
            catch (Exception e)
            {
                FSLogger.Error($"exception: {e}");
                return false;
            }
            FSLogger.Info($"player_set_volume OK");

            // Logs the player state after the volume change, as a trace of where the setup chain
            // has reached.
            PrintPlayerState();
            return true;
        }

        /// <summary>
        /// Set Looping
        /// </summary>
        private bool SetLooping()
        {
            int Error = 0;
            try
            {
                // Looping makes the track restart when it ends, so one `Create` keeps music
                // playing until `Destroy`.
                Error = Interop.MMPlayerAPI.player_set_looping(m_player, true);
            }
            catch (Exception e)
            {
                FSLogger.Error($"exception: {e}");
                return false;
            }
            FSLogger.Info($"player_set_looping OK");

            PrintPlayerState();
            return true;
        }

        /// <summary>
        /// Player State
        /// </summary>
        private void PrintPlayerState()
        {
            // Starts as `PLAYER_STATE_NONE`, so the log shows that value if `player_get_state`
            // throws.
            Interop.MMPlayerAPI.PlayerState state = Interop.MMPlayerAPI.PlayerState.PLAYER_STATE_NONE;
            int Error = 0;
            try
            {
                Error = Interop.MMPlayerAPI.player_get_state(m_player, out state);
            }
            catch (Exception e)
            {
                FSLogger.Error($"exception: {e}");
            }
            // Logged even after a caught exception; the message text is the same for every call
            // site.
            FSLogger.Info($"[BGM] Player create successfully! Player State = {state}");
        }
    }
}
