/*
 * Shows an animation inside a NUI component: either a vector animation read from a JSON file
 * through a child AnimatedVectorImageView, or an image sequence played by a FrameAnimation
 * attached to a child ImageView. The isVector flag picks which child the playback, frame and color
 * members forward to. It is set by loading a folder (judged by the first file's extension), a JSON
 * path or an image array. Bindable properties hand each new value to a private setter that stores
 * it in a field and pushes it to the active child, and SetProperty re-pushes a non-default loop
 * count, overlay color and frame index whenever a new source is loaded. ResourceReady and Finished
 * are relayed from the vector view, while the image-sequence path raises ResourceReady itself once
 * it has frames.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The frame image widget
    /// </summary>
    public class FrameImageBox : Component
    {
        /// <summary>
        /// This is a infinite loop value to represent specific animatin attribute.
        /// This contant is often using to set the repeat count in key-frame animation.
        /// <see cref="LoopCount"/> Infinite loop 
        /// </summary>
        public const int INFINITELOOP = -1;

        /// <summary>
        /// Overlay theme color
        /// </summary>
        public const string OverlayThemeColor = "OverlayColor";

        /// <summary>
        /// Event arguments that passed via the Finished signal.
        /// </summary>
        public class FinishedEventArgs : EventArgs
        {
        }

        /// <summary>
        /// Finished signals event handler.
        /// </summary>
        public event EventHandler<FinishedEventArgs> Finished
        {
            // Finished handlers are kept in finishedHandler, which is invoked only from
            // AnimatedVectorFinished, so subscribers hear only about vector animations ending;
            // image sequences raise no Finished event here.
            add
            {
                finishedHandler += value;
            }
            remove
            {
                finishedHandler -= value;
            }
        }

        /// <summary>
        /// Each bindable property below follows one pattern: propertyChanged hands the new value to
        /// a matching private setter, which stores it in a field and applies it to the active child
        /// view, and defaultValueCreator reads that field back, so a read before any set returns
        /// this instance's current field value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty JsonFilePathProperty =
            BindableProperty.Create(nameof(JsonFilePath), typeof(string), typeof(FrameImageBox), default(string), propertyChanged: (bindable, oldValue, newValue) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                // Setting a path creates the vector view if needed and switches this component to
                // vector mode; see privateJsonFilePath.
                frameImageBox.privateJsonFilePath = (string)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                return frameImageBox.privateJsonFilePath;
            });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ImageArrayProperty =
            BindableProperty.Create(nameof(ImageArray), typeof(string[]), typeof(FrameImageBox), default(string[]), propertyChanged: (bindable, oldValue, newValue) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                frameImageBox.privateImageArray = (string[])newValue;
            }, defaultValueCreator: (bindable) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                return frameImageBox.privateImageArray;
            });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty FolderPathProperty =
            BindableProperty.Create(nameof(FolderPath), typeof(string), typeof(FrameImageBox), default(string), propertyChanged: (bindable, oldValue, newValue) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                // A non-null path reloads the whole source from disk; a null path is stored but
                // UpdateResource loads nothing for it.
                frameImageBox.privateFolderPath = (string)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                return frameImageBox.privateFolderPath;
            });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ScaleTypeProperty =
            BindableProperty.Create(nameof(ScaleType), typeof(ScaleTypes), typeof(FrameImageBox), default(ScaleTypes), propertyChanged: (bindable, oldValue, newValue) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                frameImageBox.privateScaleType = (ScaleTypes)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                return frameImageBox.privateScaleType;
            });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty LiteAnimationOffProperty =
            BindableProperty.Create(nameof(LiteAnimationOff), typeof(bool), typeof(FrameImageBox), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                frameImageBox.privateLiteAnimationOff = (bool)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                return frameImageBox.privateLiteAnimationOff;
            });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentFrameIndexProperty =
            BindableProperty.Create(nameof(CurrentFrameIndex), typeof(int), typeof(FrameImageBox), default(int), propertyChanged: (bindable, oldValue, newValue) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                // Routed through privateCurrentFrameIndex, which range-checks the index only for
                // image sequences.
                frameImageBox.privateCurrentFrameIndex = (int)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                return frameImageBox.privateCurrentFrameIndex;
            } );

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty LoopCountProperty =
            BindableProperty.Create(nameof(LoopCount), typeof(int), typeof(FrameImageBox), default(int), propertyChanged: (bindable, oldValue, newValue) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                // The stored count is mapped differently per mode; see privateLoopCount.
                frameImageBox.privateLoopCount = (int)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                return frameImageBox.privateLoopCount;
            } );

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty UnitCornerRadiusProperty =
            BindableProperty.Create(nameof(UnitCornerRadius), typeof(Vector4), typeof(FrameImageBox), default(Vector4), propertyChanged: (bindable, oldValue, newValue) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                // The value is in layout units and is converted to pixels by
                // privateUnitCornerRadius.
                frameImageBox.privateUnitCornerRadius = (Vector4)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                return frameImageBox.privateUnitCornerRadius;
            } );

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SynchronousLoadingProperty =
            BindableProperty.Create(nameof(SynchronousLoading), typeof(bool), typeof(FrameImageBox), false, BindingMode.OneWay, null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                // Only a non-null value reaches the setter, since casting null to bool would
                // throw.
                if (newValue != null)
                {
                    frameImageBox.privateSynchronousLoading = (bool)newValue;
                }
            }, defaultValueCreator: (bindable) =>
            {
                FrameImageBox frameImageBox = (FrameImageBox)bindable;
                return frameImageBox.privateSynchronousLoading;
            });

        /// <summary>
        /// ResourceReady event's event args
        /// </summary>
        public class ResourceReadyEventArgs : EventArgs
        {
        }

        /// <summary>
        /// ResourceReady event handler.
        /// </summary>
        public event EventHandler<ResourceReadyEventArgs> ResourceReady
        {
            // Subscribing while in image-sequence mode re-runs EmitSequenceAnimationResourceReady,
            // which, when frames are already set, invokes every handler at once, earlier
            // subscribers included; vector mode waits for the view's own ResourceReady instead.
            add
            {
                resourceReadyHandler += value;
                if (!isVector)
                {
                    EmitSequenceAnimationResourceReady();
                }
            }
            remove
            {
                resourceReadyHandler -= value;
            }
        }

        /// <summary>
        /// Possible values are defined in <see cref="ScaleTypes"/>
        /// </summary>
        public enum ScaleTypes
        {
            /// <summary>
            /// Scale type FILL 
            /// </summary>
            Fill,

            /// <summary>
            /// Scale type FIT 
            /// </summary>
            Fit,
        };

        /// <summary>
        /// Used only in motion vector animation. AnimationStates determines the action of AnimatedVectorImageView
        /// </summary>
        public enum AnimationStates
        {
            /// <summary>
            /// Stopped
            /// </summary>
            Stopped,
            /// <summary>
            /// Playing
            ///  <see cref="Play"/>
            /// </summary>
            Playing,
            /// <summary>
            /// Paused
            /// <seealso cref="Pause"/>
            /// </summary>
            Paused,
        };

        /// <summary>
        /// Used when calling Stop method. The animation stop behavior is determined by EndActions.
        /// </summary>
        public enum EndActions
        {
            /// <summary>
            /// Immediately stops the animation. The animation ends at the current state. OnFinished isn't called.
            /// </summary>
            Cancel,
            /// <summary>
            /// Immediately stops the animation and discards it. The animation returns to the first frame. OnFinished isn't called.
            /// </summary>
            Discard,
            /// <summary>
            /// Immediately snaps the animation to the final frame. OnFinished is called.
            /// </summary>
            StopFinal,
            /// <summary>
            /// Stops the animation, which is hidden (no file shows more of it).
            /// </summary>
            Hide,
        };

        /// <summary>
        /// LoadingStatus Type
        /// </summary>
        public enum LoadingStatusType
        {
             /// <summary>
             /// Preparing
             /// </summary>
             Preparing,
             /// <summary>
             /// Ready
             /// </summary>
             Ready,
             /// <summary>
             /// Failed
             /// </summary>
             Failed,
        };

        /// <summary>
        /// create FrameImageBox
        /// </summary>
        public FrameImageBox() : base()
        {
            // No child view is made yet: Initialize with no path only counts the instance, and the
            // animator is created when a source is set.
            Initialize();
        }

        /// <summary>
        /// create FrameImageBox with folderPath
        /// </summary>
        public FrameImageBox(string folderPath) : base()
        {
            // Loads the folder at once, so a missing or empty folder throws from the constructor.
            Initialize(folderPath);
        }

        /// <summary>
        /// Preset constructor for custom theme
        /// </summary>
        internal FrameImageBox(string preset, string name) : base(preset, name)
        {
            Initialize();
        }

        // Dispose pattern implementation
        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            // Returns early once disposed so the live-instance counter is not decremented a second
            // time.
            if (this.disposed)
            {
                return;
            }

            LiveFrameImageBoxCount--;

            // Child objects are released only on explicit disposal; the frame animation is
            // destroyed before the image view it is attached to.
            if (type == DisposeTypes.Explicit)
            {
                DestroyUtility.DestroyFrameAnimation<FrameAnimation>(ref frameAnimation);
                DestroyUtility.DestroyView<ImageView>(ref imageView);
                if (vectorAnimationView != null)
                {
                    // Handlers are detached and playback cancelled first so no ResourceReady or
                    // Finished callback reaches this instance while its view is torn down.
                    vectorAnimationView.ResourceReady -= AnimatedVectorResourceReady;
                    vectorAnimationView.Finished -= AnimatedVectorFinished;
                    vectorAnimationView.Stop(AnimatedVectorImageView.EndActions.Cancel);
                    DestroyUtility.DestroyView<AnimatedVectorImageView>(ref vectorAnimationView); 
                }
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Plays the current animation. The animation plays from the current frame (CurrentFrame).
        /// </summary>
        public void Play()
        {
            // In lite mode (a model that is not full-smart and liteAnimationoff true, its default)
            // the animation is started and at once stopped with StopFinal, so the view jumps
            // straight to its last frame instead of playing.
            if (isVector)
            {
                vectorAnimationView?.Play();
                
                if (!UIConfig.IsFullSmart && liteAnimationoff == true)
                {
                    vectorAnimationView?.Stop(AnimatedVectorImageView.EndActions.StopFinal);
                }
            }
            else
            {
                frameAnimation?.Play();
                
                if (!UIConfig.IsFullSmart && liteAnimationoff == true)
                {
                    frameAnimation?.Stop(Animation.EndActions.StopFinal);
                }
            }
        }

        /// <summary>
        /// Pauses the current animation.
        /// </summary>
        public void Pause()
        {
            if (isVector)
            {
                vectorAnimationView?.Pause();
            }
            else
            {
                frameAnimation?.Pause();
            }
        }

        /// <summary>
        /// Stops the current animation.
        /// </summary>
        public void Stop(EndActions action = EndActions.Cancel)
        {
            // The cast is by underlying number (Cancel 0, Discard 1, StopFinal 2, Hide 3), so the
            // member order of this enum has to line up with the target enums for each action to
            // reach its namesake.
            if (isVector)
            {
                vectorAnimationView?.Stop((AnimatedVectorImageView.EndActions)action);
            }
            else
            {
                frameAnimation?.Stop((Animation.EndActions)action);
            }
        }

        /// <summary>
        /// Set the min and max frame
        /// </summary>
        /// <param name="minFrame">miniumFrame</param>
        /// <param name="maxFrame">maxFrame</param>
        /// <param name="reverse">it indicate the play's direction</param>
        public void SetMinandMaxFrame(int minFrame, int maxFrame, bool reverse = false)
        {
            // Vector mode hands the range to the vector view; reverse swaps the bounds and sets
            // RepeatMode Reverse rather than building a new frame list.
            if (isVector == true)
            {
                if (vectorAnimationView != null)
                {
                    FluxLogger.ErrorP("%d1, SynchronousLoading:%d2, TotalFrame:%d3, LoadingStatus:%d4", ID, SynchronousLoading ? 1: 0, vectorAnimationView.TotalFrame, (int)LoadingStatus);

                    if (reverse == true)
                    {
                        vectorAnimationView.RepeatMode = AnimatedVectorImageView.RepeatModes.Reverse;
                        vectorAnimationView.SetMinAndMaxFrame(maxFrame, minFrame);
                    }
                    else
                    {
                        vectorAnimationView.RepeatMode = AnimatedVectorImageView.RepeatModes.Restart;
                        vectorAnimationView.SetMinAndMaxFrame(minFrame, maxFrame);
                    }
                }
            }
            else
            {
                // Bounds are checked against the full sequence, since frameImageArry is left
                // unchanged here and TotalFrameCount reads its length.
                if (((minFrame < 0) || (maxFrame >= TotalFrameCount)))
                {
                    FluxLogger.ErrorP("min[%d1], max[%d2] frame is wrong, TotalFrameCount:[%d3]", minFrame, maxFrame, TotalFrameCount);
                    return;
                }

                int index = 0;

                // Example with 10 frames, min 2 and max 5: a 4-slot array holding frames 2, 3, 4,
                // 5, or 5, 4, 3, 2 when reverse is true.
                userImageArry = new string[maxFrame - minFrame + 1];

                if (reverse == true)
                {
                    for (int i = maxFrame; i >= minFrame; i--)
                    {
                        userImageArry[index++] = frameImageArry[i];
                    }
                }
                else
                {
                    for (int i = minFrame; i <= maxFrame; i++)
                    {
                        userImageArry[index++] = frameImageArry[i];
                    }
                }

                // Only the animation's list changes; frameImageArry keeps every frame so a later
                // call can pick any other range.
                frameAnimation.ImageArray = userImageArry;
            }
        }

        /// <summary>
        /// set the min max frame by marker
        /// </summary>
        /// <param name="minMarker">minimum marker</param>
        /// <param name="maxMarker">maximum marker</param>
        /// <param name="reverse">it indicate the play's direction</param>
        public void SetMinandMaxFrameByMarker(string minMarker, string maxMarker, bool reverse = false)
        {
            // Markers exist only in vector files, so for image sequences the call just logs an
            // error.
            if (isVector == true)
            {
                if (reverse == true)
                {
                    vectorAnimationView.RepeatMode = AnimatedVectorImageView.RepeatModes.Reverse;
                    vectorAnimationView.SetMinMaxFrameByMarker(maxMarker, minMarker);
                }
                else
                {
                    vectorAnimationView.RepeatMode = AnimatedVectorImageView.RepeatModes.Restart;
                    vectorAnimationView.SetMinMaxFrameByMarker(minMarker, maxMarker);
                }
            }
            else
            {
                FluxLogger.ErrorP("Not supported this for png sequence type");
            }
        }

        public void Show()
        {
            base.Show();
        }

        public override bool SetColorByPropertyInternal(string property, Color color)
        {
            // The OverlayThemeColor key is handled here by setting OverlayColor, which forwards to
            // the active child; any other key goes to the base class, and false means neither
            // handled it.
            switch (property)
            {
                case OverlayThemeColor:
                    OverlayColor = color;
                    return true;
                default:
                    if (base.SetColorByPropertyInternal(property, color) == true)
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// It supports to display the json file while playing the animation.
        /// </summary>
        public string JsonFilePath
        {
            get
            {
                return (string)GetValue(JsonFilePathProperty);
            }
            set
            {
                SetValue(JsonFilePathProperty, value);
            }
        }

        /// <summary>
        /// It supports to display the image files according to the given array while animation.
        /// </summary>
        public string[] ImageArray
        {
            get
            {
                return (string[])GetValue(ImageArrayProperty);
            }
            set
            {
                SetValue(ImageArrayProperty, value);
            }
        }

        /// <summary>
        /// It supports to display the all files in the folder (given it's path) while animation.
        /// </summary>
        public string FolderPath
        {
            get
            {
                return (string)GetValue(FolderPathProperty);
            }
            set
            {
                SetValue(FolderPathProperty , value);
            }
        }

        /// <summary>
        /// It supports to set the ScaleType.
        /// </summary>
        public ScaleTypes ScaleType
        {
            get
            {
                return (ScaleTypes)GetValue(ScaleTypeProperty);
            }
            set
            {
                SetValue(ScaleTypeProperty , value);
            }
        }

        /// <summary>
        /// Indicates whether the light CPU mode is used or not in the fullsmart model
        /// </summary>
        public bool LiteAnimationOff
        {
            get
            {
                return (bool)GetValue(LiteAnimationOffProperty);
            }
            set
            {
                SetValue(LiteAnimationOffProperty, value);
            }
        }

        /// <summary>
        /// The range is 0 ~ totalframe -1.
        /// Setting value of the current frame.
        /// Current frame shows an image in a specific position.
        /// Check the total frame count using by TotalFrameCount.
        /// </summary>
        public int CurrentFrameIndex
        {
            get
            {
                return (int)GetValue(CurrentFrameIndexProperty);
            }
            set
            {
                SetValue(CurrentFrameIndexProperty, value);
            }
        }

        /// <summary>
        /// Setting value ​​of animation loop count.
        /// If it is 0, repeat infinitely. If it is 1 or more, it is repeated as much as that count.
        /// </summary>
        public int LoopCount
        {
            get
            {
                return (int)GetValue(LoopCountProperty);
            }
            set
            {
                SetValue(LoopCountProperty , value);
            }
        }

        /// <summary>
        /// Retrive total frame count.
        /// </summary>
        public int TotalFrameCount
        {
            // Reads the live count from whichever child is active and caches it; with no child the
            // last cached value, initially 0, is returned.
            get
            {
                if (isVector)
                {
                    if (vectorAnimationView != null)
                    {
                        totalFrameCount = vectorAnimationView.TotalFrame;
                        FluxLogger.ErrorP("ID:%d1, SynchronousLoading:%d2, TotalFrame:%d3, LoadingStatus:%d4", ID, SynchronousLoading ? 1: 0, vectorAnimationView.TotalFrame, (int)LoadingStatus);
                    }
                }
                else
                {
                    if(imageView != null)
                    {
                        // Counts the full loaded sequence, not a sub-range picked by
                        // SetMinandMaxFrame.
                        totalFrameCount = frameImageArry.Length;
                    }
                }
                return totalFrameCount;
            }
        }

        /// <summary>
        /// The range is 0 ~ totalframe -1.
        /// </summary>
        public int LastFrameIndex
        {
            // Uses the same source as TotalFrameCount minus one, so 24 frames give 23; with no
            // child the cached value, initially 0, is returned.
            get
            {
                if (isVector)
                {
                    if (vectorAnimationView != null)
                    {
                        lastFrameIndex = vectorAnimationView.TotalFrame - 1;
                        FluxLogger.ErrorP("%d1, SynchronousLoading:%d2, TotalFrame:%d3, LoadingStatus:%d4", ID, SynchronousLoading ? 1: 0, vectorAnimationView.TotalFrame, (int)LoadingStatus);
                    }
                }
                else
                {
                    if(imageView != null)
                    {
                        lastFrameIndex = frameImageArry.Length - 1;
                    }
                }
                return lastFrameIndex;
            }
        }

        /// <summary>
        /// It supports to check the animation's state.
        /// </summary>
        public AnimationStates AnimationState
        {
            get
            {
                // Only the vector branch updates the field, by numeric cast of the view's state or
                // its default when there is no view; for image sequences the getter returns the
                // field's initial value, Stopped.
                if (isVector)
                {
                    animationStates = (AnimationStates)(vectorAnimationView?.AnimationState ?? default(AnimatedVectorImageView.AnimationStates));
                }

                return animationStates;
            }
        }

        /// <summary>
        /// Setting value ​​of uniform border radius of this layout. It only available if the dimensions of radius are same.
        /// </summary>
        public Vector4 UnitCornerRadius
        {
            get
            {
                return (Vector4)GetValue(UnitCornerRadiusProperty);
            }
            set
            {
                SetValue(UnitCornerRadiusProperty, value);
            }
        }

        /// <summary>
        /// Setting value of synchronous loading.
        /// If set synchronous loading for lottie, the resource loading will be completed in a Constructor.
        /// so, it may  be impossible for the focus animation to work properly by simultaneous operation with other items
        /// </summary>
        public bool SynchronousLoading
        {
            get
            {
                return (bool)GetValue(SynchronousLoadingProperty);
            }
            set
            {
                SetValue(SynchronousLoadingProperty, value);
            }
        }
 
        /// <summary>
        /// It supports to check the Loading State. Only support json url set case.
        /// </summary>
        public LoadingStatusType LoadingStatus
        {
            get
            {
                // Vector mode reads the view's status by numeric cast; image-sequence mode returns
                // the value EmitSequenceAnimationResourceReady stored through the private setter.
                if (isVector == true)
                {
                    loadingStatusType = (LoadingStatusType)(vectorAnimationView?.LoadingStatus);
                }
                else
                {
                    FluxLogger.ErrorP("LoadingStatus getter only support json url set case.");
                }
                return loadingStatusType;
            }

            private set
            {
                loadingStatusType = value;
            }
        }

        [Obsolete("@Deprecated OverlayColor is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color OverlayColor
        {
            get
            {
                return overlayColor;
            }
            set
            {
                // The color is stored even when no child exists yet; SetProperty re-applies a
                // non-default color after a source loads.
                overlayColor = value;
                if (isVector)
                {
                    if (vectorAnimationView != null)
                    {
                        vectorAnimationView.Color = overlayColor;
                    }
                }
                else
                {
                    if (imageView != null)
                    {
                        imageView.Color = overlayColor;
                    }
                }
            }
        }

        [Obsolete("@Deprecated ThemeOverlayColorPreset is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeOverlayColorPreset
        {
            get
            {
                // Both theme properties edit the ThemeColor entry under the OverlayThemeColor key
                // rather than the color itself.
                return ThemeColor[OverlayThemeColor].ColorPreset;
            }
            set
            {
                ThemeColor[OverlayThemeColor].ColorPreset = value;
            }
        }

        [Obsolete("@Deprecated ThemeOverlayColorChip is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeOverlayColorChip
        {
            get
            {
                return ThemeColor[OverlayThemeColor].ColorChip;
            }
            set
            {
                ThemeColor[OverlayThemeColor].ColorChip = value;
            }
        }

        /// <summary>
        /// ApplyStateProperty, change duration to zero
        /// </summary>
        internal override void ApplyStateProperty(string changeState, FluxAnimationPlayer animator = null)
        {
            // With no state there is nothing to apply; with EnablePressedToNormalAnimation on, the
            // base behaviour is used; otherwise the current state's values are set directly,
            // animatable ones through SetPropertyBoost and the rest through SetProperty.
            if (State == null)
            {
                FluxLogger.FatalP("State is null");
                return;
            }
            if(Component.EnablePressedToNormalAnimation)
            {
                base.ApplyStateProperty(changeState, animator);
                return;
            }
            StateProperty sp = State.GetCurrentStateProperty();
            if(sp == null)
            {
                FluxLogger.FatalP("Property of state :{%s1} is null", changeState);
                return;
            }

            // Empty lists are skipped so no call is made for a state that changes nothing of that
            // kind.
            if (sp.animatable.Count != 0)
            {
                SetPropertyBoost(sp.animatable);
            }

            if (sp.unanimatable.Count != 0)
            {
                SetProperty(sp.unanimatable);
            }

            FluxLogger.DebugP("ApplyStateProperty done animtable [%d1] unanimatable [%d2] ", sp.animatable.Count, sp.unanimatable.Count);
            return;
        }

        /// <summary>
        /// Shared across all instances: Initialize increments it and Dispose decrements it, so it
        /// tracks instances not yet disposed.
        /// </summary>
        private static uint LiveFrameImageBoxCount = 0;


        private void Initialize(string folderPath = null)
        {
            LiveFrameImageBoxCount++;

            // Beyond 200 live instances each creation logs an error instead of an info line,
            // pointing at instances that are not being disposed.
            if (LiveFrameImageBoxCount > 200)
            {
                FluxLogger.ErrorP("FrameImageBox is %d1 created, please check the leak", LiveFrameImageBoxCount);
            }
            else
            {
                FluxLogger.InfoP("FrameImageBox is %d1 created", LiveFrameImageBoxCount);
            }

            // With the default null path nothing is loaded.
            UpdateResource(folderPath);
        }

        private void ApplyScaleType()
        {
            if (imageView == null)
            {
                return;
            }

            // Fit maps to ShrinkToFit; Fill and any other value map to Fill.
            switch (scaleType)
            {
                case ScaleTypes.Fit:
                    imageView.FittingMode = FittingModeType.ShrinkToFit;
                    break;
                default:
                    imageView.FittingMode = FittingModeType.Fill;
                    break;
            }
        }

        private void UpdateResource(string folderPath)
        {
            if (folderPath == null)
            {
                return;
            }
            // DirectoryInfo.GetFiles throws if the folder does not exist, and the exception
            // reaches the caller, including a constructor or the FolderPath setter.
            var dir = new DirectoryInfo(folderPath);

            var files = dir.GetFiles();

            // An empty folder is rejected with InvalidDataException, so files[0] below exists.
            if (files != null && files.Length == 0)
            {
                throw new InvalidDataException("There are no files in " + folderPath);
            }

            // Only the first file in the array decides the mode: a .json first file selects vector
            // playback, anything else an image sequence.
            isVector = ExistJsonFile(files[0]);
            // Loop count, frame index and overlay colour set earlier are kept across a folder
            // change. SetProperty at the end of SetFiles re-applies the values that differ from
            // their defaults to the active animator.
            CreateFrameAnimator(isVector);

            SetFiles(files);
        }

        private void CreateFrameAnimator(bool isVector)
        {
            // Each animator is created at most once per instance; an existing one of either kind
            // is reused and left in place.
            if(isVector)
            {
                CreateVectorAnimator();
            }
            else
            {
                CreateNativeAnimator();
            }
        }

        private void CreateVectorAnimator()
        {
            // SynchronousLoading is copied from the field at creation, so a value set before the
            // first vector source applies to the first load. Both event handlers are attached here
            // and detached in Dispose.
            if (vectorAnimationView == null)
            {
                FluxLogger.InfoP(" Start ");
                vectorAnimationView = new AnimatedVectorImageView
                {
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center,
                    PositionUsesPivotPoint = true,
                    SynchronousLoading = synchronousLoading
                };
                vectorAnimationView.ResourceReady += AnimatedVectorResourceReady;
                vectorAnimationView.Finished += AnimatedVectorFinished;
                Add(vectorAnimationView);
                // Lowered to the bottom so any other children of this component draw above the
                // animation.
                vectorAnimationView.LowerToBottom();
                FluxLogger.InfoP("End ID:%d1: SynchronousLoading:%d2", ID, Convert.ToInt32(vectorAnimationView.SynchronousLoading));
            }
        }

        private void CreateNativeAnimator()
        {
            if (imageView == null)
            {
                FluxLogger.InfoP(" Start ");
                imageView = new ImageView();
                // The image view and frame animation are created together, which is why other
                // members test imageView for null before using frameAnimation.
                frameAnimation = new FrameAnimation();

                Add(imageView);
                imageView.LowerToBottom();
                // The animation drives the attached image view's content; ApplyScaleType then
                // applies any scale type set before the view existed.
                frameAnimation.Attach(imageView);
                ApplyScaleType();
                FluxLogger.InfoP(" End ");
            }
        }
        private void AnimatedVectorFinished(object sender, global::System.EventArgs e)
        {
            FluxLogger.DebugP("ID:%d1: isVector :%d2, AnimatedVectorFinished", ID, Convert.ToInt32(isVector));

            // The isVector check drops a Finished that arrives after the component has switched to
            // an image sequence.
            if (isVector)
            {
                if (finishedHandler != null)
                {
                    FinishedEventArgs eventArgs = new FinishedEventArgs();

                    finishedHandler(this, eventArgs);
                }
            }
        }
        private void AnimatedVectorResourceReady(object sender, ImageView.ResourceReadyEventArgs e)
        {
            AnimatedVectorImageView view = sender as AnimatedVectorImageView;
            if (view is not null)
            {
                FluxLogger.DebugP("ID:%d1, URL : %s1", ID, view.ResourceURL);
            }
            // Forwarded for each load the vector view reports, whatever the sender.
            ResourceReadyEventArgs eventArgs = new ResourceReadyEventArgs();
            resourceReadyHandler?.Invoke(this, eventArgs);
        }

        private void EmitSequenceAnimationResourceReady()
        {
            // Reads the bindable getters, which return the private fields, so either an image
            // array or a non-empty folder path counts as loaded; otherwise the status goes back to
            // Preparing and no event is raised.
            if (ImageArray != null || !string.IsNullOrEmpty(FolderPath))
            {
                LoadingStatus = LoadingStatusType.Ready;
                resourceReadyHandler?.Invoke(this, new ResourceReadyEventArgs());
            }
            else
            {
                LoadingStatus = LoadingStatusType.Preparing;
            }
        }

        internal static int DefaultLastFrameIndex = int.MaxValue;

        /// <summary>
        /// Resets the three values that SetProperty compares against their defaults, so a reload
        /// after this re-applies none of them.
        /// </summary>
        private void InitProperty()
        {
            loopCount = defaultLoopCount;
            currentFrameIndex = defaultCurrentFrameIndex;
            overlayColor = defaultOverlayColor;
        }

        private static readonly Color defaultOverlayColor = Color.Transparent;
        private static readonly int defaultCurrentFrameIndex = 0;
        private static readonly int defaultLoopCount = 0;

        private bool ExistJsonFile(FileInfo fileInfo)
        {
            // Extension includes the leading dot and is compared case-insensitively, so data.JSON
            // matches, while a name with no extension gives an empty string and false.
            if(fileInfo.Extension?.ToLowerInvariant().CompareTo(".json") == 0)
            {
                return true;
            }
            return false;
        }

        private void SetFiles(FileInfo[] fileInfo)
        {
            FluxLogger.InfoP(" Start ");
            if (isVector)
            {
                if (vectorAnimationView != null)
                {
                    // Only the first file is used as the vector resource.
                    vectorResourceUrl = fileInfo[0].FullName;
                    // The logged URL is cut to its last 50 characters; for an 80-character path
                    // the slice starts at index 30, and a shorter path is logged whole.
                    FluxLogger.ErrorP("%d1, SynchronousLoading:%d2, URL:%s1", ID, SynchronousLoading ? 1: 0, vectorResourceUrl[Math.Max((vectorResourceUrl.Length - 50), 0)..]);
                    vectorAnimationView.ResourceURL = vectorResourceUrl;
                }
            }
            else
            {
                // Frames are ordered by the digits in the file name before the first dot, so
                // "img10.png" comes after "img9.png" where a plain string sort would put it first.
                // Names with no digits, or whose digits overflow an int, sort after numbered
                // names and among themselves in ordinal name order.
                Array.Sort(fileInfo, (f1, f2) =>
                {
                    {
                        // Only the part before the first dot is searched for digits:
                        // frame_12.v2.png yields 12, while frame.10.png yields no digits and sorts
                        // as unnumbered.
                        string[] name1 = f1.Name.Split('.');
                        string[] name2 = f2.Name.Split('.');

                        string reg1 = null;
                        string reg2 = null;
                        try
                        {
                            // All non-digits are stripped and the rest joined, so a1b2 becomes 12;
                            // if an exception is caught the string stays null, TryParse then fails
                            // and the name is treated as unnumbered.
                            reg1 = global::System.Text.RegularExpressions.Regex.Replace(name1[0], @"[^0-9]+", "");
                            reg2 = global::System.Text.RegularExpressions.Regex.Replace(name2[0], @"[^0-9]+", "");
                        }
                        catch (ArgumentException e)
                        {
                            FluxLogger.ErrorP("Failed to extract numbers from string : %s1", e.Message);
                        }
                        catch (global::System.Text.RegularExpressions.RegexMatchTimeoutException e)
                        {
                            FluxLogger.ErrorP("Failed to extract numbers from string : %s1", e.Message);
                        }

                        bool result1 = Int32.TryParse(reg1, global::System.Globalization.NumberStyles.Integer,
                                    global::System.Globalization.CultureInfo.CurrentCulture, out int num1);
                        bool result2 = Int32.TryParse(reg2, global::System.Globalization.NumberStyles.Integer,
                                    global::System.Globalization.CultureInfo.CurrentCulture, out int num2);

                        if (result1 && result2)
                        {
                            FluxLogger.InfoP(" End ");
                            return num1.CompareTo(num2);
                        }
                        if (result1 != result2)
                        {
                            FluxLogger.InfoP(" End ");
                            // Exactly one name is numbered here, and it sorts first.
                            return result1 ? -1 : 1;
                        }
                        FluxLogger.InfoP(" End ");
                        return string.CompareOrdinal(f1.Name, f2.Name);
                    }
                });

                List<string> tmp = new List<string>();


                // Non-image files are dropped after sorting, so stray files in the folder do not
                // become frames and do not change the order of the rest.
                foreach (FileInfo f in fileInfo)
                {
                    if (f is null)
                    {
                        continue;
                    }

                    bool isImageType = CheckImageType(f.Extension);
                    if (isImageType)
                    {
                        tmp.Add(f.FullName);
                    }
                }

                // With no usable images the method returns before frameImageArry, ResourceReady or
                // SetProperty are touched, leaving any earlier sequence in place.
                if (tmp.Count == 0)
                {
                    FluxLogger.InfoP(" End ");
                    return;
                }

                frameImageArry = tmp.ToArray();
                // The full list goes to the animation, replacing any sub-range set by
                // SetMinandMaxFrame.
                frameAnimation.ImageArray = frameImageArry;

                EmitSequenceAnimationResourceReady();
            }

            // Runs for both modes after the source is set, so stored values reach the new
            // animator.
            SetProperty();
            FluxLogger.InfoP(" End ");
        }

        bool CheckImageType(string extension)
        {
            // Case-insensitive; a null extension matches no case and returns false.
            switch (extension?.ToLowerInvariant())
            {
                case ".webp":
                case ".png":
                case ".jpg":
                case ".jpeg":
                case ".bmp":
                    return true;
                default:
                    return false;
            }
        }

        private void SetProperty()
        {
            // Each value is pushed only when it differs from its default, because the default is
            // already what a fresh animator shows. The private setters are called directly, since
            // the bindable property already holds the value and would not call them again; they
            // forward the value to whichever animator is now active.
            if (loopCount != defaultLoopCount)
            {
                privateLoopCount = loopCount;
            }

            if (overlayColor != defaultOverlayColor)
            {
                OverlayColor = overlayColor;
            }

            if (currentFrameIndex != defaultCurrentFrameIndex)
            {
                privateCurrentFrameIndex = currentFrameIndex;
            }

            if (isVector)
            {
                // Both children are sized to fill the component, so its size sets the animation's
                // size.
                vectorAnimationView.WidthResizePolicy = ResizePolicyType.FillToParent;
                vectorAnimationView.HeightResizePolicy = ResizePolicyType.FillToParent;
            }
            else
            {
                imageView.WidthResizePolicy = ResizePolicyType.FillToParent;
                imageView.HeightResizePolicy = ResizePolicyType.FillToParent;
            }
        }
        /// <summary>
        /// Switches to vector mode even for an empty path: the view is created if needed, gets the
        /// URL, and isVector becomes true; only a non-empty path rewinds to frame 0 and re-applies
        /// stored values.
        /// </summary>
        string privateJsonFilePath
        {
            get
            {
                return jsonFilePath;
            }

            set
            {
                CreateVectorAnimator();
                jsonFilePath = value;
                FluxLogger.ErrorP("%d1, SynchronousLoading:%d2, URL:%s1", ID, SynchronousLoading ? 1: 0, vectorResourceUrl);
                vectorAnimationView.ResourceURL = jsonFilePath;
                isVector = true;

                if (!string.IsNullOrEmpty(jsonFilePath))
                {
                    // Frame 0 is set before SetProperty, so a non-default stored frame index
                    // re-applied there takes effect instead.
                    vectorAnimationView.CurrentFrame = 0;
                    SetProperty();
                }
            }
        }

        /// <summary>
        /// Switches to image-sequence mode: the native animator is created if needed and gets the
        /// array as its frames, then stored values and ResourceReady follow as after a folder load.
        /// The caller's array is kept by reference.
        /// </summary>
        string[] privateImageArray
        {
            get
            {
                return frameImageArry;
            }

            set
            {
                CreateNativeAnimator();
                frameImageArry = new string[value.Length];
                frameImageArry = value;
                frameAnimation.ImageArray = frameImageArry;
                isVector = false;
                SetProperty();
                EmitSequenceAnimationResourceReady();
            }
        }

        /// <summary>
        /// Stores the path and reloads from disk; a null path is stored but loads nothing.
        /// </summary>
        string privateFolderPath
        {
            get
            {
                return folderPath;
            }
            set
            {
                folderPath = value;
                UpdateResource(folderPath);
            }

        }

        /// <summary>
        /// The scale type is applied at once to an existing image view, or later when
        /// CreateNativeAnimator runs; vector playback does not use it.
        /// </summary>
        ScaleTypes privateScaleType
        {
            get
            {
                return scaleType;
            }

            set
            {
                scaleType = value;
                ApplyScaleType();
            }
        }

        /// <summary>
        /// Only stored here; Play reads it to decide on lite mode.
        /// </summary>
        bool privateLiteAnimationOff
        {
            get
            {
                return liteAnimationoff;
            }

            set
            {
                liteAnimationoff = value;
            }
        }

        /// <summary>
        /// Vector mode sets the frame on the view with no range check. Image-sequence mode accepts
        /// 0 to TotalFrameCount - 1: with 10 frames, 3 shows frameImageArry[3] and 10 is logged and
        /// ignored.
        /// </summary>
        int privateCurrentFrameIndex
        {
            get
            {
                return currentFrameIndex;
            }

            set
            {
                currentFrameIndex = value;

                if (isVector)
                {
                    if (vectorAnimationView != null)
                    {
                        FluxLogger.ErrorP("ID:%d1, SynchronousLoading:%d2, LoadingStatus:%d3, currentFrameIndex:%d4", ID, SynchronousLoading ? 1: 0, (int)LoadingStatus, currentFrameIndex);
                        vectorAnimationView.CurrentFrame = currentFrameIndex;
                    }
                }
                else
                {
                    if ((value < 0) || (value >= TotalFrameCount))
                    {
                        FluxLogger.ErrorP("ID:%d1, current Frame is wrong [%d2], currentFrameIndex:TotalFrameCount:[%d3]", ID, value, TotalFrameCount);
                        return;
                    }
                    if (imageView != null)
                    {
                        // The running sequence is stopped with Discard before the image view is
                        // pointed straight at the chosen frame's file.
                        frameAnimation.Stop(Animation.EndActions.Discard);
                        imageView.ResourceUrl = frameImageArry[currentFrameIndex];
                    }
                }
            }
        }

        /// <summary>
        /// Maps LoopCount per mode. Vector: RepeatCount is one less, so 3 gives 2 and the default 0
        /// gives -1. Image sequence: a negative value such as INFINITELOOP turns on Looping, and 0
        /// or more is passed to LoopCount unchanged.
        /// </summary>
        int privateLoopCount
        {
            get
            {
                return loopCount;
            }
            set
            {
                loopCount = value;
                if (isVector)
                {
                    if (vectorAnimationView != null)
                    {
                        vectorAnimationView.RepeatCount = loopCount - 1;
                    }
                }
                else
                {
                    if (imageView != null)
                    {
                        if (loopCount < 0)
                        {
                            frameAnimation.Looping = true;
                        }
                        else
                        {
                            frameAnimation.LoopCount = loopCount;
                        }
                    }
                }
            }
        }

        Vector4 privateUnitCornerRadius
        {
            get
            {
                return unitRadius;
            }
            set
            {
                unitRadius = value;
                // Each component is truncated to whole units and converted to pixels, so 2.7 is
                // treated as 2 units. The result goes to the component itself and to one child:
                // the image view when present, otherwise the vector view.
                Vector4 radiusValue = new Vector4(DisplayMetrics.Instance.UnitToPixel((int)value.X), DisplayMetrics.Instance.UnitToPixel((int)value.Y), DisplayMetrics.Instance.UnitToPixel((int)value.Z), DisplayMetrics.Instance.UnitToPixel((int)value.W));
                CornerRadius = radiusValue;
                if (imageView != null)
                {
                    imageView.CornerRadius = radiusValue;
                }
                else if(vectorAnimationView != null)
                {
                    vectorAnimationView.CornerRadius = radiusValue;
                }
            }
        }

        /// <summary>
        /// Stored for vector views created later and forwarded to an existing one; image sequences
        /// do not use it.
        /// </summary>
        bool privateSynchronousLoading
        {
            get
            {
                return synchronousLoading;
            }
            set
            {
                synchronousLoading = value;

                if (isVector)
                {
                    if (vectorAnimationView != null)
                    {
                        vectorAnimationView.SynchronousLoading = synchronousLoading;
                    }
                }
                FluxLogger.FatalP("SynchronousLoading :%d1", synchronousLoading ? 1 : 0);
            }
        }


        /// <summary>
        /// Chooses which child the mode-dependent members use: true for the vector view, false for
        /// the image view and frame animation.
        /// </summary>
        internal bool isVector = false;

        /// <summary>
        /// Full ordered frame list, indexed by SetMinandMaxFrame and by the frame-index setter.
        /// </summary>
        string[] frameImageArry = null;

        /// <summary>
        /// Sub-range handed to the animation by SetMinandMaxFrame.
        /// </summary>
        string[] userImageArry = null;

        FrameAnimation frameAnimation = null;

        AnimatedVectorImageView vectorAnimationView = null;
        ImageView imageView = null;

        /// <summary>
        /// Resource chosen by the last vector folder load; a JSON path set directly is kept in
        /// jsonFilePath instead.
        /// </summary>
        string vectorResourceUrl = null;
        string folderPath = null;
        /// <summary>
        /// Last requested values, re-applied by SetProperty after each load when they differ from
        /// their defaults.
        /// </summary>
        int currentFrameIndex = defaultCurrentFrameIndex;
        string jsonFilePath = null;
        Color overlayColor = defaultOverlayColor;
        int loopCount = defaultLoopCount;

        /// <summary>
        /// Cached results returned by TotalFrameCount and LastFrameIndex when no child is
        /// available.
        /// </summary>
        int totalFrameCount = 0;
        int lastFrameIndex = 0;
        /// <summary>
        /// Defaults to true, so Play skips to the final frame on models that are not full-smart
        /// unless LiteAnimationOff is set to false.
        /// </summary>
        bool liteAnimationoff = true;
        ScaleTypes scaleType = ScaleTypes.Fill;
        AnimationStates animationStates;
        Vector4 unitRadius = new Vector4();

        /// <summary>
        /// Defaults to true, so vector views load synchronously unless SynchronousLoading is set to
        /// false before the view is created or changed on it later.
        /// </summary>
        private bool synchronousLoading = true;
        private LoadingStatusType loadingStatusType = LoadingStatusType.Preparing;

        /// <summary>
        /// Backing delegates for the custom event accessors above.
        /// </summary>
        private EventHandler<FinishedEventArgs> finishedHandler;
        private EventHandler<ResourceReadyEventArgs> resourceReadyHandler;
    }
}
