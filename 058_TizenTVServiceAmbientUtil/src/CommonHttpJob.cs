/*
 * Runs a caller-supplied asynchronous HTTP action again and again until it returns, the token is
 * cancelled, or DEFINE.COMMON.RETRY_MAX attempts have failed. Each attempt is timed by a
 * PerformanceTimer labelled with the comment and attempt number. A TokenInvalidException makes it
 * reset SATManager before the next try.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Tizen.TV.Service.Ambient.Util;

namespace Tizen.TV.Service.Ambient.Util
{
    // run input action with retry, cancel
    internal static class CommonHttpJob
    {
        public static async Task<string> Do(CancellationToken ct, string comment, Func<Task<string>> act)
        {
            int tryCount = 0;
            while (true)
            {
                try
                {
                    // Checked at the start of every attempt, so a cancellation that arrives during
                    // a failed attempt ends the loop here instead of starting another try.
                    ct.ThrowIfCancellationRequested();
                    using (new PerformanceTimer(comment + " r" + tryCount.ToString()))
                    {
                        string result = await act();
                        // A null result is not a failure: it ends the loop as an empty string, so
                        // callers never receive null.
                        if (result != null)
                        {
                            return result;
                        }
                        else return "";
                    }
                }
                catch (OperationCanceledException e)
                {
                    Log.Error(DEFINE.COMMON.LOG_TAG, "CANCELLED! : " + e.Message.ToString());
                    // Cancellation is never retried; TaskCanceledException derives from
                    // OperationCanceledException and takes this path too.
                    throw;
                }
                catch (TokenInvalidException)
                {
                    Log.Error(DEFINE.COMMON.LOG_TAG, "need to regenerate token");
                    SATManager.Inst.Reset();
                }
                catch (Exception e)
                {
                    InternalLog.Error(DEFINE.COMMON.LOG_TAG, e.ToString());
                }
                // With RETRY_MAX of 3, attempts r0, r1 and r2 run and the third failure throws, so
                // RETRY_MAX counts total attempts.
                tryCount++;
                if (tryCount >= DEFINE.COMMON.RETRY_MAX)
                {
                    InternalLog.Error(DEFINE.COMMON.LOG_TAG, " retry count exceeded ");
                    throw new Exception("retry count exceeded");

                }
                Log.Error(DEFINE.COMMON.LOG_TAG, "retry " + tryCount.ToString());
            }
        }
    }
}
