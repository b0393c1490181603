/*
 * Asks a remote program-guide interface, over a TVServiceAPIConnection, for the program currently
 * on a service. The constructor stores the connection and waits for the interface.
 * GetPresentProgram then marshals its call through a MarshalHelperProxy, pushing a result slot,
 * the service id and an out ProgramData.
 */
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.Interface;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class ServiceGuide : TVSDisposable, IServiceGuide
    {
        TVServiceAPIConnection tvsConnection = null;

        private string interfaceName = "com.quavilor.IServiceGuide";

        internal ServiceGuide(TVServiceAPIConnection pTVSConnection)
        {
            this.tvsConnection = pTVSConnection;

            this.tvsConnection.WaitForCreateInterface(this.interfaceName);

            Logger.Debug("ServiceGuide -> interface ready");
        }

        /// <summary>
        /// Values are implicit, 0 to 19 in order, and GetPresentProgram sends 6. Adding or moving a
        /// member above it changes the code sent.
        /// </summary>
        internal enum FunctionCode
        {
            GetSplitProgramList,          /*  0 */
            GetProgramList,               /*  1 */
            GetProgramList2,              /*  2 */
            GetProgram,                   /*  3 */
            GetProgram4,                  /*  4 */
            GetProgram5,                  /*  5 */
            GetPresentProgram,            /*  6 */
            GetGenreList,                 /*  7 */
            SwapPrograms,                 /*  8 */
            CheckProgramExists,           /*  9 */
            GetBarkerChannel,             /* 10 */
            GetSimulcastInfo,             /* 11 */
            GetProgramListByGenre,        /* 12 */
            CheckServiceInGroup,          /* 13 */
            SetEPGDynamicUpdateEventFocusRange, /* 14 */
	        GetProgramList4,                   /* 15 */
            SaveProgramData,              /* 16 */
            AddProgramData,               /* 17 */
            GetGenreForCurrentService,    /* 18 */
            GetServicesInGroup,           /* 19 */
        };

        public unsafe int GetPresentProgram (ulong serviceId, ProgramData program)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            // Unlike the ServiceDataAux queries, no profile or sub id is pushed here, so the
            // service id follows the result slot directly.
            helper.PushIn(serviceId);

            // The caller's ProgramData is the out target and is filled in place.
            helper.PushOut(program);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "GetPresentProgram", (int)FunctionCode.GetPresentProgram, false))
            {
                Logger.Error($"Fail: Run(serviceId={serviceId}) rtn={rtn}");
                rtn = -1;
            }

            helper.Destroy();

            // Logged after Destroy on both paths, so on failure this line reports rtn=-1 after the
            // error line above.
            Logger.Info($"Run(serviceId={serviceId}) returned: rtn={rtn}");

            return rtn;
        }
    }
}
