/*
 * Lays out the items of each group in one horizontal row, one item per column, and mirrors the
 * positions for right-to-left direction. Item positions are in pixels, converted from unit widths,
 * and scroll positions are clamped to the content extent. When focus changes, the items after the
 * focused one get new destinations so they make room for its scaled size. Rendering moves each
 * item's current X from its source toward its destination as progress advances. In drag mode, the
 * dragged item's edges are compared with its neighbours' midpoints to find where to move it, and
 * the move is announced with an event.
 */
using System;
using System.Linq;
using Tizen.NUI;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension {
	internal class LinearScrollableLayoutH : LinearScrollableLayout {
		/// <summary>
		/// Whether Loop is possible.(default : false)
		/// </summary>
		public bool LoopEnabled { get; set; } = false;
		public LinearScrollableLayoutH() : base(LayoutOrientation.Horizontal) {

		}

		/// <summary>
		/// Direction comes from the UI direction alone, so right-to-left UI mirrors the whole row.
		/// </summary>
		internal override bool ShouldReverseLayout => base.UIDirection == UIDirection.RTL;

		/// <summary>
		/// Along the scrolling axis the container extent is its pixel width.
		/// </summary>
		internal override int ContainerSize => this.containerPixelWidth;

		#region For ScrollableLayout
		/// <summary>
		/// Move to the next or previous page
		/// </summary>
		/// <param name="nextPage">To Next page or not</param>
		public override void MovePage(bool nextPage) {
			// A negative offset moves content left, which shows the next page in LTR. For example,
			// a width of 1920 with LTR and nextPage gives -1920.
			int offset;
			if ((this.UIDirection == UIDirection.LTR && nextPage) || (this.UIDirection == UIDirection.RTL && !nextPage)) {
				offset = -this.containerPixelWidth;
			} else {
				offset = this.containerPixelWidth;
			}
			this.Scroll(offset, true);
		}

		/// <summary>
		/// Adds the offset to the current scroll position, clamps the result to the content bounds,
		/// then hands it to ScrollTo. The last group is read by index Count - 1, so groupList must
		/// not be empty.
		/// </summary>
		public override void Scroll(int offset, bool flagAni, uint? duration = null) {
			Group lastGroup = this.groupList[this.groupList.Count - 1];
			float destX = this.renderCore.scrollPosition.curr + offset;
			if (this.FixedFocus == false) {
				if (this.UIDirection == UIDirection.LTR) {
					if (destX > 0) {
						destX = 0;
					} else if (destX < this.containerPixelWidth - (lastGroup.Offset + lastGroup.Size)) {
						destX = this.containerPixelWidth - (lastGroup.Offset + lastGroup.Size);
					} else {
						// Do Nothing.
					}
				} else {
					// In RTL the scroll position stays at or above the container width, which
					// mirrors the LTR bound of 0.
					if (destX < this.containerPixelWidth) {
						destX = this.containerPixelWidth;
					} else if (destX > -lastGroup.Offset + lastGroup.Size) {
						destX = -lastGroup.Offset + lastGroup.Size;
					} else {
						// Do Nothing.
					}
				}
			} else {
				// With fixed focus the end bound lets the last column itself reach the fixed focus
				// point, not just the content end.
				Column lastColumn = lastGroup.Columns[lastGroup.Columns.Count - 1];
				// As FocusedX is fixed, FixedX = ItemX + CurrentX, CurrentX = FixedX - ItemX
				if (this.UIDirection == UIDirection.LTR) {
					if (destX > 0) {
						destX = 0;
					} else if (destX < -lastColumn.Position) {
						destX = -lastColumn.Position;
					} else {
						// Do Nothing.
					}
				} else {
					if(destX < this.containerPixelWidth) {
						destX = this.containerPixelWidth;
					} else if (destX > -(lastColumn.Position + lastColumn.Size) + this.containerPixelWidth) {
						destX = -(lastColumn.Position + lastColumn.Size) + this.containerPixelWidth;
					} else {
						// Do Nothing.
					}					
				}
			}
			this.ScrollTo(destX, flagAni, duration);
		}
		#endregion

		#region For abstract

		/// <summary>
		/// Recomputes the columns from itemStart to the group's end. Each column is placed from the
		/// one before it, and the first column starts at g.Offset; in RTL it ends there instead.
		/// Columns beyond the item count are then dropped, and the group size is recalculated. For
		/// example, in LTR a previous column at 100 with size 200 and ColGap 20 gives 320, or 342
		/// with a 2 px divider.
		/// </summary>
		protected override void RearrangeItems(int groupIndex, int itemStart, bool flagMotion) {
			Group g = this.groupList.ElementAtOrDefault(groupIndex);
			if (g == null) {
				return;
			}

			int itemEnd = itemStart;
			int itemCount = g.Items.Count;
			// When itemStart is 0 there is no previous column in the group, so the first pass uses
			// the group offset.
			Column preColumn = this.GetColumn(g, itemEnd - 1);
			Column column = this.GetColumn(g, itemEnd);

			while (itemEnd < itemCount) {
				Item item = g.Items[itemEnd];
				int w = DisplayMetrics.Instance.UnitToPixel(item.UnitWidth);
				if (preColumn != null) {
					if (this.UIDirection == UIDirection.RTL) {
						column.Position = preColumn.Position - ColGap - w;
						if (ItemDividerEnabled) {
							column.Position -= (ItemDividerSize + ColGap);
						}
					} else {
						column.Position = preColumn.Position + preColumn.Size + ColGap;
						if (ItemDividerEnabled) {
							column.Position += (ItemDividerSize + ColGap);
						}
					}
				} else {
					column.Position = this.UIDirection == UIDirection.RTL ? g.Offset - w : g.Offset;
				}
				column.Size = w;
				// Each column holds exactly one item, so the start, end and column indices all
				// equal the item index.
				column.StartItemIndex = column.EndItemIndex = itemEnd;

				item.GroupIndex = groupIndex;
				item.ItemIndex = itemEnd;
				item.ColumnIndex = itemEnd;

				// when it is cancel dragging, Item have to updated the changes so there is no an-imation between before pos and after pos
				if (flagMotion) {
					// Setting the base, destination and source X here makes the item settle
					// without motion from a stale source.
					item.ItemRect.X = column.Position;
					item.ItemRect.dest.X = column.Position;
					item.ItemRect.sour.X = item.ItemRect.curr.X;
				} else {
					item.ItemRect.SetChanges(column.Position);
				}

				preColumn = column;
				column = this.GetColumn(g, ++itemEnd);
			}

			if (g.Columns.Count > g.Items.Count) {
				g.Columns.RemoveRange(g.Items.Count, g.Columns.Count - g.Items.Count);
			}
			this.CalculateGroupSize(g);
		}

		/// <summary>
		/// Items sit below the title band when a title exists. When UnitHeight is not positive, the
		/// item fills the rest of the container height.
		/// </summary>
		protected override void InitItemRect(Item item) {
			item.ItemRect.Set(0,
				this.TitleHeight > 0 ? this.TitleHeight + this.TitleGap : 0,
				DisplayMetrics.Instance.UnitToPixel(item.UnitWidth),
				item.UnitHeight > 0 ? DisplayMetrics.Instance.UnitToPixel(item.UnitHeight) : (this.containerPixelHeight - TitleHeight - TitleGap));
		}

		/// <summary>
		/// The base and destination always shift. With motion, the source restarts from the current
		/// position so the item animates. Without it, current and source shift too, so the item
		/// jumps.
		/// </summary>
		protected override void OffsetItem(Item item, int offset, bool flagMotion) {
			item.ItemRect.X += offset;
			if (flagMotion) {
				item.ItemRect.sour = item.ItemRect.curr;
			} else {
				item.ItemRect.curr.X += offset;
				item.ItemRect.sour.X += offset;
			}
			item.ItemRect.dest.X += offset;
		}

		/// <summary>
		/// When focus moves forward, items from the previous focus up to just before the new one go
		/// back to their base X. If the new focus is invalid, every item from the previous focus to
		/// the end is reset. Then the focused item moves by half its growth so it stays centred,
		/// and every following item moves by the full growth. For example, a width of 200 with
		/// scale 1.1 gives growth 20, so the focused item moves 10 and later items move 20.
		/// </summary>
		protected override void UpdateItemsPushDestination(int prevFocusGroupIndex, int prevFocusItemIndex, int currFocusGroupIndex, int currFocusItemIndex) {
			bool validCurr = this.IsValidItemIndex(currFocusGroupIndex, currFocusItemIndex);
			if (currFocusGroupIndex != prevFocusGroupIndex || currFocusItemIndex != prevFocusItemIndex) {
				// clear previous
				if (this.IsValidItemIndex(prevFocusGroupIndex, prevFocusItemIndex)) {
					if (validCurr) {
						if (prevFocusGroupIndex < currFocusGroupIndex || (prevFocusGroupIndex == currFocusGroupIndex && prevFocusItemIndex < currFocusItemIndex)) {
							// update items between prev and curr
							this.UpdateItemsDestination(prevFocusGroupIndex, prevFocusItemIndex, currFocusGroupIndex, currFocusItemIndex - 1, 0);
						}
					} else {
						this.UpdateItemsDestination(prevFocusGroupIndex, prevFocusItemIndex, this.groupList.Count - 1, this.groupList[this.groupList.Count - 1].Items.Count - 1, 0);
					}
				}
			}
			if (validCurr) {
				// update focused and after
				Group currGroup = this.groupList[currFocusGroupIndex];
				Item currItem = currGroup.Items[currFocusItemIndex];
				int totalIncreasedSize = 0;

				if (this.IsEditMode) {
					// Edit mode always applies the focus scale and also reserves editItemGap on
					// both sides.
					totalIncreasedSize = (int)(currItem.ItemRect.dest.Width * this.FocusScaleFactor - currItem.ItemRect.Width) + (this.editItemGap * 2);
					// When in Edit mode, Fix to center
					currItem.ItemRect.dest.X = this.UIDirection == UIDirection.RTL ? (currItem.ItemRect.X - totalIncreasedSize / 2) : (currItem.ItemRect.X + totalIncreasedSize / 2);
				} else {
					if (this.PushBackEnabled == false || (this.isFocused == false)) {
						// Without push-back, or while unfocused, only a pure width change counts
						// as growth and the focused item keeps its base X.
						totalIncreasedSize = (int)(currItem.ItemRect.dest.Width - currItem.ItemRect.Width);
						currItem.ItemRect.dest.X = currItem.ItemRect.X;
					} else {
						totalIncreasedSize = (int)(currItem.ItemRect.dest.Width * this.FocusScaleFactor - currItem.ItemRect.Width);
						currItem.ItemRect.dest.X = this.UIDirection == UIDirection.RTL ? (currItem.ItemRect.X - totalIncreasedSize / 2) : (currItem.ItemRect.X + totalIncreasedSize / 2);
					}
				}
				this.UpdateItemsDestination(currFocusGroupIndex, currFocusItemIndex + 1, this.groupList.Count - 1, this.groupList[this.groupList.Count - 1].Items.Count - 1, totalIncreasedSize);
				return;
			}
		}

		/// <summary>
		/// Gives the scroll position that shows the item, using its destination edges so that the
		/// scaled size is taken into account. An invalid index leaves the position unchanged.
		/// </summary>
		protected override float GetItemOnScreenScrollDestination(int groupIndex, int itemIndex, float currentPos) {
			if (this.IsValidItemIndex(groupIndex, itemIndex)) {
				Item item = this.groupList[groupIndex].Items[itemIndex];
				int itemDestStart = this.GetItemDestinationStart(item);
				int itemDestEnd = this.GetItemDestinationEnd(item);

				if (item.GroupIndex == this.FocusedGroupIndex && item.ItemIndex == this.FocusedItemIndex && this.IsEditMode) {
					// In edit mode the focused item's visible span includes the extra gap on both
					// sides.
					itemDestStart -= this.editItemGap;
					itemDestEnd += this.editItemGap;
				}

				if (this.FixedFocus) {
					// Fixed focus aligns the item's start with the left edge, or its end with the
					// right edge in RTL.
					return this.UIDirection == UIDirection.RTL ? (this.containerPixelWidth - itemDestEnd) : -itemDestStart;
				} else {
					float retPos = currentPos;
					FluxExLogger.InfoP("Item: [%d1, %d2],itemDestStart=[%d3] itemDestEnd=[%d4], currentPos=[%f1] containerPixelWidth=[%d5]",
						groupIndex, itemIndex, itemDestStart, itemDestEnd, this.containerPixelWidth, null, null, null, null, null, currentPos);

					// Scrolls as little as possible. For example, with a container of 1000,
					// currentPos -300 and an item spanning 1200 to 1400, the end 1100 exceeds
					// 1000, so retPos becomes -400.
					if (currentPos + itemDestStart < 0) {
						retPos = -itemDestStart;
					} else if (currentPos + itemDestEnd > this.containerPixelWidth) {
						retPos = this.containerPixelWidth - itemDestEnd;
					}

					// After that, the position is clamped so the scroll neither leaves empty space
					// past the content nor goes before its start.
					int totalSize = this.GetTotalSize();
					if (this.UIDirection == UIDirection.LTR) {
						if (retPos + totalSize < this.containerPixelWidth) {
							retPos = this.containerPixelWidth - totalSize;
						}
						if (retPos > 0) {
							retPos = 0;
						}
					} else {
						if (retPos - totalSize > 0) {
							retPos = totalSize;
						}
						if (retPos < this.containerPixelWidth) {
							retPos = this.containerPixelWidth;
						}
					}

					return retPos;
				}
			} else return currentPos;
		}

		protected override void GetVisibleBoundary(float currentPos, out int start, out int end) {
			// The visible range in content coordinates begins at the negated scroll position.
			start = (int)(-currentPos);
			end = start + this.containerPixelWidth;
		}

		protected override void CalculateItemCurrentPos(Item item, float progress) {
			// A dragged item's position comes from Drag(), so interpolation is skipped for it.
			if (item.IsDragging) {
				// it's ok (current position of dragging item will be calculated by dragging offset in 'Drag()')
			} else item.ItemRect.curr.X = CurveFunction.CalculateCurrentFloatFixed(item.ItemRect.sour.X, item.ItemRect.dest.X, progress, this.pushBackMotionRatio.curveType);
		}

		protected override void GetItemDividerCurrentPos(Item item, ref Vector3 pos) {
			if (this.UIDirection == UIDirection.RTL) {
				// In RTL the divider sits in the gap before the item's left edge. A scaled item
				// pushes it out by half of its width growth.
				pos.X = item.ItemRect.curr.X - this.ColGap - this.ItemDividerSize;
				// @NOTE Division by zero Exception on Screen Size Switching via Screen Mode. (Scale is NaN),
				if (!item.ItemRect.curr.Scale.Equals(1.0f) && this.PushBackEnabled) {
					pos.X -= item.ItemRect.curr.Width * (item.ItemRect.curr.Scale - 1.0f) / 2f;
				}
			} else {
				if (item.IsDragging) {
					// While dragging, the divider follows the dragged item's live end instead of
					// its rectangle.
					pos.X = this.DragItemInfo.CurrentItemEnd + this.ColGap;
				} else {
					pos.X = item.ItemRect.curr.X + item.ItemRect.curr.Width + this.ColGap;
				}
				// @NOTE Division by zero Exception on Screen Size Switching via Screen Mode. (Scale is NaN),
				if (!item.ItemRect.curr.Scale.Equals(1.0f) && this.PushBackEnabled) {
					pos.X += item.ItemRect.curr.Width * (item.ItemRect.curr.Scale - 1.0f) / 2f;
				}
			}
			pos.Y = item.ItemRect.Y;
		}

		protected override void GetGroupTitleCurrentPos(int groupIndex, ref Vector3 pos) {
			Group group = this.groupList[groupIndex];
			Item firstItem = group.Items[0];

			// Under push-back, titles of groups after the focused one follow their first item's
			// animated position. Other titles stay at the fixed group offset.
			if (this.PushBackEnabled && IsValidGroupIndex(this.FocusedGroupIndex) && (groupIndex > this.FocusedGroupIndex)) {
				pos.X = this.UIDirection == UIDirection.RTL ? (firstItem.ItemRect.curr.X + firstItem.ItemRect.curr.Width - group.TitleWidth) : firstItem.ItemRect.curr.X;
			} else {
				pos.X = this.UIDirection == UIDirection.RTL ? group.Offset - group.TitleWidth : group.Offset;
			}

			// The title sits above the first item. It rises by half the height growth when that
			// item is scaled.
			pos.Y = firstItem.ItemRect.curr.Y - this.TitleGap - group.TitleHeight;
			// @NOTE Division by zero Exception on Screen Size Switching via Screen Mode. (Scale is NaN),
			if (!firstItem.ItemRect.curr.Scale.Equals(1.0f)) {
				pos.Y -= firstItem.ItemRect.curr.Height * (firstItem.ItemRect.curr.Scale - 1f) / 2f;
			}
		}

		protected override void GetGroupDividerCurrentPos(int groupIndex, ref Vector3 pos) {
			Item lastItem = this.groupList[groupIndex].Items.OptimizedLast();
			pos.X = this.UIDirection == UIDirection.RTL ? (lastItem.ItemRect.X - this.GroupGap - this.GroupDividerSize) : (lastItem.ItemRect.Right() + this.GroupGap);

			if (this.PushBackEnabled) {
				// When the last item is scaled and a next group exists, the divider is placed from
				// the next group's first item, so it stays in the pushed gap.
				if ((!lastItem.ItemRect.curr.Scale.Equals(1.0f)) && this.groupList.ElementAtOrDefault(groupIndex + 1) != null) {
					Item nextGroupFirstItem = this.groupList[groupIndex + 1].Items.OptimizedFirst();
					if (this.UIDirection == UIDirection.RTL) {
						pos.X = nextGroupFirstItem.ItemRect.curr.X + nextGroupFirstItem.ItemRect.curr.Width * (nextGroupFirstItem.ItemRect.curr.Scale + 1f) / 2f + this.GroupGap;
					} else {
						pos.X = nextGroupFirstItem.ItemRect.curr.X - nextGroupFirstItem.ItemRect.curr.Width * (nextGroupFirstItem.ItemRect.curr.Scale - 1f) / 2f - this.GroupGap - this.GroupDividerSize;
					}
				} else {
					if (this.UIDirection == UIDirection.RTL) {
						pos.X = lastItem.ItemRect.curr.X - this.GroupGap - this.GroupDividerSize;
					} else {
						pos.X = lastItem.ItemRect.curr.X + lastItem.ItemRect.curr.Width + this.GroupGap;
					}
				}
			}

			pos.Y = 0;
		}

		protected override int GetGroupTitleWidth(int groupIndex) {
			Group group = this.groupList.ElementAtOrDefault(groupIndex);
			if (group != null) {
				// A title never exceeds the visible width, even for a wide group.
				return Math.Min(group.Size, this.containerPixelWidth);
			} else return 0;
		}

		protected override void GetItemDividerSize(Item item, ref Vector3 size) {
			size.Width = this.ItemDividerSize;
			size.Height = item.ItemRect.Height;
		}

		protected override void GetGroupDividerSize(int groupIndex, ref Vector3 size) {
			size.Width = this.GroupDividerSize;
			size.Height = this.containerPixelHeight;
		}

		/// <summary>
		/// The four edge getters widen the rectangle by half of Width*(Scale-1) on each side, which
		/// matches scaling about the item's centre.
		/// </summary>
		protected override int GetItemDestinationStart(Item item) {
			float x = item.ItemRect.dest.X;
			// @NOTE Division by zero Exception on Screen Size Switching via Screen Mode. (Scale is NaN),
			if (this.PushBackEnabled && !item.ItemRect.dest.Scale.Equals(1.0f)) {
				x -= item.ItemRect.dest.Width * (item.ItemRect.dest.Scale - 1.0f) / 2f;
			}
			return (int)x;
		}

		protected override int GetItemDestinationEnd(Item item) {
			float x = item.ItemRect.dest.X + item.ItemRect.dest.Width;
			// @NOTE Division by zero Exception on Screen Size Switching via Screen Mode. (Scale is NaN),
			if (this.PushBackEnabled && !item.ItemRect.dest.Scale.Equals(1.0f)) {
				x += item.ItemRect.dest.Width * (item.ItemRect.dest.Scale - 1.0f) / 2f;
			}
			return (int)x;
		}

		protected override int GetItemCurrentStart(Item item) {
			float x = item.ItemRect.curr.X;
			// @NOTE Division by zero Exception on Screen Size Switching via Screen Mode. (Scale is NaN),
			if (this.PushBackEnabled && !item.ItemRect.curr.Scale.Equals(1.0f)) {
				x -= item.ItemRect.curr.Width * (item.ItemRect.curr.Scale - 1.0f) / 2f;
			}
			return (int)x;
		}

		protected override int GetItemCurrentEnd(Item item) {
			float x = item.ItemRect.curr.X + item.ItemRect.curr.Width;
			// @NOTE Division by zero Exception on Screen Size Switching via Screen Mode. (Scale is NaN),
			if (this.PushBackEnabled && !item.ItemRect.curr.Scale.Equals(1.0f)) {
				x += item.ItemRect.dest.Width * (item.ItemRect.curr.Scale - 1.0f) / 2f;
			}
			return (int)x;
		}

		/// <summary>
		/// Adds the focused item's growth and the edit gaps, so the scroll clamps allow for the
		/// enlarged content.
		/// </summary>
		protected override int GetTotalSize() {
			int totalSize = base.GetTotalSize();
			if (this.isFocused && this.PushBackEnabled) {
				Item item = this.GetItem(this.FocusedGroupIndex, this.FocusedItemIndex);
				if (item != null) {
					totalSize += (int)(item.ItemRect.dest.Width * (item.ItemRect.dest.Scale - 1));
				}
			}
			if (this.IsEditMode) {
				totalSize += editItemGap * 2;
			}
			return totalSize;
		}

		protected override bool UpdateItemSize(Item item, int newSizeWidth, int newSizeHeight, out int diff) {
			// A non-positive width or an unchanged width is ignored. Height is never applied in
			// this layout.
			if (newSizeWidth <= 0 || newSizeWidth == item.UnitWidth) {
				diff = 0;
				return false;
			} else {
				// For example, a unit width going from 10 to 12 gives diff = UnitToPixel(2).
				diff = DisplayMetrics.Instance.UnitToPixel(newSizeWidth - item.UnitWidth);
				item.UnitWidth = newSizeWidth;
				item.ItemRect.SetChanges(w: DisplayMetrics.Instance.UnitToPixel(newSizeWidth));
				return true;
			}
		}

		protected override void DoDragEnd(RenderEvent req) {
			// The move must run before Clear, since MoveDraggingItem reads DragItemInfo. Setting
			// curr.X to the drop point makes the item animate from where it was released.
			this.MoveDraggingItem();
			this.DragItemInfo.Item.ItemRect.curr.X = this.DragItemInfo.CurrentItemStart;
			this.DragItemInfo.Item.IsDragging = false;
			this.DragItemInfo.Clear();
			this.IsDraggingMode = false;
			this.needUpdate = true;
		}

		protected override void GetItemCurrPos(Item item, out float x, out float y) {
			if (item.IsDragging) {
				x = this.DragItemInfo.CurrentItemStart;
				y = item.ItemRect.curr.Y;
			} else {
				base.GetItemCurrPos(item, out x, out y);
			}
		}
		#endregion

	   protected override bool CheckDragToSide(float offset) {
			float itemWidth = this.DragItemInfo.Item.ItemRect.Width;
			// A side is reached once half the item passes a container edge, and the dragged
			// distance is clamped at that point. For example, with width 200, start 50 and offset
			// -160, the sum -110 is at most -100, so the side is START with distance -150.
			if (this.DragItemInfo.DragStartPosition + offset <= -itemWidth / 2f) {
				this.DragToSideType = SideType.START;
				this.DragItemInfo.DraggedDistance = -itemWidth / 2f - this.DragItemInfo.DragStartPosition;
				return true;
			} else if (this.DragItemInfo.DragStartPosition + offset + itemWidth / 2f >= this.containerPixelWidth) {
				this.DragToSideType = SideType.END;
				this.DragItemInfo.DraggedDistance = this.containerPixelWidth - itemWidth / 2f - this.DragItemInfo.DragStartPosition;
				return true;
			} else {
				this.DragToSideType = SideType.NONE;
				this.DragItemInfo.DraggedDistance = offset;
				return false;
			}
		}

		protected override void MoveDraggingItem() {
			if (this.DragItemInfo.Item == null) {
				return;
			}
			int groupIndex = this.DragItemInfo.Item.GroupIndex;
			int fromIndex = this.DragItemInfo.Item.ItemIndex;
			int toIndex = -1;
			// A positive difference means the item was dragged past its resting place toward the
			// end, so the search goes forward.
			float diff = this.DragItemInfo.CurrentItemStart - this.DragItemInfo.Item.ItemRect.dest.X;
			if (diff > 0) {
				toIndex = this.FindToIndex(false, groupIndex, fromIndex);
			} else {
				toIndex = this.FindToIndex(true, groupIndex, fromIndex);
			}
			if (toIndex != -1 && toIndex != fromIndex) {
				this.DoMove(groupIndex, fromIndex, toIndex);
				this.SendMainEvent(new MainEvent(0, MainEvent.EType.RQ_MOVE, 0, false) { move = { from = fromIndex, to = toIndex }, groupIndex = groupIndex }, EventManager.Priority.Immediate);
			}
		}

		internal override float GetItemPostion(int groupIndex, int itemIndex) {
			Item item = this.GetItem(groupIndex, itemIndex);
			if (item != null) {
				// The screen X is the item's content X plus the current scroll.
				return item.ItemRect.curr.X + this.renderCore.scrollPosition.curr;
			} else {
				return base.GetItemPostion(groupIndex, itemIndex);
			}
		}

		#region private functions
		/// <summary>
		/// Walks the neighbours in the drag direction while the dragged edge crosses each
		/// neighbour's midpoint, and stops at the first one it does not cross. The forward search
		/// stops at editModeEndIndex. For example, dragging from 2, an end that passes the
		/// midpoints of items 3 and 4 but not 5 gives 4. No movement returns fromIndex.
		/// </summary>
		private int FindToIndex(bool toPrev, int groupIndex, int fromIndex) {
			int toIndex = fromIndex;
			if (!toPrev) {
				for (int i = fromIndex + 1; i <= this.editModeEndIndex; i++) {
					Item tempItem = this.groupList[groupIndex].Items[i];
					if (this.DragItemInfo.CurrentItemEnd >= tempItem.ItemRect.dest.X + tempItem.ItemRect.Width / 2) {
						toIndex = i;
					} else {
						break;
					}
				}
			} else {
				for (int i = fromIndex - 1; i >= 0; i--) {
					Item tempItem = this.groupList[groupIndex].Items[i];
					if (this.DragItemInfo.CurrentItemStart <= tempItem.ItemRect.dest.X + tempItem.ItemRect.Width / 2) {
						toIndex = i;
					} else {
						break;
					}
				}
			}
			return toIndex;
		}

		/// <summary>
		/// Sets the destination X for an inclusive range that may span groups. It is measured from
		/// each item's base X, so an offset of 0 restores the resting positions and a positive
		/// offset pushes items away from the focus in either direction.
		/// </summary>
		private void UpdateItemsDestination(int startGroupIndex, int startItemIndex, int endGroupIndex, int endItemIndex, float offset) {
			for (int g = startGroupIndex; g <= endGroupIndex; g++) {
				Group group = this.groupList[g];
				int i = (g == startGroupIndex ? startItemIndex : 0);
				int max = (g == endGroupIndex ? endItemIndex : group.Items.Count - 1);

				for (; i <= max; i++) {
					Item item = group.Items[i];
					item.ItemRect.dest.X = this.UIDirection == UIDirection.RTL ? (item.ItemRect.X - offset) : (item.ItemRect.X + offset);
				}
			}
		}
		#endregion
	}
}
