/*
 * Shows multi-line text inside a clipped, focusable box and scrolls it vertically by moving the
 * inner TextBox's PositionY, keeping it between SizeHeight - textBox.SizeHeight and 0. Up/Down
 * keys and mouse wheel steps, which are turned into synthetic key presses, go through Move and
 * ScrollText and step by a line or a page. Pan gestures move the text directly and end with an
 * animated fling. A background plate behind the text is shown only while the component is focused,
 * and two events report the text height and its current Y offset after changes.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using AUIView = Tizen.NUI.BaseComponents.View;


namespace Tizen.TV.FLUX.Component
{
	internal class ScrollableText : Component
	{
		/// <summary>
		/// Step size for key and wheel scrolling: one line of text, or as many whole lines as fit
		/// in the visible height.
		/// </summary>
		public enum ScrollTypes
		{
			Line,
			Page,
		}

		/// <summary>
		/// When false, ApplyComponentStateSpec returns at once, so the plate keeps its current
		/// visibility and the base state handling is skipped as well.
		/// </summary>
		internal bool TextBackgroundEnabled { get; set; } = true;

		private UIPlate uiPlate;
		private TextBox textBox;
		private PanGestureDetector panGestureDetector;
		private FluxAnimationPlayer scrollAni;
		private ScrollTypes scrollType;
		private int scrollDistance;

		/// <summary>
		/// Backing delegates for the two events below; they are raised only through the Send
		/// helpers near the end.
		/// </summary>
		private EventHandler<int> textNaturalHeightChangedEventHandler;
		private EventHandler<Vector2> textPositionYChangedEventHandler;

		public ScrollableText() : base()
		{
			this.Initialize();
		}

		/// <summary>
		/// Only "Up" and "Down" play the navigation sound and scroll, and the result tells whether
		/// the text actually moved; any other string returns false silently.
		/// </summary>
		public bool Move(string direction)
		{
			FluxLogger.InfoP("--- direction = %s1", s1: direction);
			if (direction == "Up" || direction == "Down")
			{ 
				AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
				return this.ScrollText(direction);
			}
			return false;
		}

		public TextBox GetTextBox()
		{
			return this.textBox;
		}

		/// <summary>
		/// Only an explicit dispose unhooks handlers and destroys the child views; the text box's
		/// handler is removed before that view is destroyed.
		/// </summary>
		protected override void Dispose(DisposeTypes type)
		{
			if (this.disposed)
			{
				return;
			}

			if (type == DisposeTypes.Explicit)
			{
				base.Relayout -= OnRelayout;
				base.WheelEvent -= OnWheelEvent;

				if (this.panGestureDetector != null)
				{
					this.panGestureDetector.Detected -= OnPanGestureDetected;
					this.panGestureDetector.DetachAll();
					this.panGestureDetector.Dispose();
					this.panGestureDetector = null;
				}

				DestroyUtility.DestroyFluxAnimationPlayer(ref this.scrollAni);
				DestroyUtility.DestroyView(ref this.uiPlate);

				this.textBox.EnlargeChangedEvent -= OnEnlargeChangedEvent;
				DestroyUtility.DestroyView(ref this.textBox);
			}

			base.Dispose(type);
		}

		public event EventHandler<int> TextNaturalHeightChanged
		{
			add
			{
				this.textNaturalHeightChangedEventHandler += value;
			}

			remove
			{
				this.textNaturalHeightChangedEventHandler -= value;
			}
		}

		public event EventHandler<Vector2> TextPositionYChanged
		{
			add
			{
				this.textPositionYChangedEventHandler += value;
			}

			remove
			{
				this.textPositionYChangedEventHandler -= value;
			}
		}

		/// <summary>
		/// A new value takes effect on the next key or wheel scroll, since ScrollText recomputes
		/// the distance each time.
		/// </summary>
		public ScrollTypes ScrollType
		{
			get
			{
				return scrollType;
			}
			set
			{
				if (this.scrollType == value)
				{
					return;
				}

				this.scrollType = value;
			}
		}

		public string Text
		{
			get
			{
				return textBox.Text;
			}
			// New text always starts scrolled to the top, and both events fire so listeners can
			// update with the new height.
			set
			{
				textBox.Text = value;
				FluxLogger.InfoP("text = %s1, w = %d1, h = %d2", (int)textBox.SizeWidth, (int)textBox.SizeHeight, s1: value);
				textBox.Position2D.Y = 0;
				SendTextNaturalHeightChangedEvent();
				SendTextPositionYChangedEvent();
			}
		}

		public Extents UnitPadding
		{
			get
			{
				return textBox.UnitPadding;
			}

			set
			{
				textBox.UnitPadding = value;
			}
		}

		/// <summary>
		/// The plate is added before the text box so the text draws above it. Clipping hides the
		/// parts of the text box moved outside the component. The pan detector is attached to the
		/// text box itself and reacts only to vertical drags.
		/// </summary>
		private void Initialize()
		{
			CreateUIPlate();
			CreateTextBox();

			Focusable = true;
			this.ClippingMode = ClippingModeType.ClipToBoundingBox;

			this.scrollType = ScrollTypes.Line;

			// PanGestureDetector only support vertical direction.
			this.panGestureDetector = new PanGestureDetector();
			this.panGestureDetector.Attach(textBox);
			this.panGestureDetector.AddDirection(PanGestureDetector.DirectionVertical);
			this.panGestureDetector.Detected += OnPanGestureDetected;

			this.PointingBehavior = PointingBehaviorMode.ExecuteIsFocus;
			base.Relayout += OnRelayout;
			base.WheelEvent += OnWheelEvent;
		}

		/// <summary>
		/// Returns the text box's Y after applying posY, clamped to the scrollable range; when the
		/// text fits, the current Y comes back unchanged. Example: visible height 300 and text
		/// height 900 give the range -600 to 0, so Y -550 moved by -100 is clamped to -600.
		/// </summary>
		private float GetUpdatedTextBoxPositionY(float posY)
		{
			float textBoxPosY = textBox.PositionY;

			if (textBox.SizeHeight <= SizeHeight)
			{
				return textBoxPosY;
			}

			textBoxPosY += posY;

			if (textBoxPosY < SizeHeight - textBox.SizeHeight)
			{
				textBoxPosY = SizeHeight - textBox.SizeHeight;
			}
			else if (textBoxPosY > 0)
			{
				textBoxPosY = 0;
			}

			return textBoxPosY;
		}

		/// <summary>
		/// Started stops any running fling animation; Continuing follows the finger by its
		/// displacement; Finished projects the release velocity, times 100, to a clamped target and
		/// animates PositionY there.
		/// </summary>
		private void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
		{
			// Allow a pan gesture only with the primary mouse button (left button)
			if (!GestureDetector.Instance.IsPrimaryMouseButton(e.PanGesture))
			{
				return;
			}

			if (Gesture.StateType.Started == e.PanGesture.State)
			{
				this.scrollAni?.Stop(FluxAnimationPlayer.EndActions.StopFinal);
			}
			else if (Gesture.StateType.Continuing == e.PanGesture.State)
			{
				textBox.PositionY = GetUpdatedTextBoxPositionY(e.PanGesture.ScreenDisplacement.Y);
			}
			else if (Gesture.StateType.Finished == e.PanGesture.State)
			{
				float posY = GetUpdatedTextBoxPositionY(e.PanGesture.ScreenVelocity.Y * 100);

				// The animation player is created on the first fling and then reused, cleared
				// before each new target.
				if (scrollAni == null)
				{
					scrollAni = new FluxAnimationPlayer(MotionTypes.Scroll_01);
				}

				scrollAni.Clear();
				scrollAni.AnimateTo(textBox, "PositionY", posY);			
				scrollAni.Play(); 
			}

			SendTextPositionYChangedEvent();
		}

		private void CreateUIPlate()
		{
			this.uiPlate = new UIPlate()
			{
				Name = "BG",
				WidthResizePolicy = ResizePolicyType.FillToParent,
				HeightResizePolicy = ResizePolicyType.FillToParent,
			};

			this.uiPlate.Hide();
			Add(this.uiPlate);
		}

		/// <summary>
		/// OverflowOption is set here and set again on every relayout.
		/// </summary>
		private void CreateTextBox()
		{
			this.textBox = new TextBox("C_TextBoxMultiLine_01")
			{
				Name = "TextBox",
				IsTextEnlarge = true,
				OverflowOption = 3,
			};

			this.textBox.EnlargeChangedEvent += OnEnlargeChangedEvent;
			Add(textBox);
		}

		/// <summary>
		/// A change in text enlargement resets scrolling to the top and refreshes both events.
		/// </summary>
		private void OnEnlargeChangedEvent(object sender, EventArgs e)
		{
			TextBox tBox = sender as TextBox;
			if (tBox != null)
			{
				tBox.PositionY = 0;
				SendTextNaturalHeightChangedEvent();
				SendTextPositionYChangedEvent();
			}
		}

		/// <summary>
		/// Only key-down presses are handled; the key is mapped to a vertical direction name, and
		/// Up or Down goes to Move.
		/// </summary>
		public override bool OnKey(Key key)
		{
			Key.StateType state = key.State;
			
			if (state == Key.StateType.Down)
			{
				string keyPressed = TVKeyExtension.KeyPressedNameInVerticalDirection(key);
				switch (keyPressed)
				{
					case "Up":
					case "Down":
						return Move(keyPressed);
					default:
						return false;
				}
			}
			return false;
		}

		/// <summary>
		/// A null conversion means the wheel event is not a vertical step, so it is left unhandled.
		/// </summary>
		private bool OnWheelEvent(object source, AUIView.WheelEventArgs e)
		{
			string keyPressed = GestureDetector.Instance.ConvertWheelEventToVertical(e);
			if (keyPressed == null)
			{
				return false;
			}

			// Mouse Wheel Down: Scroll Up, because View only moves to the region that user wants to see.
			// Mouse Wheel Up: Scroll Down
			Key key = new Key()
			{
				KeyPressedName = keyPressed,
				State = Key.StateType.Down
			};

			return OnKey(key);
		}

		/// <summary>
		/// The sender is read as a Component; if it is not one, the text box width becomes 0. Every
		/// relayout also scrolls the text back to the top.
		/// </summary>
		private void OnRelayout(object sender, EventArgs e)
		{
			float width = 0;
			float height = 0;
			string name = null;

			Component component = sender as Component;
			if (component != null)
			{
				width = component.SizeWidth;
				height = component.SizeHeight;
				name = component.Name;
			}

			textBox.SizeWidth = width;
			// To ensure PositionY value is 0.
			textBox.Position2D.Y = 0;
			textBox.OverflowOption = 3;

			SendTextNaturalHeightChangedEvent();
			SendTextPositionYChangedEvent();

			uiPlate.SizeWidth = SizeWidth;
			uiPlate.SizeHeight = SizeHeight;
			uiPlate.UpdateLayout();
			FluxLogger.InfoP("name = %s1, width = %d1, height = %d2, textBox.Height = %d3", (int)width, (int)height, (int)textBox.SizeHeight, s1: name);
		}

		/// <summary>
		/// Line height is the text box height divided by its line count, truncated. Page mode keeps
		/// whole lines: visible height 300 with line height 40 gives 7 lines, a 280-pixel step.
		/// </summary>
		private void UpdateScrollDistance()
		{
			int lineHeight = 0;
			if (textBox.LineCount > 0)
			{
				lineHeight = (int)(textBox.SizeHeight / textBox.LineCount);
			}
			FluxLogger.InfoP("lineHeight = %d1", lineHeight);

			if (scrollType == ScrollTypes.Line)
			{
				scrollDistance = lineHeight;
			}
			else
			{
				scrollDistance = (int)(SizeHeight / lineHeight) * lineHeight;
				FluxLogger.InfoP("scrollDistance = %d1", scrollDistance);
			}
		}

		/// <summary>
		/// Text no taller than the component returns false without moving or sending events;
		/// otherwise the distance is recomputed first, and the position event is sent after either
		/// direction.
		/// </summary>
		private bool ScrollText(string direction)
		{
			float textBoxHeight = textBox.SizeHeight;
			float textBoxY = textBox.PositionY;
			float windowsHeight = SizeHeight;
			FluxLogger.InfoP("textBoxHeight = %d1, textBoxY = %d2, windowsHeight = %d3", (int)textBoxHeight, (int)textBoxY, (int)windowsHeight);

			// If the height of textBox is less than the windowsHeight, textBox can't be scrolled.
			bool isScrolled = false;
			if (textBoxHeight <= windowsHeight)
			{
				FluxLogger.InfoP("textBox's height <= windows's height, can't be scrolled.");
				return isScrolled;
			}

			UpdateScrollDistance();

			if (direction == "Up")
			{
				isScrolled = ScrollUp(textBoxHeight, textBoxY, windowsHeight);
			}
			else
			{
				isScrolled = ScrollDown(textBoxHeight, textBoxY, windowsHeight);
			}

			// Send text status when textBox's status has been changed.
			SendTextPositionYChangedEvent();
			return isScrolled;
		}

		/// <summary>
		/// The remaining distance to the top is -Y. A full step is taken only if at least the step
		/// plus the top padding in pixels is left; otherwise Y snaps to 0. Example with step 40 and
		/// padding 20 px: Y -100 goes to -60, while Y -50 goes to 0.
		/// </summary>
		private bool ScrollUp(float textBoxHeight, float textBoxY, float windowsHeight)
		{
			// If the textBox has been scrolled to the top, can't be scrolled up.
			bool isScrolled = false;
			if (textBoxY >= 0)
			{
				FluxLogger.InfoP("textBox has been scrolled to top, can't be scrolled up anymore.");
				return isScrolled;
			}

			float remainDistance = -textBoxY;
			if (remainDistance >= scrollDistance + DisplayMetrics.Instance.UnitToPixel((int)UnitPadding.Top))
			{
				textBoxY += scrollDistance;
			}
			else
			{
				textBoxY += remainDistance;
			}

			FluxLogger.InfoP("scrollDistance = %d1, remainDistance = %d2, textBoxY = %d3", scrollDistance, (int)remainDistance, (int)textBoxY);
			// Set textBox's position and end the scrolling
			textBox.PositionY = textBoxY;

			return true;
		}

		/// <summary>
		/// The remaining distance is how much further Y can drop before the text's bottom meets the
		/// component's bottom. Example with text 900, visible 300, step 40 and bottom padding 20
		/// px: Y -500 leaves 100 and moves to -540, while Y -560 leaves 40 and snaps to -600.
		/// </summary>
		private bool ScrollDown(float textBoxHeight, float textBoxY, float windowsHeight)
		{
			// If the textBox has been scrolled to the bottom, can't be scrolled down.
			bool isScrolled = false;
			if (textBoxY <= (windowsHeight - textBoxHeight))
			{
				FluxLogger.InfoP("textBox has been scrolled to bottom, can't be scrolled down anymore.");
				return isScrolled;
			}

			float remainDistance = textBoxHeight - windowsHeight + textBoxY;
			if (remainDistance >= scrollDistance + DisplayMetrics.Instance.UnitToPixel((int)UnitPadding.Bottom))
			{
				textBoxY -= scrollDistance;
			}
			else
			{
				textBoxY -= remainDistance;
			}

			FluxLogger.InfoP("scrollDistance = %d1, remainDistance = %d2, textBoxY = %d3", scrollDistance, (int)remainDistance, (int)textBoxY);
			// Set textBox's position and end the scrolling
			textBox.PositionY = textBoxY;

			return true;
		}

		/// <summary>
		/// Reports the text box height truncated to int.
		/// </summary>
		private void SendTextNaturalHeightChangedEvent()
		{
			textNaturalHeightChangedEventHandler?.Invoke(this, (int)textBox.SizeHeight);
		}

		/// <summary>
		/// Packs two values into a Vector2: X is the text box height and Y its current vertical
		/// offset, 0 at the top and negative when scrolled down.
		/// </summary>
		private void SendTextPositionYChangedEvent()
		{
			textPositionYChangedEventHandler?.Invoke(this, new Vector2(textBox.SizeHeight, textBox.Position2D.Y));
		}

		/// <summary>
		/// The plate is shown when the state string contains the focused state and hidden
		/// otherwise; the base call runs only after that.
		/// </summary>
		internal override void ApplyComponentStateSpec(string currentState, FluxAnimationPlayer animator = null)
		{
			if (TextBackgroundEnabled == false)
			{
				return;
			}

			if (this.uiPlate == null)
			{
				return;
			}

			if (currentState.Contains(StateUtility.Focused))
			{
				this.uiPlate.Show();
			}
			else
			{
				this.uiPlate.Hide();
			}

			base.ApplyComponentStateSpec(currentState, animator);
		}
	}
}
