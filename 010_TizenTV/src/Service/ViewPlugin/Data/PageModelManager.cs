/*
 * Keeps a tree of Tile view models in step with an entity tree by passing each call to
 * NewPageModel, and rebuilds a parent's child tiles either at once or in time-sliced batches.
 * UpdateViewModelChildren either rebuilds at once or puts the parent on one of two FIFO queues,
 * each holding a parent at most once. StartUpdateViewModel runs a 1 ms NUI timer whose tick drains
 * those queues. The sidebar queue is always drained in full, while the other queue gives way to a
 * pending key event when the window is focused, or to a 100 ms budget. Child entities come only
 * from the GetEntityChildren delegate.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.TV.Service.ViewPlugin.Data {
    class PageModelManager : Singleton<PageModelManager> {
        #region VM Objects
        NewPageModel pageModel = NewPageModel.GetInstance();
        #endregion

        public delegate List<CompCSFS> GetEntityChildList( CompCSFS parent );
        /// <summary>
        /// When this delegate is unset, a rebuild treats every parent as having no children and
        /// hands an empty list to UpdateTileMap.
        /// </summary>
        public GetEntityChildList GetEntityChildren = null;

        /// <summary>
        /// Parents queued from sidebar requests; each tick drains this queue completely before it
        /// looks at the time budget or at key input.
        /// </summary>
        public Queue<CompCSFS> syncUpdateParentEntity = new Queue<CompCSFS>();
        /// <summary>
        /// Parents from other requests; each tick takes at most one of these per loop pass, so this
        /// queue can span many ticks.
        /// </summary>
        public Queue<CompCSFS> asyncUpdateParentEntity = new Queue<CompCSFS>();
        // wait for update children
        private Timer createVMTimer = null;

        #region For ViewModel
        public Tile GetTile( Entity entity )
        {
            return pageModel.GetTile( entity );
        }

        public IReadOnlyList<Tile> GetChildren( Tile tile )
        {
            return pageModel.GetChildren( tile );
        }

        public void RemoveItem( Entity parent, Entity entity, bool tryNotify )
        {
            FSLogger.InfoC($"RemoveViewModel [{entity?.ID}]");
            pageModel.RemoveItem( parent, entity, tryNotify );
        }

        public Tile AddItem( Entity parent, Entity entity, bool tryNotify )
        {
            FSLogger.InfoC($"AddViewModel [{parent?.ID}] - [{entity?.ID}]");
            
            // The pattern match also sends a null result from the page model to the error branch,
            // so callers get null rather than an exception.
            if (pageModel.AddItem( parent, entity, tryNotify ) is Tile vm)
            {
                return vm;
            }
            else
            {
                FSLogger.ErrorC( "Tile is null. Fail to addViewModel" );
                return null;
            }
        }

        public void UpdateItem( CompCSFS entity, bool tryNotify ) 
        {
            // A null entity counts as needing an update and is still passed on. Clearing
            // NeedToUpdate afterwards makes repeat calls skip until something sets the flag again.
            if ( entity?.NeedToUpdate ?? true )
            {
                FSLogger.InfoC($"UpdateItem[{entity?.UID}][{entity?.ID}]");
                pageModel.UpdateItem( entity, tryNotify );
                if ( entity != null )
                {
                    entity.NeedToUpdate = false;
                }
            }
            else
            {
                FSLogger.InfoC( $"Skip UpdateItem[{entity?.UID}][{entity?.ID}]" );
            }
        }

        public Entity GetEntity( Tile tile ) {
            return pageModel.GetEntity( tile );
        }
        public void TryNotifyDataChanged( Tile tile ) {
            pageModel.TryNotifyDataChanged( tile );
        }
        #endregion

        /// <summary>
        /// Only the async queue is cleared; sidebar parents still waiting are kept.
        /// </summary>
        public void ClearUpdateParentEntity()
        {
            asyncUpdateParentEntity.Clear();
        }

        public void UpdateViewModelChildren( CompCSFS parentEntity, bool isSidebar, bool sync, bool forcedSync = false )
        {
            if (parentEntity == null) {
                FSLogger.ErrorC("ParentEntity is null");
                return;
            }
            // An immediate rebuild happens only when nothing is queued, so a sync request cannot
            // overtake earlier queued parents. forcedSync skips that ordering rule. Example: sync
            // with both queues empty rebuilds now and notifies; sync with one parent queued
            // enqueues this one and starts the timer.
            if ( ( sync && CheckUnLoaedViewModel() == false ) || forcedSync )
            {
                UpdateViewModelChildren( parentEntity, true );
                return;
            }

            if( isSidebar )
            {
                if( syncUpdateParentEntity.Contains( parentEntity ) == false )
                {
                    syncUpdateParentEntity.Enqueue( parentEntity );
                }
            }
            else
            {
                if( asyncUpdateParentEntity.Contains( parentEntity ) == false )
                {
                    asyncUpdateParentEntity.Enqueue( parentEntity );
                }
            }

            // Without sync the parent just waits until something calls StartUpdateViewModel.
            if( sync )
            {
                StartUpdateViewModel();
            }
        }

        bool CheckUnLoaedViewModel()
        {
            if( syncUpdateParentEntity.Count == 0 && asyncUpdateParentEntity.Count == 0 )
            {
                return false;
            }

            return true;
        }

        public void StartUpdateViewModel()
        {
            if( CheckUnLoaedViewModel() == false )
            {
                return;
            }

            // The timer is built once; the Tick handler returns true to keep ticking and false to
            // stop.
            if( createVMTimer == null )
            {
                createVMTimer = new Timer( 1 );
                createVMTimer.Tick += ( source, e ) =>
                {
                    // restart after 1ms if call UpdateViewModelTick
                    if( UpdateViewModelTick() )
                    {
                        return true; // restart for async update
                    }
                    
                    return false; // no restart
                };
            }

            // Stop then Start restarts the 1 ms interval, even when the timer was already running.
            createVMTimer.Stop();
            createVMTimer.Start();
        }

        /// <summary>
        /// Returns false once both queues are empty, which stops the timer, and true when it had to
        /// yield with work still left.
        /// </summary>
        public bool UpdateViewModelTick()
        {
            long startTime = FSLogger.CurrentTime();
            bool ret = true;
            FSLogger.InfoC("UpdateViewModelTick Start");

            while( true )
            {
                if( CheckUnLoaedViewModel() == false )
                {
                    return false; // no restart
                }

                if( syncUpdateParentEntity.Count > 0 )
                {
                    UpdateViewModelChildren( syncUpdateParentEntity.Dequeue(), true );
                    continue;
                }

                // A pending key event ends the tick so input is handled first; the next tick picks
                // up from the same queue state.
                if( CurrentState.WindowFocused )
                {
                    ret = KeyChecker.GetInstance().CheckNotArrivedKeyEvent();
                    if( ret )
                    {
                        FSLogger.InfoC("Break UpdateViewModelTick. CheckNotArrivedKeyEvent");
                        break;
                    }
                }

                if ( asyncUpdateParentEntity.Count > 0 )
                {
                    UpdateViewModelChildren( asyncUpdateParentEntity.Dequeue(), true );
                }
                
                // The inline note reads 100000 as 100 ms in FSLogger.CurrentTime units. Because
                // this check follows a dequeue, each tick that is not cut short by a key event
                // handles at least one async parent.
                if( FSLogger.CurrentTime() - startTime > 100000 /*100ms*/ ) // over 100 ms
                {
                    FSLogger.InfoC("Break UpdateViewModelTick. 100ms over");
                    break;
                }
            }

            return true; // restart for async update
        }

        /// <summary>
        /// Two-argument calls bind to this private overload, because the public one needs at least
        /// three arguments.
        /// </summary>
        void UpdateViewModelChildren( CompCSFS parentEntity, bool tryNotify )
        {
            List<CompCSFS> childList;
            
            FSLogger.InfoC( $"parent[{parentEntity?.ID}]" );

            // A parent with no tile is skipped silently, and no children are created for it.
            if (GetTile(parentEntity) is Tile pTile)
            {
                FSLogger.InfoC($"start - parentID[{pTile?.ID}]");

                var list = new List<Tile>();

                childList = GetEntityChildren?.Invoke( parentEntity ) ?? new List<CompCSFS>();
                
                // Existing child tiles are refreshed and missing ones are added without notifying;
                // a child whose add fails is left out. The list keeps the delegate's order.
                for( int i=0; i<childList.Count; ++i )
                {
                    FSLogger.InfoC( $"[{i}]child - [{childList[ i ]?.ID}]" );
                    
                    var child = GetTile( childList[ i ] );
                    if ( child != null ) // child view model already exist
                    {
                        UpdateItem( childList[ i ], false );
                        list.Add( child );
                    }
                    else
                    {
                        Tile newItem = AddItem( parentEntity, childList[ i ], false );
                        if ( newItem != null )
                        {
                            list.Add( newItem );
                        }
                    }
                }

                pageModel.UpdateTileMap( pTile, list );

                // A single notification per parent is sent after all its children are in place.
                if(tryNotify){
                    TryNotifyDataChanged( pTile );
                }
                FSLogger.InfoC($"END - parentID[{pTile?.ID}]");
            }
        }

        /// <summary>
        /// Rebuilds the parent's tile map only from children that already have tiles. Others are
        /// skipped rather than created, and no notification is sent.
        /// </summary>
        public void UpdateTileMap(CompCSFS parentEntity, List<CompCSFS> childList)
        {
            if (childList == null) {
                FSLogger.ErrorC($"ChildList is null [{parentEntity?.ID}]");
                return;
            }

            if (GetTile(parentEntity) is Tile pTile)
            {
                var list = new List<Tile>();

                for( int i=0; i<childList.Count; ++i )
                {   
                    var child = GetTile( childList[ i ] );
                    if ( child != null ) // child view model already exist
                    {
                        list.Add( child );
                    }
                }

                pageModel.UpdateTileMap( pTile, list );
            }
        }
    }
}
