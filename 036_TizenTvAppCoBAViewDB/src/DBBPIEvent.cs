/*
 * Carries a DBBPIType together with an entity and its parent. It also has a result slot holding
 * the type to notify and the parent entity; the constructor does not set result, so it stays null
 * until assigned.
 */
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    internal class DBBPIEvent
    {
        public DBBPIEvent(DBBPIType type, ImplEntity parentEntity,ImplEntity entity)
        {
            Type = type;
            ParentEntity = parentEntity;
            Entity = entity;
        }

        public DBBPIType Type { get; set; }
        public ImplEntity ParentEntity { get; set; }
        public ImplEntity Entity { get; set; }
        public DBBPIEventHandleResult result { get; set; }
    }

    internal class DBBPIEventHandleResult
    {
        public DBBPIType NotifyType { get; set; }
        public ImplEntity ParentEntity { get; set; }
        public DBBPIEventHandleResult(DBBPIType type, ImplEntity parent)
        {
            NotifyType = type;
            ParentEntity = parent;
        }
    }
}
