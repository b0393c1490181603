using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.Wizard
{
    /// <summary>
    /// Holds one registered delegate together with the version used to decide which registration
    /// wins when two share an activity id.
    /// </summary>
    public class WizardActivityAgent
    {
        internal string packageId;

        public DelegateFork function;

        public int version;

        public WizardActivityAgent(DelegateFork function, int version)
        {
            this.function = function;
            this.version = version;
        }
    }

    /// <summary>
    /// Wizard에서 Activity Load를 위해서 대리인함수를 등록하는 클래스
    /// </summary>
    public class WizardActivityVersionManager
    {
        /// <summary>
        /// Keyed by activity id; every access locks this dictionary, so registrations from several
        /// threads stay consistent.
        /// </summary>
        internal Dictionary<string, WizardActivityAgent> hashs = new Dictionary<string, WizardActivityAgent>();

        /// <summary>
        /// Wizard에서 Activity Load를 위해서 대리인함수를 등록한다. (activityId와 ScheduleActiivty 동일 명칭)
        /// </summary>
        /// <param name="activityId">기능을 구분하기 위한 id</param>
        /// <param name="agent">기능을 하는 대리인 함수</param>
        public bool Add(string activityId, WizardActivityAgent agent, string doxygen = null)
        {
            lock (hashs)
            {
                if (hashs.ContainsKey(activityId) == true)
                {
                    WizardActivityAgent p = hashs[activityId];
                    // A newer agent replaces the old one only when its version is strictly higher;
                    // an equal or lower version is rejected and the existing agent stays.
                    if (p.version < agent.version)
                    {
                        hashs.Remove(activityId);
                    }
                    else
                    {
                        FSLogger.Info(activityId + " was not added because the version is low");
                        return false;
                    }
                }

                // The registration line is logged only when a doxygen description is given; the
                // agent is added either way.
                if (doxygen != null)
                {
                    FSLogger.Info(">" + activityId + " (Ver" + agent.version + ") is added." + "\n@" + doxygen);
                }
                // Safe from a duplicate-key exception because any existing entry was removed above
                // or the method already returned.
                hashs.Add(activityId, agent);
            }
            return true;
        }

        /// <summary>
        /// 등록된 대리인을 삭제한다.
        /// </summary>
        /// <param name="activityId">기능을 구분하기 위한 id</param>
        public void Remove(string activityId)
        {
            lock (hashs)
            {
                if (hashs.ContainsKey(activityId) == true)
                {
                    hashs.Remove(activityId);
                }
            }
        }

        /// <summary>
        /// 등록된 함수 대리자를 반환한다.
        /// </summary>
        /// <param name="activityId">기능을 구분하기 위한 id</param>
        /// <returns>읽기 성공한 경우 DelegateFork를 반환한다. 실패인 경우 null을 반환한다.</returns>
        public DelegateFork Data(string activityId)
        {
            // Returns null for an unknown id, so callers must check before invoking the delegate.
            lock (hashs)
            {
                if (hashs.ContainsKey(activityId) == true)
                {
                    return hashs[activityId].function;
                }
            }
            return null;
        }

        /// <summary>
        /// 등록된 모든 대리인을 삭제한다.
        /// </summary>
        public void Clear()
        {
            lock (hashs)
            {
                hashs.Clear();
            }
        }
    }
}
