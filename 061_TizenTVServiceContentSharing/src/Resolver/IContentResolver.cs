/*
 * Declares the resolver contract: Insert, Query, Update, Delete, Refresh and CopyTo each return a
 * Request handle, which is later passed to GetResponseInfo or CancelRequest.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.ContentSharing.Common;

namespace Tizen.TV.Service.ContentSharing.Resolver
{
    /// <summary>
    /// A client of CoSS: the requests on the content providers' tables and what CoSS knows.
    /// </summary>
    public interface IContentResolver : IDisposable
    {
        void GetContentSharingFrameworkInfo(out ContentSharingFrameworkInfo cossInfo);

        void GetContentProviderInfo(out ContentProviderInfo cpInfo);

        void SetUserConfigurationInfo(UserConfigurationInfo configurationInfo);

        Request Insert(SqlInsert sql);

        Request Query(SqlQuery sql);

        Request Update(SqlUpdate sql);

        Request Delete(SqlDelete sql);

        Request Refresh(SqlRefresh sql);

        Request CopyTo(SqlCopyTo sql);

        /// <summary>
        /// Takes the Request returned by one of the table requests above, matched by its RequestID.
        /// </summary>
        void GetResponseInfo(Request request, out ResponseInfo responseInfo);

        void CancelRequest(List<Request> requestList = null);
    }
}
