/*
 * Keeps an in-memory tree of ImplEntity nodes, each wrapping an Entity, and hands the nodes back
 * to callers as opaque objects that later calls pass in again as parent, previous or current.
 * Every edit follows the same steps: validate, change the tree, set the node's status through
 * UpdateEntityStatus, queue a typed change with DBNotifier, and usually log a line to
 * ViewDBLogger. Most public methods catch their own exceptions, log them, and return null or false
 * instead of throwing. RequestMove and SendWithUID instead send a node's UID over IPCProxy. The
 * transaction methods only queue begin and end markers around other changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.Applications;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    /// <summary>
    /// Derives from Singleton&lt;ImplViewDB&gt;. Its collaborators (DBNotifier, EntityCache,
    /// ViewDBLogger, IPCProxy) are all reached through Singleton&lt;T&gt;.GetInstance() rather than
    /// held in fields.
    /// </summary>
    class ImplViewDB : Singleton<ImplViewDB>
    {
        /// <summary>
        /// Holds the node made by the latest AddRootEntity call. Each call replaces the reference,
        /// and the earlier root's subtree is not detached or notified.
        /// </summary>
        ImplEntity rootImplEntity = null;

        /// <summary>
        /// Initializes the notifier and the entity cache before any edit method can queue a change.
        /// The ViewDBLogger result is discarded, so that call is made only for its side effects.
        /// </summary>
        public ImplViewDB()
        {
            Singleton<DBNotifier>.GetInstance().Init();
            Singleton<EntityCache>.GetInstance().Init();
            Singleton<ViewDBLogger>.GetInstance();
        }

        /// <summary>
        /// Moves a node to a new status only when its current status is None or Done. Any other
        /// current status makes the request a no-op, so a pending status is never overwritten.
        /// Exceptions are logged and not rethrown, so callers go on to notify either way.
        /// </summary>
        void UpdateEntityStatus(ImplEntity entity, EntityStatus updateStatus)
        {
            try
            {
                FSLogger.DebugC("Current Status(%s1), Request Status(%s2)", s1: FSLogger.GetEnumName(entity.Status), s2: FSLogger.GetEnumName(updateStatus));

                // Example: a freshly built node (None) asked for New becomes New. If that node is
                // then asked for Update, it is still New and keeps New, because only None or Done
                // accept a change.
                if ((entity.Status == EntityStatus.None) || (entity.Status == EntityStatus.Done))
                {
                    FSLogger.DebugC("Status Changed (%s1) => (%s2)", s1: FSLogger.GetEnumName(entity.Status), s2: FSLogger.GetEnumName(updateStatus));

                    entity.Status = updateStatus;
                }
            }
            catch(Exception e)
            {
                FSLogger.ErrorC("Entity(ID[%s1]), Status (%s2) => (%s3)", s1: entity?.entity?.ID, s2: FSLogger.GetEnumName(entity.Status), s3: FSLogger.GetEnumName(updateStatus));
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Returns true when the entity may join the parent's children and false when a direct
        /// child already has the same ID. Only one level is checked, and the match is on ID alone,
        /// not on object identity. A null parent or a parent with no children counts as no
        /// duplicate. That is why root additions are never checked.
        /// </summary>
        bool CheckDuplicateEntity(ImplEntity parentImplEntity, Entity entity)
        {
            // Defaults to allowed. Only the catch block turns it to false, so any failure inside
            // the check, not just a duplicate, rejects the entity.
            bool result = true;
            int index = -1;

            try
            {
                if (parentImplEntity == null)
                {
                    FSLogger.InfoC("ParentEntity is null: New EntityID(%s1)", s1: entity.ID);
                    return result;
                }

                if (parentImplEntity.Children == null || parentImplEntity.Children.Count == 0)
                {
                    FSLogger.InfoC("No Child Entity: New EntityID(%s1) <=> Parent(UID[%d1], ID[%s2])", d1: parentImplEntity.UID, s1: entity?.ID, s2: parentImplEntity.entity?.ID);
                    return result;
                }

                // The comparison is string equality on ID through null-conditional access. A child
                // whose entity or ID is null therefore matches a new entity whose ID is also null.
                index = parentImplEntity.Children.FindIndex(o => o.entity?.ID == entity?.ID);
                if (index >= 0)
                {
                    FSLogger.ErrorC("[Exception] Found Same Entity Index(%d1) => Same EntityID(%s1), EntityUID(%d2)", d1: index, d2: parentImplEntity.Children[index].UID, s1: parentImplEntity.Children[index].entity?.ID);
                    // The throw routes control into the catch below, which logs the parent context
                    // and returns false to the caller.
                    throw new Exception("Found Same Entity: Failed to add or insert entity");
                }
            }
            catch(Exception e)
            {
                FSLogger.ErrorC("[CheckDuplicateEntity Exception] Parent(UID[%d1], ID[%s1], ChildCount[%d2]), New EntityID(%s2)", d1: parentImplEntity != null ? parentImplEntity.UID : -1, d2: parentImplEntity?.Children?.Count ?? -1, s1: parentImplEntity?.entity?.ID, s2: entity?.ID);
                FSLogger.Exception(e);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Adds a new root when parent is null, or appends a child at the end of the parent's
        /// children. It returns the new node as an object. It returns null for a null entity, a
        /// duplicate ID, or any exception from the two add helpers, which rethrow instead of
        /// catching.
        /// </summary>
        public object AddItem(object parent, Entity entity)
        {
            try
            {
                if (entity == null)
                {
                    throw new Exception("Failed to AddItem: Entity is null");
                }

                // For a root, parent is null, so the duplicate check returns true at once. If
                // parent is a non-null object that is not an ImplEntity, the check also passes,
                // and AddChildEntity then fails on the null parent, so null is returned.
                if (!CheckDuplicateEntity(parent as ImplEntity, entity))
                {
                    return null;
                }

                if (parent == null)
                {
                    FSLogger.InfoC("[AddRootEntity START] No Parent: EntityID(%s1)", s1: entity?.ID);
                    return AddRootEntity(entity);
                }

                FSLogger.InfoC("[AddChildEntity START] Parent(UID[%d1], ChildCount[%d2]) / EntityID(%s1)", d1: (parent as ImplEntity)?.UID ?? -1, d2: (parent as ImplEntity)?.Children?.Count ?? -1, s1: entity?.ID);
                return AddChildEntity(parent, entity);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[AddItem Exception] EntityID(%s1), Parent(UID[%d1], ChildCount[%d2])", d1: (parent as ImplEntity)?.UID ?? -1, d2: (parent as ImplEntity)?.Children?.Count ?? -1, s1: entity?.ID);
                FSLogger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Builds a depth-1 node with no parent and an empty child list, then makes it the root. It
        /// is announced as DB_ADD with a null parent. Exceptions are rethrown, so a direct caller
        /// must handle them; AddItem catches them.
        /// </summary>
        public object AddRootEntity(Entity entity)
        {
            try
            {
                // UID starts at -1 and nothing in this class assigns it. Status starts at None so
                // that the UpdateEntityStatus call below can move it to New.
                rootImplEntity = new ImplEntity
                {
                    Parent = null,
                    Children = new List<ImplEntity>(),
                    entity = entity,
                    UID = -1,
                    Status = EntityStatus.None,
                    Depth = 1
                };
                UpdateEntityStatus(rootImplEntity, EntityStatus.New);

                // A null parent argument in the notification marks this addition as a root rather
                // than a child.
                Singleton<DBNotifier>.GetInstance().RequestDBChangeNotify(DBBPIType.DB_ADD, null, rootImplEntity);
                Singleton<ViewDBLogger>.GetInstance().Put($"[{DBBPIType.DB_ADD}] {rootImplEntity?.entity?.ID} (Root)");

                FSLogger.InfoC("[AddRootEntity END] New Root Entity is added: Root EntityID(%s1)", s1: entity.ID);
                return rootImplEntity;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Appends a new node at the end of the parent's children, one level deeper than the
        /// parent. For example, a child of the root gets Depth 2 and a grandchild gets Depth 3.
        /// There is no duplicate check here. The parent must be an ImplEntity with a non-null
        /// Children list, otherwise a NullReferenceException reaches the caller.
        /// </summary>
        public object AddChildEntity(object parent, Entity entity)
        {
            try
            {
                ImplEntity parentImplEntity = parent as ImplEntity;
                ImplEntity implEntity = new ImplEntity
                {
                    Parent = parentImplEntity,
                    Children = new List<ImplEntity>(),
                    entity = entity,
                    UID = -1,
                    Status = EntityStatus.None,
                    Depth = parentImplEntity.Depth + 1
                };
                // The node is linked into the tree before its status is set and before the DB_ADD
                // notification is queued, so the tree already contains it when the change is
                // reported.
                parentImplEntity.Children.Add(implEntity);

                UpdateEntityStatus(implEntity, EntityStatus.New);

                Singleton<DBNotifier>.GetInstance().RequestDBChangeNotify(DBBPIType.DB_ADD, parentImplEntity, implEntity);
                Singleton<ViewDBLogger>.GetInstance().Put($"[{DBBPIType.DB_ADD}] {implEntity?.entity?.ID} (P:{parentImplEntity?.entity?.ID})");

                FSLogger.InfoC("[AddChildEntity END] New Child Entity is added: EntityID(%s1) => Parent(UID[%d1], ID[%s2], ChildCount[%d2])", d1: parentImplEntity.UID, d2: parentImplEntity.Children.Count, s1: entity.ID, s2: parentImplEntity.entity?.ID);
                return implEntity;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Creates a child placed right after previous in the parent's list, or at the front when
        /// previous is null or not an ImplEntity. Example: with children [A,B,C] and previous B,
        /// FindIndex gives 1, the position becomes 2, and the result is [A,B,X,C]. It returns the
        /// new node, or null on any failure.
        /// </summary>
        public object InsertItem(object parent, object previous, Entity entity)
        {
            object result;
            try
            {
                if (entity == null)
                {
                    throw new Exception("Failed to InsertItem: Entity is null");
                }

                ImplEntity parentImplEntity = parent as ImplEntity;
                if (parentImplEntity == null)
                {
                    throw new Exception("Failed to InsertItem: ParentEntity is null");
                }

                FSLogger.InfoC("[InsertItem START] EntityID(%s1) => Parent(UID[%d1], ID[%s2], ChildCount[%d2]) / Previous(UID[%d3], ID[%s3])",
                                d1: parentImplEntity.UID, d2: parentImplEntity.Children?.Count ?? -1, d3: (previous as ImplEntity)?.UID ?? -1,
                                s1: entity.ID, s2: parentImplEntity.entity?.ID, s3: (previous as ImplEntity)?.entity?.ID);

                // The duplicate check runs only after the parent is known to be non-null. That
                // keeps the check from taking its no-parent early exit.
                if (!CheckDuplicateEntity(parentImplEntity, entity))
                {
                    return null;
                }

                // Zero is the fallback position, so a missing previous places the node first
                // rather than last, unlike AddItem, which appends.
                int prevIndex = 0;
                if (previous is ImplEntity)
                {
                    // The previous node is located by entity ID, not by reference, among this
                    // parent's current children.
                    prevIndex = parentImplEntity.Children.FindIndex(o => o.entity?.ID == (previous as ImplEntity).entity?.ID);
                    if (prevIndex == -1)
                    {
                        // The throw happens before any node is built, so the tree is left
                        // unchanged and the catch returns null.
                        throw new Exception("Not found previous entity index: Failed to insert entity");
                    }
                    prevIndex++;
                }

                ImplEntity implEntity = new ImplEntity
                {
                    Parent = parentImplEntity,
                    Children = new List<ImplEntity>(),
                    entity = entity,
                    UID = -1,
                    Status = EntityStatus.None,
                    Depth = parentImplEntity.Depth + 1
                };
                parentImplEntity.Children.Insert(prevIndex, implEntity);
                FSLogger.DebugC("InsertPos(%d1), ChildCount(%d2)", d1: prevIndex, d2: parentImplEntity.Children?.Count ?? -1);

                UpdateEntityStatus(implEntity, EntityStatus.New);

                // Reported as DB_INSERT rather than DB_ADD, so receivers can tell a positioned
                // insert from an append.
                Singleton<DBNotifier>.GetInstance().RequestDBChangeNotify(DBBPIType.DB_INSERT, parentImplEntity, implEntity);
                Singleton<ViewDBLogger>.GetInstance().Put($"[{DBBPIType.DB_INSERT}] {implEntity?.entity?.ID} (P:{parentImplEntity?.entity?.ID})");

                FSLogger.InfoC("[InsertItem END] New Entity(UID[%d1], ID[%s1]) is inserted of Parent(UID[%d2], ID[%s2]), Previous(UID[%d3], ID[%s3])", d1: implEntity.UID, d2: parentImplEntity.UID, d3: (previous as ImplEntity)?.UID ?? -1, s1: entity.ID, s2: parentImplEntity.entity?.ID, s3: (previous as ImplEntity)?.entity?.ID);
                result = implEntity;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[InsertItem Exception] New EntityID(%s1), Parent(UID[%d1], ID[%s2], ChildCount[%d2]), Previous(UID[%d3], ID[%s3])", d1: (parent as ImplEntity)?.UID ?? -1, d2: (parent as ImplEntity)?.Children?.Count ?? -1, d3: (previous as ImplEntity)?.UID ?? -1, s1: entity?.ID, s2: (parent as ImplEntity)?.entity?.ID, s3: (previous as ImplEntity)?.entity?.ID);
                FSLogger.Exception(e);
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Reports that an existing node's content changed. The tree is not altered, and the node
        /// keeps its stored Entity reference; the passed entity is only checked against it. The IDs
        /// must match or the call fails with false. No ViewDBLogger line is written for updates.
        /// </summary>
        public bool UpdateItem(object curr, Entity entity)
        {
            try
            {
                if (entity == null)
                {
                    throw new Exception("Failed to UpdateItem: Entity is null");
                }

                var updateEntity = curr as ImplEntity;
                if (updateEntity == null)
                {
                    throw new Exception("Failed to UpdateItem: UpdateEntity is null");
                }

                // If the node's stored entity is null, this line throws a NullReferenceException,
                // which the catch turns into false.
                if (updateEntity.entity.ID != entity.ID)
                {
                    throw new Exception("EntityID is different: ImplEntity != ComponentEntity");
                }

                ImplEntity parentImplEntity = updateEntity.Parent;
                FSLogger.InfoC("[UpdateItem START] Update EntityID(%s1) => Entity(UID[%d1], ID[%s2]), Parent(UID[%d2], ID[%s3], ChildCount[%d3])", d1: updateEntity.UID, d2: parentImplEntity != null ? parentImplEntity.UID : -1, d3: parentImplEntity?.Children?.Count ?? -1, s1: entity.ID, s2: updateEntity.entity?.ID, s3: parentImplEntity != null ? parentImplEntity.entity?.ID : null);

                // An Equals mismatch is only logged as an exception, and the update still proceeds
                // and returns true. Only an ID mismatch stops it.
                if (!(updateEntity.entity).Equals(entity))
                {
                    FSLogger.Exception(new Exception("UpdateItem: Object Error, Entity is different"));
                }

                // A node still in New, Move or Remove status keeps that status. The DB_UPDATE
                // notification below is queued regardless.
                UpdateEntityStatus(updateEntity, EntityStatus.Update);

                Singleton<DBNotifier>.GetInstance().RequestDBChangeNotify(DBBPIType.DB_UPDATE, parentImplEntity, updateEntity);

                FSLogger.InfoC("[UpdateItem END] EntityID(%s1) is updated: Entity(UID[%d1], ID[%s2]), Parent(UID[%d2], ID[%s3], ChildCount[%d3])", d1: updateEntity.UID, d2: parentImplEntity != null ? parentImplEntity.UID : -1, d3: parentImplEntity?.Children?.Count ?? -1, s1: entity.ID, s2: updateEntity.entity?.ID, s3: parentImplEntity != null ? parentImplEntity.entity?.ID : null);
                return true;
            }
            catch (Exception e) 
            {
                FSLogger.ErrorC("[UpdateItem Exception] EntityID(%s1) => Entity(UID[%d1], ID[%s2]) / Parent(UID[%d2], ID[%s3], ChildCount[%d3])", d1: (curr as ImplEntity)?.UID ?? -1, d2: (curr as ImplEntity)?.Parent?.UID ?? -1, d3: (curr as ImplEntity)?.Parent?.Children?.Count ?? -1, s1: entity?.ID, s2: (curr as ImplEntity)?.entity?.ID, s3: (curr as ImplEntity)?.Parent?.entity?.ID);
                FSLogger.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Detaches a node from its parent and reports DB_REMOVE. The removed node keeps its own
        /// Children list, but each child's Parent is cleared, so the subtree is orphaned rather
        /// than removed recursively. A missing parent entry is only logged, and removal still
        /// reports success. A root has no parent and skips the detach step.
        /// </summary>
        public bool RemoveItem(object curr)
        {
            try
            {
                ImplEntity removeImplEntity = curr as ImplEntity;
                if (removeImplEntity == null)
                {
                    throw new Exception("Failed to RemoveItem: RemoveEntity is null");
                }

                ImplEntity parentImplEntity = removeImplEntity.Parent;
                FSLogger.InfoC("[RemoveItem START] Remove Entity(UID[%d1], ID[%s1]), Parent(UID[%d2], ID[%s2], ChildCount[%d3])", d1: removeImplEntity.UID, d2: parentImplEntity != null ? parentImplEntity.UID : -1, d3: parentImplEntity?.Children?.Count ?? -1, s1: removeImplEntity.entity?.ID, s2: parentImplEntity != null ? parentImplEntity.entity?.ID : null);

                if (parentImplEntity != null)
                {
                    if (parentImplEntity.Children == null || parentImplEntity.Children.Count == 0)
                    {
                        FSLogger.Exception(new Exception("RemoveItem: There are no child impl entity"));
                    }
                    else
                    {
                        // Presence is tested by entity ID, but the removal below goes by
                        // reference. The index found here only decides whether to attempt removal.
                        int index = parentImplEntity.Children.FindIndex(o => o.entity?.ID == removeImplEntity.entity?.ID);
                        if (index == -1)
                        {
                            FSLogger.Exception(new Exception("RemoveItem: Not found remove entity index"));
                        }
                        else
                        {
                            parentImplEntity.Children.Remove(removeImplEntity);
                        }
                    }
                }

                //After remove, Parent of children must be updated
                var childrenList = removeImplEntity?.Children;
                // If Children were null, this foreach would throw and the catch would return
                // false. Nodes built in this class always start with an empty list.
                foreach (ImplEntity child in childrenList)
                {
                    child.Parent = null;
                }

                // Marks Remove only from None or Done, so a node added in the same batch (still
                // New) keeps New while DB_REMOVE is queued.
                UpdateEntityStatus(removeImplEntity, EntityStatus.Remove);

                Singleton<DBNotifier>.GetInstance().RequestDBChangeNotify(DBBPIType.DB_REMOVE, parentImplEntity, removeImplEntity);
                Singleton<ViewDBLogger>.GetInstance().Put($"[{DBBPIType.DB_REMOVE}] {removeImplEntity?.entity?.ID} (P:{parentImplEntity?.entity?.ID})");

                FSLogger.InfoC("[RemoveItem END] Entity(UID[%d1], ID[%s1]) is removed: Parent(UID[%d2], ID[%s2], ChildCount[%d3])", d1: removeImplEntity.UID, d2: parentImplEntity != null ? parentImplEntity.UID : -1, d3: parentImplEntity?.Children?.Count ?? -1, s1: removeImplEntity.entity?.ID, s2: parentImplEntity != null ? parentImplEntity.entity?.ID : null);
                return true;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[RemoveItem Exception] Remove Entity(UID[%d1], ID[%s1]), Parent(UID[%d2], ID[%s2], ChildCount[%d3])", d1: (curr as ImplEntity)?.UID ?? -1, d2: (curr as ImplEntity)?.Parent?.UID ?? -1, d3: (curr as ImplEntity)?.Parent?.Children?.Count ?? -1, s1: (curr as ImplEntity)?.entity?.ID, s2: (curr as ImplEntity)?.Parent?.entity?.ID);
                FSLogger.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Reorders a node within the same parent, placing it right after previous or first when
        /// previous is null. Example: with [A,B,C,D], moving D after A takes D from index 3,
        /// leaving [A,B,C]. A is found at 0, so D is inserted at 1, giving [A,D,B,C]. It returns
        /// true, or false after logging on any failure.
        /// </summary>
        public bool MoveItem(object parent, object previous, object curr)
        {
            try
            {
                ImplEntity currentImplEntity = curr as ImplEntity;
                ImplEntity parentImplEntity = parent as ImplEntity;
                ImplEntity previousImplEntity = previous as ImplEntity;

                if (parentImplEntity == null || currentImplEntity == null)
                {
                    throw new Exception("Failed to MoveItem: Move Entity, Parent Entity are null"); //ERROR
                }

                if (parentImplEntity.Children == null || parentImplEntity.Children.Count == 0)
                {
                    throw new Exception("Failed to MoveItem: No Child Entities of Current Parent");
                }

                FSLogger.InfoC("[MoveItem START] Parent(UID[%d1], ID[%s1], ChildCount[%d2]), Previsou(UID[%d3], ID[%s2]), Current(UID[%d4], ID[%s3])", 
                                d1: parentImplEntity.UID, d2: parentImplEntity.Children.Count,
                                d3: previousImplEntity?.UID ?? -1, d4: currentImplEntity.UID,
                                s1: parentImplEntity.entity.ID, s2: previousImplEntity?.entity?.ID, s3: currentImplEntity.entity.ID);

                // Unlike the other methods, these lookups use plain member access, so a child with
                // a null entity raises an exception here and the move returns false.
                int currIndex = parentImplEntity.Children.FindIndex(o => o.entity.ID == currentImplEntity.entity.ID);
                if (currIndex == -1)
                {
                    throw new Exception("Failed to MoveItem: Not found move entity index"); //ERROR
                }

                ImplEntity tempChild = parentImplEntity.Children[currIndex];
                // The node is removed before previous is located, so prevIndex is computed in the
                // shortened list. That keeps a move toward the end from landing one slot too far.
                parentImplEntity.Children.RemoveAt(currIndex);

                int prevIndex = 0;
                if (previousImplEntity != null)
                {
                    prevIndex = parentImplEntity.Children.FindIndex(o => o.entity.ID == previousImplEntity.entity.ID);
                    if (prevIndex == -1)
                    {
                        // Puts the node back at its original index before failing, so a failed
                        // move leaves the order unchanged. This path is also taken when previous
                        // is the moving node itself, because it was just removed from the list.
                        parentImplEntity.Children.Insert(currIndex, tempChild);
                        FSLogger.ErrorC("[Exception] Not found previous entity index: Current(UID[%d1], ID[%s1], Index[%d2]), Previous(UID[%d3], ID[%s2])", d1: currentImplEntity.UID, d2: currIndex, d3: previousImplEntity.UID, s1: currentImplEntity.entity.ID, s2: previousImplEntity.entity.ID);
                        throw new Exception("Failed to MoveItem: Not found previous entity index");
                    }
                    else
                    {
                        prevIndex += 1;
                    }
                }
                parentImplEntity.Children.Insert(prevIndex, tempChild);
                FSLogger.InfoC("ChildCount(%d1), prev index(%d2), curr index(%d3)", d1: parentImplEntity.Children.Count, d2: prevIndex, d3: currIndex);

                if (previousImplEntity != null)
                {
                    // Both the moved node and its new predecessor are marked Move, each only if
                    // its current status allows a change.
                    UpdateEntityStatus(previousImplEntity, EntityStatus.Move);
                }
                UpdateEntityStatus(currentImplEntity, EntityStatus.Move);

                Singleton<DBNotifier>.GetInstance().RequestDBChangeNotify(DBBPIType.DB_MOVE, parentImplEntity, currentImplEntity);

                FSLogger.InfoC("[MoveItem END] Entity(UID[%d1], ID[%s1]) is moved after Previous(UID[%d2], ID[%s2]): Parent(UID[%d3], ID[%s3], ChildCount[%d4])", d1: currentImplEntity.UID, d2: previousImplEntity?.UID ?? -1, d3: parentImplEntity.UID, d4: parentImplEntity.Children.Count, s1: currentImplEntity.entity.ID, s2: previousImplEntity?.entity?.ID, s3: parentImplEntity.entity.ID);
                return true;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[MoveItem Exception] Parent(UID[%d1], ID[%s1], ChildCount[%d2]), Previous(UID[%d3], ID[%s2]), Current(UID[%d4], ID[%s3])", d1: (parent as ImplEntity)?.UID ?? -1, d2: (parent as ImplEntity)?.Children?.Count ?? -1, d3: (previous as ImplEntity)?.UID ?? -1, d4: (curr as ImplEntity)?.UID ?? -1, s1: (parent as ImplEntity)?.entity?.ID, s2: (previous as ImplEntity)?.entity?.ID, s3: (curr as ImplEntity)?.entity?.ID);
                FSLogger.Exception(e); 
                return false;
            }
        }

        /// <summary>
        /// Asks the other side over IPC to move the node with this UID, with the timeout flag as
        /// text. Pending DBNotifier events are flushed first, so queued changes go out before the
        /// request. It returns false only for a null or non-ImplEntity object. A failure during
        /// send is logged and still returns true.
        /// </summary>
        public bool RequestMove(object obj, bool timeout)
        {
            if (obj == null || obj as ImplEntity == null)
            {
                FSLogger.Exception(new Exception("RequestMove: Failed to RequestMove, obj is null"));
                return false;
            }

            Singleton<DBNotifier>.GetInstance().FlushNotifyEvent();

            int uId = (obj as ImplEntity).UID;

            using (Bundle b = new Bundle())
            {
                try
                {
                    b.AddItem("UID", uId.ToString());
                    // bool.ToString yields "True" or "False", so the receiver gets those exact
                    // strings.
                    b.AddItem("TIMEOUT", timeout.ToString());

                    Singleton<IPCProxy>.GetInstance().Send("RequestMove", b);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
            return true;
        }

        /// <summary>
        /// Sends any command name with a bundle carrying only the node's UID. Unlike RequestMove,
        /// it does not flush pending notifications first, and it returns false when sending throws.
        /// A node whose UID was never set elsewhere sends -1.
        /// </summary>
        public bool SendWithUID(string command, object obj)
        {
            if (obj == null || obj as ImplEntity == null)
            {
                FSLogger.ErrorC("[SendWithUID Exception] Failed %s1: obj is null", s1: command);
                return false;
            }

            ImplEntity implEntity = obj as ImplEntity;
            int uId = implEntity.UID;

            FSLogger.DebugC("command : %s1, UID : %d1", d1: uId, s1: command);

            using (Bundle b = new Bundle())
            {
                try
                {
                    b.AddItem("UID", uId.ToString());

                    Singleton<IPCProxy>.GetInstance().Send(command, b);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Empties a node in one of two ways. With no children, it queues a single DB_CLEAR_ALL
        /// notification. With children, it removes each one through RemoveItem, so each child
        /// produces its own DB_REMOVE and no DB_CLEAR_ALL notification is queued. The ViewDBLogger
        /// line says CLEAR_ALL in both cases.
        /// </summary>
        public void ClearChild(object curr)
        {
            try
            {
                ImplEntity currImplEntity = curr as ImplEntity;
                if (currImplEntity == null)
                {
                    throw new Exception("Failed to ClearChild: currentImplEntity is null");
                }

                ImplEntity parentImplEntity = currImplEntity.Parent;
                FSLogger.InfoC("[ClearChild START] To Be Cleared Entity(UID[%d1], ID[%s1], ChildCount[%d2]), Parent(UID[%d3], ID[%s2] ", d1: currImplEntity.UID, d2: currImplEntity.Children?.Count ?? -1, d3: parentImplEntity != null ? parentImplEntity.UID : -1, s1: currImplEntity?.entity?.ID, s2: parentImplEntity != null ? parentImplEntity.entity?.ID : null);

                if (currImplEntity.Children == null || currImplEntity.Children.Count == 0)
                {
                    Singleton<DBNotifier>.GetInstance().RequestDBChangeNotify(DBBPIType.DB_CLEAR_ALL, parentImplEntity, currImplEntity);
                }
                else
                {
                    // The loop works on a ToList copy because RemoveItem deletes from this same
                    // Children list. Enumerating the live list while it shrinks would throw
                    // InvalidOperationException.
                    foreach (ImplEntity o in currImplEntity.Children.ToList())
                    {
                        RemoveItem(o);
                    }
                }

                Singleton<ViewDBLogger>.GetInstance().Put($"[{DBBPIType.DB_CLEAR_ALL}] {currImplEntity?.entity?.ID}");

                FSLogger.InfoC("[ClearChild END] Cleared Entity(UID[%d1], ID[%s1], ChildCount[%d2]), Parent(UID[%d3], ID[%s2] ", d1: currImplEntity.UID, d2: currImplEntity.Children?.Count ?? -1, d3: parentImplEntity != null ? parentImplEntity.UID : -1, s1: currImplEntity?.entity?.ID, s2: parentImplEntity != null ? parentImplEntity.entity?.ID : null);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[ClearChild Exception] ClearChild Entity(UID[%d1], ID[%s1]), Parent(UID[%d2], ID[%s2], ChildCount[%d3])", d1: (curr as ImplEntity)?.UID ?? -1, d2: (curr as ImplEntity)?.Parent?.UID ?? -1, d3: (curr as ImplEntity)?.Parent?.Children?.Count ?? -1, s1: (curr as ImplEntity)?.entity?.ID, s2: (curr as ImplEntity)?.Parent?.entity?.ID);
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Queues DB_SYNC_CHILD_LIST for the node with a null parent argument and leaves the tree
        /// untouched. A null or non-ImplEntity argument is logged and ignored.
        /// </summary>
        public void SyncChildList(object curr)
        {
            try
            {
                ImplEntity currImplEntity = curr as ImplEntity;
                if (currImplEntity == null)
                {
                    FSLogger.ErrorC("Failed to SyncChildList: currentImplEntity is null");
                    return;
                }

                FSLogger.InfoC("[SyncChildList START]: %d1, %s1", d1: currImplEntity.UID, s1: currImplEntity.entity?.ID);

                Singleton<DBNotifier>.GetInstance().RequestDBChangeNotify(DBBPIType.DB_SYNC_CHILD_LIST, null, currImplEntity);
                Singleton<ViewDBLogger>.GetInstance().Put($"[{DBBPIType.DB_SYNC_CHILD_LIST}] {currImplEntity.entity?.ID}");

                FSLogger.InfoC("[SyncChildList END]: %d1, %s1", d1: currImplEntity.UID, s1: currImplEntity.entity?.ID);
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[SyncChildList Exception] SyncChildList Entity(UID[%d1], ID[%s1]), Parent(UID[%d2], ID[%s2], ChildCount[%d3])", d1: (curr as ImplEntity)?.UID ?? -1, d2: (curr as ImplEntity)?.Parent?.UID ?? -1, d3: (curr as ImplEntity)?.Parent?.Children?.Count ?? -1, s1: (curr as ImplEntity)?.entity?.ID, s2: (curr as ImplEntity)?.Parent?.entity?.ID);
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Queues a DB_TRANSACTION_BEGIN marker with no parent or node. Nothing here records that a
        /// transaction is open, so pairing it with TransactionEnd is up to the caller.
        /// </summary>
        public void TransactionBegin()
        {
            FSLogger.InfoC("[TransactionBegin START]");

            Singleton<DBNotifier>.GetInstance().RequestDBChangeNotify(DBBPIType.DB_TRANSACTION_BEGIN, null, null);
            Singleton<ViewDBLogger>.GetInstance().Put($"[{DBBPIType.DB_TRANSACTION_BEGIN}]");

            FSLogger.InfoC("[TransactionBegin END]");
        }

        /// <summary>
        /// Queues the matching DB_TRANSACTION_END marker. No check is made that a TransactionBegin
        /// came first.
        /// </summary>
        public void TransactionEnd()
        {
            FSLogger.InfoC("[TransactionEnd START]");

            Singleton<DBNotifier>.GetInstance().RequestDBChangeNotify(DBBPIType.DB_TRANSACTION_END, null, null);
            Singleton<ViewDBLogger>.GetInstance().Put($"[{DBBPIType.DB_TRANSACTION_END}]");

            FSLogger.InfoC("[TransactionEnd END]");
        }
    }
}
