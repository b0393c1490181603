/*
 * Caches one access token per client ID for the signed-in account, refreshes or re-issues it on a
 * background task, and persists the cache to a per-account JSON file. GetSAccessToken returns null
 * when not logged in; otherwise it registers a per-client ManualResetEvent, calls Update and
 * blocks on that event, the cancellation handle or a timeout. Update resets the event, and a
 * Task.Run body picks a path: keep a still-valid token, refresh with the stored refresh token, or
 * fetch an auth code and exchange it. The finally block always sets the event again. Both lookups
 * and writes touch the shared tokenInfo dictionary under tokenlock, and every change to it is
 * followed by SaveSAccessToken.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Text.Json;
using System.Web;
using Tizen.Applications;
using Tizen.TV.System.Config;

namespace Tizen.TV.Service.CoBA.Common.HttpRequest
{
    /// <summary>
    /// SATManager
    /// </summary>
    internal class SATManager : Singleton<SATManager>
    {
        // Thread 타임아웃 (ms)
        private const int TIMEOUT = 30000;
        private const string FILE_NAME = ".TokenCache.";
        /// <summary>
        /// Cache file path for the current account: prefix, fixed name and guid are joined with no
        /// separator added, so the prefix itself must end with one; a change of guid switches to a
        /// different file.
        /// </summary>
        private string TokenPath
        {
            get
            {
                return $"{tokenPathPre}{FILE_NAME}{guid}";
            }
        }
        /// <summary>
        /// One event per client ID, created signaled; signaled means no fetch is running, reset
        /// means a background update is in flight and callers wait on it.
        /// </summary>
        private Dictionary<string, ManualResetEvent> working = new Dictionary<string, ManualResetEvent>();
        /// <summary>
        /// In-memory token cache keyed by client ID; read and written under tokenlock and mirrored
        /// to TokenPath by SaveSAccessToken.
        /// </summary>
        private Dictionary<string, TokenInfo> tokenInfo = new Dictionary<string, TokenInfo>();
        /// <summary>
        /// Account ID whose cache is currently loaded; it starts empty, so the first update that
        /// sees a different ID clears memory and loads that account's file.
        /// </summary>
        private string guid = "";
        /// <summary>
        /// Set by Reset(); the next background update clears every token and the cache file, then
        /// lowers the flag.
        /// </summary>
        private bool resetFlag = false;
        /// <summary>
        /// Directory prefix for TokenPath, fixed once in the constructor.
        /// </summary>
        private string tokenPathPre = null;
        /// <summary>
        /// Guards the working dictionary and the check-and-reset of its events.
        /// </summary>
        private object workinglock = new object();
        /// <summary>
        /// Guards the tokenInfo dictionary and its replacement.
        /// </summary>
        private object tokenlock = new object();

        /// <summary>
        /// SATManager 생성자
        /// </summary>
        private SATManager()
        {
            // /tmp 는 읽기전용일 수 있으므로, 재부팅 후에도 유지되는 app data 경로에 tokenCache 파일을 만든다.
            try
            {
                // Prefer the running application's data directory; without a current application,
                // or if reading it throws, the fixed shared path is used.
                if (Applications.Application.Current != null)
                {
                    tokenPathPre = Applications.Application.Current.DirectoryInfo.Data;  // opt/usr/home/ 이하 data=shared/data
                }
                else
                {
                    tokenPathPre = "/home/owner/share/tmp/";
                }
            }
            catch (Exception e)
            {
                // Any failure while reading the application directory is only logged, and the
                // fallback path is used so TokenPath is never built from null.
                FSLogger.Error(e);
                tokenPathPre = "/home/owner/share/tmp/";
            }
        }

        /// <summary>
        /// SAT를 리셋시킴
        /// </summary>
        /// <param name="clientID">재발급 받을 ClientID</param>
        /// <returns>성공여부</returns>
        public bool Reset(string clientID) 
        {
            // Only marks an entry already in memory; the flag takes effect in the next background
            // update, which removes the entry and goes the auth-code way.
            lock (tokenlock)
            {
                if (tokenInfo.ContainsKey(clientID))
                {
                    tokenInfo[clientID].Reset = true;
                }
            }
            
            // Returns true whether or not the client had a cached token.
            return true;
        }

        /// <summary>
        /// SAT를 모두 리셋
        /// </summary>
        public void Reset() 
        {
            // Only raises the flag; nothing is cleared until the next Update task runs.
            resetFlag = true;
        }

        /// <summary>
        /// 로그인되어 있으면 SAT를 가져오고 여부에 상관없이 SAT를 재발급받도록 요청함
        /// </summary>
        /// <param name="clientID">SAT를 발급받을 클라이언트 아이디</param>
        /// <param name="ct"></param>
        /// <returns>SAT, 로그인 상태가 아니면 null을 리턴</returns>
        /// <exception cref="SATException"></exception>
        public TokenInfo GetSAccessToken(string clientID, CancellationToken ct)
        {
            // Login 상태 확인
            if (!SsoUtil.GetLoginStatus())
            {
                // A logged-out state returns null before any event is registered or any request is
                // made.
                FSLogger.Info("IsLogin is false");
                return null;
            }
            
            // Checked before registration so a cancelled caller never starts a fetch.
            ct.ThrowIfCancellationRequested();
            
            // SAT가 발급받기 시작함을 working에 등록
            lock (workinglock)
            {
                // The event is created once per client and reused by all later calls; it starts
                // signaled so the first Update is allowed to begin a fetch.
                if (!working.ContainsKey(clientID))
                {
                    working.Add(clientID, new ManualResetEvent(true));
                }
            }
            
            // 혹시 SAT 발급이 걸리는 경우가 생길수 있으니 아래 대기는 CancellationToken의 WaitHandle도 함께 기다림.
            // Cancelling releases only this waiter at once, and the event shared by other callers
            // stays as it is. The wait is then followed by ThrowIfCancellationRequested, so a
            // cancelled caller gets OperationCanceledException and not a stale token.
            
            // SAT를 재발급받도록 요청함
            Update(clientID, ct);

            // SAT 발급이 실패하더라도 무조건 signal이 옴. 하지만 예외가 생길 수 있으니 TIMEOUT을 설정하고 TIMEOUT 이내에 SAT가 도착하지 않으면
            // HttpNetworkManager 내 Send()에서 TIMEOUT 걸려서 SAT를 한번 더 요청할테니 악순환이 발생할 수 있음
            if (WaitHandle.WaitAny(new WaitHandle[] { working[clientID], ct.WaitHandle }, TIMEOUT) != WaitHandle.WaitTimeout)
            {
                // WaitAny returned because the event was set or the token was cancelled;
                // cancellation is checked first so that a cancelled wait throws instead of reading
                // the cache.
                ct.ThrowIfCancellationRequested();
                // After a signal the entry exists only if the background task stored or kept one;
                // a failed refresh or exchange leaves no entry and ends in the SATException below.
                if (tokenInfo != null && tokenInfo.ContainsKey(clientID))
                {
                    // The returned TokenInfo is the object held in the dictionary, so a later
                    // refresh-token update changes its fields in place.
                    if (tokenInfo.TryGetValue(clientID, out TokenInfo value))
                    {
                        FSLogger.Error("got sat");
                        return value;
                    }
                }
                
                // signal에 의해 프로세스가 반환되고 SAT가 가져와지지 않은 경우
                throw new SATException("failed to get sat");
            }
            else
            {
                // TIMEOUT 내에 SAT가 도착하지 않은 경우
                // 이유는 SATManager.UpdateSAccessTokenAsync 참고
                throw new SATException("sat time out");
            }
        }

        /// <summary>
        /// 액세스 토큰을 갱신한다.
        /// </summary>
        private void Update(string clientID, CancellationToken ct)
        {
            // Starts at most one background fetch per client; later callers see the event already
            // reset and just wait on the running fetch.
            FSLogger.Info("Update");
            
            lock (workinglock)
            {
                // A zero-timeout WaitOne tests the signaled state; unsignaled means a fetch is
                // already running, so this call returns and the caller waits on that fetch.
                if (!working[clientID].WaitOne(0))
                {
                    FSLogger.Info("already working. skip");
                    return;
                }
                
                ct.ThrowIfCancellationRequested();
                FSLogger.Info("start update sat");
                // Reset inside the same lock as the check, so two callers cannot both find the
                // event signaled and both start a fetch.
                working[clientID].Reset();
            }
            
            // The fetch runs off the caller's thread; the caller learns it finished only through
            // the event set in finally.
            Task.Run(async () =>
                {
                    try
                    {
                        ct.ThrowIfCancellationRequested();
                        
                        // Reset이 요청된 경우 reset 수행
                        if (resetFlag) 
                        {
                            // A global reset empties memory and deletes the current account's file
                            // before anything else is read.
                            ClearSAccessToken();
                            resetFlag = false;
                        }
                        
                        string currentGuid = Service.Sso.Sso.GetGuid();
                        if (!String.Equals(guid, currentGuid))
                        {
                            // Clear runs while guid still holds the old account ID, so the old
                            // account's file is deleted; only then does guid switch and the new
                            // account's file load.
                            ClearSAccessToken();
                            guid = currentGuid;
                            LoadSAccessToken();
                        }

                        // An empty refresh token tells UpdateSAccessTokenAsync to go straight to
                        // the auth-code exchange; it stays empty for a missing entry, a reset
                        // entry or an expired refresh token.
                        string refreshToken = "";
                        lock (tokenlock)
                        {
                            // No cached entry skips this block and leads to a full auth-code
                            // fetch.
                            if (tokenInfo.ContainsKey(clientID))
                            {
                                long currentUTC = FSLogger.CurrentUTCLong();
                                FSLogger.Info("CurrentUTC: %d1, tokenInfo[%s1].ExpiredTime: %d2, tokenInfo[%s2].RefreshTokenExpiredTime: %d3",
                                              currentUTC, clientID, tokenInfo[clientID].ExpiredTime, clientID, 
                                              tokenInfo[clientID].RefreshTokenExpiredTime);
                                // Reset flag? -> Reset
                                if (tokenInfo[clientID].Reset)
                                {
                                    FSLogger.Error("Reset Token");
                                    // Removes and saves the entry; refreshToken stays empty, so a
                                    // new token is issued by auth code.
                                    RemoveSAccessToken(clientID);
                                }
                                // 만료된 경우 refresh
                                else if (tokenInfo[clientID].ExpiredTime <= currentUTC)
                                {
                                    // 만료된 경우 Refresh Token 만료 여부에 따라 다르게 처리
                                    if (tokenInfo[clientID].RefreshTokenExpiredTime > currentUTC)
                                    {
                                        FSLogger.Error("Token is expired. need to update for %s1 by RefreshToken", clientID);
                                        // Example: currentUTC 1000, ExpiredTime 900,
                                        // RefreshTokenExpiredTime 5000 reaches this branch, and
                                        // the saved refresh token is passed on.
                                        refreshToken = tokenInfo[clientID].RefreshToken;
                                    }
                                    else
                                    {
                                        FSLogger.Error("Token is expired. need to update for %s1 by AuthCode", clientID);
                                        // Both tokens expired (e.g. currentUTC 6000 with both
                                        // times below it), so the entry is dropped and a new auth
                                        // code is needed.
                                        RemoveSAccessToken(clientID);
                                    }
                                }
                                else
                                {
                                    FSLogger.Info("no need to update for %s1.", clientID);
                                    // Token still valid: returning from inside the try still runs
                                    // finally, which sets the event so waiters read the cached
                                    // token.
                                    return;
                                }
                            }
                        }
                        ct.ThrowIfCancellationRequested();
                        // Awaited inside the try, so any exception from the network or JSON
                        // parsing lands in the catch blocks and never leaves the task.
                        await UpdateSAccessTokenAsync(clientID, refreshToken, ct);
                    }
                    catch (WebException webException)
                    {
                        FSLogger.Error(webException);
                        // Closes the error response, if any, so its connection is released; the
                        // event is still set in finally.
                        webException?.Response?.Close();
                    }
                    catch (Exception e)
                    {
                        FSLogger.Error(e);
                    }
                    finally
                    {
                        lock (workinglock)
                        {
                            // Always signals waiters, whether the fetch succeeded, failed, threw
                            // or was skipped, so GetSAccessToken wakes before its timeout.
                            working[clientID].Set();
                        }
                        FSLogger.Error("end update sat");
                    }
                });
        }

        /// <summary>
        /// 액세스 토큰을 갱신한다.
        /// </summary>
        /// <param name="clientID">SAT가 발급될 ClientID</param>
        /// <param name="savedRefreshToken">이전에 SAT 발급 시 사용된 refreshToken</param>
        /// <param name="ct"></param>
        private async Task UpdateSAccessTokenAsync(string clientID, string savedRefreshToken, CancellationToken ct)
        {
            // The refresh path needs a cached entry, a non-empty refresh token and a stored auth
            // server URL; otherwise the auth-code path is used.
            if (tokenInfo.ContainsKey(clientID) && !string.IsNullOrEmpty(savedRefreshToken) && !string.IsNullOrEmpty(tokenInfo[clientID].AuthServerUrl))
            {
                if (await UpdateSAcessTokenByRefreshToken(clientID, savedRefreshToken, ct))
                {
                    FSLogger.Info("success update sat by refresh token");
                    return;
                }
            }
            // A failed refresh (a non-ok status) or a skipped one drops the entry and saves; an
            // exception from the refresh call does not reach this point.
            lock (tokenlock)
            {
                tokenInfo.Remove(clientID);
            }
            SaveSAccessToken();
            // The entry was just removed, which lets UpdateSAcessTokenByAuthCode add a new one
            // with Dictionary.Add.
            await UpdateSAcessTokenByAuthCode(clientID, ct);
        }

        /// <summary>
        /// RefreshToken으로 SAccessToken을 업데이트
        /// </summary>
        /// <param name="clientID">SAccessToken으 발급될 ClientID</param>
        /// <param name="savedRefreshToken">사용될 RefreshToken</param>
        /// <param name="ct"></param>
        /// <returns>성공여부</returns>
        private async Task<bool> UpdateSAcessTokenByRefreshToken(string clientID, string savedRefreshToken, CancellationToken ct)
        {
            // Sends the stored auth server URL with the refresh request.
            string result = await GetSAccessTokenAsyncByRefreshToken(savedRefreshToken, tokenInfo[clientID].AuthServerUrl, clientID,
                ct);
            using (JsonMap jm = new JsonMap())
            {
                jm.Parse(result);
                // Only a status of "ok" updates the cache; any other value leaves the entry
                // unchanged and returns false, which sends the caller to the auth-code path.
                string stat = jm.GetValueStr(jm.GetNode("rsp.stat"));
                if (String.Equals(stat, "ok"))
                {
                    long currentUTC = FSLogger.CurrentUTCLong();
                    string accessToken = jm.GetValueStr(jm.GetNode("rsp.result.access_token"));
                    string expiresIn = jm.GetValueStr(jm.GetNode("rsp.result.access_token_expires_in"));
                    string refreshToken = jm.GetValueStr(jm.GetNode("rsp.result.refresh_token"));
                    string refreshTokenExpiresIn = jm.GetValueStr(jm.GetNode("rsp.result.refresh_token_expires_in"));

                    lock (tokenlock)
                    {
                        tokenInfo[clientID].SAccessToken = accessToken;
                        // Expiry is current time plus the server's lifetime in the same unit, e.g.
                        // currentUTC 1000 and "3600" gives 4600; a value that does not parse
                        // throws FormatException into Update's catch.
                        tokenInfo[clientID].ExpiredTime = currentUTC + long.Parse(expiresIn, NumberStyles.Any, CultureInfo.InvariantCulture);
                        tokenInfo[clientID].RefreshToken = refreshToken;
                        tokenInfo[clientID].RefreshTokenExpiredTime = currentUTC + long.Parse(refreshTokenExpiresIn, NumberStyles.Any, CultureInfo.InvariantCulture);
                    }

                    // The entry keeps its client ID, API URL and auth server URL; only the token,
                    // refresh token and their expiry times change before saving.
                    SaveSAccessToken();
                    return true;
                }
                else
                {
                    FSLogger.Error("Failed to get SAccessToken by refresh token");
                    if (FSSystemProperty.IsDevelopMode)
                    {
                        FSLogger.Error(result);
                    }
                    // In develop mode the raw server response is logged as well.
                    return false;
                }
            }
        }

        /// <summary>
        /// AuthCode로 SAccessToken을 업데이트
        /// </summary>
        /// <param name="clientID">SAccessToken이 발급될 ClientID</param>
        /// <param name="ct"></param>
        private async Task UpdateSAcessTokenByAuthCode(string clientID, CancellationToken ct)
        {
            // AuthCode를 구한다.
            string json = await SsoUtil.GetAuthCodeAsync(clientID, ct).ConfigureAwait(false);
            using (JsonMap jm = new JsonMap())
            {
                // The auth-code response supplies the code, its verifier and two domains;
                // ssp_domain is both sent to the token API and stored as AuthServerUrl for later
                // refreshes.
                jm.Parse(json);
                string code = jm.GetValueStr(jm.GetNode("code"));
                string apiDomain = jm.GetValueStr(jm.GetNode("ssp_api_domain"));
                string sspDomain = jm.GetValueStr(jm.GetNode("ssp_domain"));
                string code_verifyer = jm.GetValueStr(jm.GetNode("code_verifier"));

                ct.ThrowIfCancellationRequested();
                // AuthCode로 서버사이드에게 SAccessToken을 받아온다.
                string result = await GetSAccessTokenAsync(code, code_verifyer, sspDomain, clientID, ct);

                // The same JsonMap is reused; parsing the token response replaces the auth-code
                // data already read into locals.
                jm.Parse(result);

                string stat = jm.GetValueStr(jm.GetNode("rsp.stat"));
                if (String.Equals(stat, "ok"))
                {
                    long currentUTC = FSLogger.CurrentUTCLong();
                    string accessToken = jm.GetValueStr(jm.GetNode("rsp.result.access_token"));
                    string expiresIn = jm.GetValueStr(jm.GetNode("rsp.result.access_token_expires_in"));
                    string refreshToken = jm.GetValueStr(jm.GetNode("rsp.result.refresh_token"));
                    string refreshTokenExpiresIn = jm.GetValueStr(jm.GetNode("rsp.result.refresh_token_expires_in"));
                    // A new entry is built from scratch, so Reset starts false.
                    TokenInfo token = new TokenInfo();
                    token.SAccessToken = accessToken;
                    token.SClientID = clientID;
                    token.SApiUrl = apiDomain;
                    token.ExpiredTime = currentUTC + long.Parse(expiresIn, NumberStyles.Any, CultureInfo.InvariantCulture);
                    token.RefreshToken = refreshToken;
                    token.RefreshTokenExpiredTime = currentUTC + long.Parse(refreshTokenExpiresIn, NumberStyles.Any, CultureInfo.InvariantCulture);
                    // Stored so later refresh requests can pass the same auth server URL.
                    token.AuthServerUrl = sspDomain;

                    lock (tokenlock)
                    {
                        // Dictionary.Add throws ArgumentException if the key is present; the
                        // caller removes the entry first, and any such exception ends in Update's
                        // catch.
                        tokenInfo.Add(clientID, token);
                    }
                    
                    SaveSAccessToken();
                }
                else
                {
                    // No entry is stored, so the waiting GetSAccessToken throws "failed to get
                    // sat".
                    FSLogger.Error("Failed to get SAccessToken");
                    if (FSSystemProperty.IsDevelopMode)
                    {
                        FSLogger.Error(result);
                    }
                }
            }
        }

        /// <summary>
        /// AuthCode로 SAccessToken을 받아온다.
        /// </summary>
        /// <param name="authCode">AuthCode</param>
        /// <param name="codeVerifyer">Code Verifyer</param>
        /// <param name="authServerUrl">레거시 감성ID(AuthCode를 발급한 감성ID)의 인증 서버 URL</param> 
        /// <param name="clientID">SAccessToken이 발급될 ClientID</param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task<string> GetSAccessTokenAsync(string authCode, string codeVerifyer, string authServerUrl, string clientID, CancellationToken ct)
        {
            // Cancellation is checked before the request is built; the HTTP call itself receives
            // no token.
            ct.ThrowIfCancellationRequested();
            
            RequestDataPackage inputData = new RequestDataPackage();
            // The API path is relative; the host is not given here.
            inputData.API = "/auth/openapi/v1/oauth2/accesstoken";
            // The values are URL-encoded into the form body. This matches the
            // x-www-form-urlencoded Content-Type set in SetHeader.
            inputData.Body = $"code={HttpUtility.UrlEncode(authCode)}&client_id={HttpUtility.UrlEncode(clientID)}&code_verifier={HttpUtility.UrlEncode(codeVerifyer)}&auth_server_url={HttpUtility.UrlEncode(authServerUrl)}";
            // Sets the form Content-Type, which the body encoding above depends on.
            SetHeader(ref inputData);
            HttpRequest httpRequest = new HttpRequest();

            // Returns the raw response text; the caller parses rsp.stat and rsp.result.
            return await httpRequest.RequestData(inputData, RequestMethodType.POST).ConfigureAwait(false);
        }

        /// <summary>
        /// RefreshToken으로 SAccessToken을 받아온다.
        /// </summary>
        /// <param name="refreshToken">refreshToken</param>
        /// <param name="authServerUrl">레거시 감성ID(refreshToken을 발급한 감성ID)의 인증 서버 URL</param>
        /// <param name="clientID">SAccessToken이 발급될 ClientID</param>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task<string> GetSAccessTokenAsyncByRefreshToken(string refreshToken, string authServerUrl, string clientID, CancellationToken ct)
        {
            // Same flow as the auth-code exchange, with the refresh token in place of code and
            // verifier.
            ct.ThrowIfCancellationRequested();
            RequestDataPackage inputData = new RequestDataPackage();
            inputData.API = "/auth/openapi/v1/oauth2/refreshtoken";
            // Every value is URL-encoded to match the form Content-Type from SetHeader.
            inputData.Body = $"refresh_token={HttpUtility.UrlEncode(refreshToken)}&client_id={HttpUtility.UrlEncode(clientID)}&auth_server_url={HttpUtility.UrlEncode(authServerUrl)}";
            SetHeader(ref inputData);
            HttpRequest httpRequest = new HttpRequest();
            return await httpRequest.RequestData(inputData, RequestMethodType.POST).ConfigureAwait(false);
        }

        /// <summary>
        /// Replaces the whole header set; any header already on inputData is discarded.
        /// </summary>
        private void SetHeader(ref RequestDataPackage inputData)
        {
            // Header에 Package-Name, Package-Version, Client-OS-Version, Client-Model 정보를 추가
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ModelId, out string model);            
            // SortedDictionary keeps the headers in key order; package values may be null when
            // there is no current application.
            inputData.Header = new SortedDictionary<string, string>()
            {
                ["Package-Name"] = Applications.Application.Current?.ApplicationInfo.ApplicationId,
                ["Package-Version"] = PackageManager.GetPackage(Applications.Application.Current?.ApplicationInfo.ApplicationId)?.Version,
                ["Client-OS-Version"] = system_info.GetString(SystemInfoKeye.TizenVersion),
                ["Client-Model"] = model,
                // x-www-form-urlencoded 전환 API 는 Content-Type이 json이면 연동 API가 model error 가 발생
                ["Content-Type"]= "application/x-www-form-urlencoded"
            };
            // Each header is logged at debug level.
            foreach (KeyValuePair<string, string> kv in inputData.Header)
            {
                FSLogger.Debug("%s1 : %s2", kv.Key, kv.Value);
            }
        }

        /// <summary>
        /// SAccessToken을 모델별 폴더에 존재하는 token파일을 삭제하는 메서드
        /// </summary>
        private void ClearSAccessToken()
        {
            // Clears memory first and then the file, so a failed delete still leaves an empty
            // cache in memory.
            FSLogger.Debug("ClearSAccessToken");
            try
            {
                lock (tokenlock)
                {
                    tokenInfo.Clear();
                }
                // Deletes the file for the guid current at call time; Update depends on this
                // happening before guid changes.
                File.Delete(TokenPath);
            }
            catch (Exception e)
            {
                FSLogger.Error("failed to clear token info : %s1", e.Message);
            }
        }

        /// <summary>
        /// TokenInfo에서 SAccessToken을 삭제
        /// </summary>
        /// <param name="clientID">삭제할 ClientID</param>
        /// <returns>성공여부</returns>
        private bool RemoveSAccessToken(string clientID)
        {
            // Returns true only when an entry existed and was removed; the file is rewritten only
            // in that case.
            FSLogger.Debug("RemoveSAccessToken %s1", clientID);
            try
            {
                bool removed = false;
                lock (tokenlock)
                {
                    removed = tokenInfo.Remove(clientID);
                }
                // Saves only when something changed; SaveSAccessToken handles its own errors.
                if (removed)
                {
                    SaveSAccessToken();
                    return true;
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("failed to remove token info : %s1", e.Message);
            }
            // Reached when the client had no entry or removal threw.
            return false;
        }
        
        /// <summary>
        /// Replaces the whole in-memory cache with the current account's file; entries keep
        /// whatever Reset and expiry values were saved.
        /// </summary>
        private void LoadSAccessToken()
        {
            try
            {
                FSLogger.Debug("LoadSAccessToken");
                Dictionary<string, TokenInfo> tempToken = new Dictionary<string, TokenInfo>();

                // FileMode.Open throws FileNotFoundException when no cache exists yet; it is
                // caught below and memory stays as it was.
                using (FileStream virtualDeviceRead = File.Open(TokenPath, FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(virtualDeviceRead))
                    {
                        tempToken = JsonMap.Deserialize<Dictionary<string, TokenInfo>>(sr.ReadToEnd());
                        // A null result leaves the current dictionary untouched.
                        if (tempToken != null)
                        {
                            lock (tokenlock)
                            {
                                tokenInfo = tempToken;
                            }
                        }
                    }
                }
            }
            catch (FileNotFoundException e)
            {
                // A missing file is normal for a new account and is only logged.
                FSLogger.Error("FileNotFoundException: %s1", e.Message);
            }
            catch (JsonException e)
            {
                FSLogger.Error("JsonException: %s1", e.Message);
                // Unreadable JSON deletes the file so the next save starts fresh.
                File.Delete(TokenPath);
            }
            catch (Exception e)
            {
                FSLogger.Error("failed to load token info : %s1", e.Message);
                // Other errors empty the in-memory cache instead of keeping partial state.
                tokenInfo.Clear();
            }
        }
        
        /// <summary>
        /// Writes the whole dictionary as one JSON document; any failure deletes the file so no
        /// stale cache is left on disk.
        /// </summary>
        private void SaveSAccessToken()
        {
            try
            {
                FSLogger.Debug("SaveSAccessToken");
                string json = null;
                lock (tokenlock)
                {
                    // Serialized under the lock so the snapshot is consistent; the file write
                    // happens outside the lock.
                    json = JsonMap.Serialize(tokenInfo);
                }

                if (json != null)
                {
                    // FileMode.Create truncates an existing file, so each save fully replaces the
                    // old contents.
                    using (FileStream virtualDeviceWrite = File.Open(TokenPath, FileMode.Create))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(virtualDeviceWrite))
                        {
                            streamWriter.WriteLine(json);
                        }
                    }
                }
                else
                {
                    FSLogger.Error("tokenInfo cache is null");
                    // No JSON means no snapshot to keep, so the file is removed.
                    File.Delete(TokenPath);
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("failed to save sac : %s1", e.Message);
                // File.Delete is called from inside the catch, so an exception from it escapes
                // this method.
                File.Delete(TokenPath);
            }
        }

        /// <summary>
        /// SATException
        /// SAT예외
        /// </summary>
        internal class SATException : Exception
        {
            /// <summary>
            /// SATException 생성자
            /// </summary>
            public SATException() {}

            /// <summary>
            /// SATException 생성자
            /// </summary>
            /// <param name="message">에러 메시지</param>
            public SATException(string message) : base(message) {}

            /// <summary>
            /// SATException 생성자
            /// </summary>
            /// <param name="message">에러 메시지</param>
            /// <param name="inner">상세 정보</param>
            public SATException(string message, Exception inner) : base(message, inner) { }
        }
        
        /// <summary>
        /// TokenInfo
        /// Token 정보
        /// </summary>
        internal class TokenInfo
        {
            /// <summary>
            /// Reset 여부
            /// </summary>
            public bool Reset { get; set; } = false;
            
            /// <summary>
            /// SAT
            /// </summary>
            public string SAccessToken { get; set; }
            
            /// <summary>
            /// 클라이언트 아이디
            /// </summary>
            public string SClientID { get; set; }
            
            /// <summary>
            /// API 도메인
            /// </summary>
            public string SApiUrl { get; set; }
            
            /// <summary>
            /// SAT 만료시점
            /// </summary>
            public long ExpiredTime { get; set; }
            
            /// <summary>
            /// 리프레시 토큰
            /// </summary>
            public string RefreshToken { get; set; }
            
            /// <summary>
            /// 리프레시 토큰 만료시점
            /// </summary>
            public long RefreshTokenExpiredTime { get; set; }
            
            /// <summary>
            /// 인가서버 URL
            /// </summary>
            public string AuthServerUrl { get; set; }
        }
    }
}
