/*
 * Exposes a remote service-list interface through IService. Each public method fills a fresh
 * MarshalHelperProxy with a status slot and its arguments, then runs one named remote function
 * over the shared TVServiceAPIConnection and returns the int status it gets back. Every method
 * pushes the status slot first and then its inputs and outputs in a fixed order, so that order is
 * part of each call's contract. If Run fails, the status is forced to -1 and values the caller
 * sees stay as they were. The proxy is destroyed on both the success and the failure path.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    /// <summary>
    /// The connection is handed in by whoever constructs this object and is only stored here. Every
    /// method shares it for its remote calls.
    /// </summary>
    internal class Service : TVSDisposable, IService
    {
        /// <summary>
        /// Members take consecutive values from 0, and each method sends its member cast to int
        /// alongside the function name. For example, InsertServiceList is 5, ReorderDigitalServices
        /// is 17 and NotifyServiceListUpdateByApp is 37. Inserting or reordering members shifts
        /// every later code.
        /// </summary>
        internal enum FunctionCode
        {
            FindServiceList = 0, FindService, GetServiceCount, UpdateService, UpdateServiceList,
            InsertServiceList, GetFavorites, UpdateFavorites, MoveFavorites, CopyServiceList,
            ReorderServiceList, DeleteServiceList, GetProviderList, GetBouquets, GetBouquetCount,
            GetBouquetName, GetServiceBouquets, ReorderDigitalServices, SaveMemoryDB, SetBank,
            RemoveBank, GetBankS, SetCountries, GetCountries, SetHotelGenre,
            RemoveHotelGenre, GetHotelGenres, RestoreService, RestoreServiceList, FetchFavorites,
            SetHotelLanguages, GetHotelLanguages, ReorderTVPlusServices, GetBouquetsSorted, SetHotelLanguagesForServices,
            SetHotelGenresForServices, VerifyGenre, NotifyServiceListUpdateByApp, AddBouquet, DeleteBouquet,
            AddBouquet_2, GetBouquets_2, GetBouquetCount_2
        };

        /// <summary>
        /// Set once by the constructor and passed to every Run call.
        /// </summary>
        private TVServiceAPIConnection tvsConnection = null;
        /// <summary>
        /// The same name is used for the constructor's wait and for every Run, so all calls address
        /// one interface.
        /// </summary>
        private string interfaceName = "com.quavilor.IService";

        internal Service(TVServiceAPIConnection pTVSConnection)
        {
            tvsConnection = pTVSConnection;
            // Runs before the constructor returns, so any method called on this object comes after
            // this wait on the connection.
            tvsConnection.WaitForCreateInterface(interfaceName);
            Logger.Debug("Service -> interface ready");
        }

        public unsafe int FindServiceList(CriteriaHelper criteria, ref List<ServiceData> services)
        {
            int retVal = -1;
            // A fresh list is the out target, so the caller's list is replaced only after a
            // successful Run.
            List<ServiceData> _services = new List<ServiceData>();
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            // The wrapper holds the address of the local retVal. The pointer stays valid because
            // Destroy and the return both happen inside this frame.
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            _marshal.PushIn(criteria);
            _marshal.PushOut(_services);
            // Pushes happen in this order: status, criteria, result list.
            if(_marshal.Run(tvsConnection, interfaceName, "FindServiceList", (int)FunctionCode.FindServiceList, false) == false)
            {
                // retVal is logged as it stands after Run, then overwritten with -1 so callers
                // always see -1 for a failed transport.
                Logger.Error("Fail: Run() rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            // Reached only on success. On failure the goto skips this line and the caller's ref
            // argument keeps its previous list.
            services = _services;
            Logger.Info("Run() returned: rtn=" + retVal + " services.Count=" + services.Count);
        // Shared exit for both paths, so the proxy is always destroyed before returning.
        END:
            _marshal.Destroy();
            return retVal;
        }

        public unsafe int FindService(CriteriaHelper criteria, ServiceData service, bool onlyStored)
        {
            int retVal = -1;
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            _marshal.PushIn(criteria);
            // service is registered as an out value but never reassigned here. Any result can only
            // reach the caller through the object passed in.
            _marshal.PushOut(service);
            // onlyStored is pushed after the out slot, matching the position the remote function
            // expects.
            _marshal.PushIn(onlyStored);
            if(_marshal.Run(tvsConnection, interfaceName, "FindService", (int)FunctionCode.FindService, false) == false)
            {
                Logger.Error("Fail: Run(onlyStored=" + onlyStored + ") rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            Logger.Info("Run(onlyStored=" + onlyStored + ") returned: rtn=" + retVal);
        END:
            _marshal.Destroy();
            return retVal;
        }

        public unsafe int GetServiceCount(CriteriaHelper criteria,  ref int Count)
        {
            int retVal = -1;
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            _marshal.PushIn(criteria);
            int _Count = 0;
            // _Count is an int, and the wrapper's type comes from retVal, which is also int, so
            // both slots are described the same way.
            _marshal.PushOut(new ValueWrapper(&_Count, retVal.GetType()));
            if(_marshal.Run(tvsConnection, interfaceName, "GetServiceCount", (int)FunctionCode.GetServiceCount, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            // Count is copied only on success. For example, if Run fails, a caller who passed
            // Count = 7 still has 7, and the method returns -1.
            Count = _Count;
            Logger.Info("Run() returned: Count=" + Count + ", rtn=" + retVal);
        END:
            _marshal.Destroy();
            return retVal;
        }

        public unsafe int InsertServiceList(List<ServiceData> services)
        {
            // services.Count is read before any proxy exists, so a null list throws
            // NullReferenceException without making a remote call.
            Logger.Debug("services.Count=" + services.Count);
            int retVal = -1;
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            // The whole list goes across as a single input, and the method reports only a status.
            _marshal.PushIn(services);
            if(_marshal.Run(tvsConnection, interfaceName, "InsertServiceList", (int)FunctionCode.InsertServiceList, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            Logger.Info("Run() returned: rtn=" + retVal);
        END:
            _marshal.Destroy();
            return retVal;
        }

        public unsafe int DeleteServiceList(CriteriaHelper criteria, bool forceDelete)
        {
            int retVal = -1;
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            _marshal.PushIn(criteria);
            // Besides the status there is no output. forceDelete is passed through as the second
            // input.
            _marshal.PushIn(forceDelete);
            if(_marshal.Run(tvsConnection, interfaceName, "DeleteServiceList", (int)FunctionCode.DeleteServiceList, false) == false)
            {
                Logger.Error("Fail: Run(forceDelete=" + forceDelete + ") rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            Logger.Info("Run(forceDelete=" + forceDelete + ") returned: rtn=" + retVal);
        END:
            _marshal.Destroy();
            return retVal;
        }

        public unsafe int UpdateServiceList(List<ServiceData> services)
        {
            // As in InsertServiceList, a null list fails here before anything is marshalled.
            Logger.Debug("services.Count=" + services.Count);
            int retVal = -1;
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            _marshal.PushIn(services);
            // Logged only on the path that reaches Run.
            Logger.Debug("before run");
            if (_marshal.Run(tvsConnection, interfaceName, "UpdateServiceList", (int)FunctionCode.UpdateServiceList, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            Logger.Info("Run() returned: rtn=" + retVal);
        END:
            Logger.Debug("after run");
            _marshal.Destroy();
            return retVal;
        }

        public unsafe int GetFavorites(ulong serviceId, ref Dictionary<byte, bool> favorites)
        {
            Logger.Debug("serviceId=" + serviceId);
            int retVal = -1;
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            _marshal.PushIn(serviceId);
            // Favorites come back keyed by byte. A new dictionary is used so the caller's one is
            // replaced only on success.
            Dictionary<byte, bool> _favorites = new Dictionary<byte, bool>();
            _marshal.PushOut(_favorites);
            if(_marshal.Run(tvsConnection, interfaceName, "GetFavorites", (int)FunctionCode.GetFavorites, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            // On a failed Run this assignment is skipped and the caller's dictionary reference is
            // unchanged.
            favorites = _favorites;
            Logger.Info("Run() returned: rtn=" + retVal + " favorites.Count=" + favorites.Count);
        END:
            _marshal.Destroy();
            return retVal;
        }

        public unsafe int GetProviderList(CriteriaHelper criteria, ref List<ServiceProvider> providers)
        {
            Logger.Debug("");
            int retVal = -1;
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            _marshal.PushIn(criteria);
            // The provider list follows the same replace-on-success rule as the other list
            // outputs.
            List<ServiceProvider> _providers = new List<ServiceProvider>();
            _marshal.PushOut(_providers);
            if(_marshal.Run(tvsConnection, interfaceName, "GetProviderList", (int)FunctionCode.GetProviderList, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            providers = _providers;
            Logger.Info("Run() returned: rtn=" + retVal + " providers.Count=" + providers.Count);
        END:
            _marshal.Destroy();
            return retVal;
        }

        public unsafe int CopyServiceList(Dictionary<ulong, ushort> services)
        {
            Logger.Debug("services.Count=" + services.Count);
            int retVal = -1;
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            // The ulong-to-ushort dictionary is sent as one input, and only the status returns.
            _marshal.PushIn(services);
            if(_marshal.Run(tvsConnection, interfaceName, "CopyServiceList", (int)FunctionCode.CopyServiceList, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            Logger.Info("Run() returned: rtn=" + retVal);
        END:
            _marshal.Destroy();
            return retVal;
        }

        public unsafe int ReorderDigitalServices(TvMode tvMode, ushort startMajor)
        {
            Logger.Debug("tvMode=" + tvMode + ", startMajor=" + startMajor);
            int retVal = -1;
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            // tvMode goes before startMajor, and the remote side reads them in that order.
            _marshal.PushIn(tvMode);
            _marshal.PushIn(startMajor);
            if(_marshal.Run(tvsConnection, interfaceName, "ReorderDigitalServices", (int)FunctionCode.ReorderDigitalServices, false) == false)
            {
                Logger.Error("Fail: Run(tvMode=" + tvMode + ", startMajor=" + startMajor + ") rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            Logger.Info("Run(tvMode=" + tvMode + ", startMajor=" + startMajor + ") returned: rtn=" + retVal);
        END:
            _marshal.Destroy();
            return retVal;
        }

        public unsafe int UpdateFavorites(List<Tuple<ulong, bool>> services, byte fav)
        {
            // A null services list throws here, before the proxy is created.
            Logger.Debug("services.Count=" + services.Count + " fav=" + fav);
            int retVal = -1;
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            // Each tuple pairs a ulong with a bool. The list is pushed before fav.
            _marshal.PushIn(services);
            _marshal.PushIn(fav);
            if(_marshal.Run(tvsConnection, interfaceName, "UpdateFavorites", (int)FunctionCode.UpdateFavorites, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            Logger.Info("Run() returned: rtn=" + retVal);
        END:
            _marshal.Destroy();
            return retVal;
        }

        public unsafe int MoveFavorites(List<ulong> services, int targetPos, byte fav, TvMode tvMode)
        {
            // A null services list throws while this message is built, before any marshalling.
            Logger.Debug("services.Count=" + services.Count + ", targetPos=" + targetPos + ", fav=" +
                         fav + ", tvMode=" + tvMode);
            int retVal = -1;
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            // Four inputs are pushed in sequence: services, targetPos, fav, tvMode. Changing that
            // sequence changes which value the remote side reads in each position.
            _marshal.PushIn(services);
            _marshal.PushIn(targetPos);
            _marshal.PushIn(fav);
            _marshal.PushIn(tvMode);
            if(_marshal.Run(tvsConnection, interfaceName, "MoveFavorites", (int)FunctionCode.MoveFavorites, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            Logger.Info("Run() returned: rtn=" + retVal);
        END:
            _marshal.Destroy();
            return retVal;
        }

        public unsafe int NotifyServiceListUpdateByApp()
        {
            Logger.Debug("");
            int retVal = -1;
            MarshalHelperProxy _marshal = new MarshalHelperProxy();
            // Only the status slot is pushed, so the remote call carries no arguments apart from
            // its name and function code.
            _marshal.PushOut(new ValueWrapper(&retVal, retVal.GetType()));
            if(_marshal.Run(tvsConnection, interfaceName, "NotifyServiceListUpdateByApp", (int)FunctionCode.NotifyServiceListUpdateByApp, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + retVal);
                retVal = -1;
                goto END;
            }
            Logger.Info("Run() returned: rtn=" + retVal);
        END:
            _marshal.Destroy();
            return retVal;
        }
    }
}
