using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Scene3D;
using Log = Tizen.TV.Graphics.Avatar.Log;

namespace Tizen.TV.Graphics.Avatar
{
    /// <summary>
    /// An avatar model that can be presented on screen, playing animation and transforming properties.
    /// </summary>
    public class AvatarModel : IDisposable
    {
        private Model model = null;
        private View croppingView = null;
        private MotionControl motionControl = null;
        private FocusAreas currentFocusArea = FocusAreas.FullBody;
        /// <summary>
        /// The model is shown only while both flags are true. Both start true, so a new model is
        /// visible until told otherwise.
        /// </summary>
        private bool isParentShowed = true;
        private bool isModelShowed = true;
        private event EventHandler modelLoadedHandler = null;

        private bool ParentVisibility
        { 
            set
            {
                // It acts only on a real change, so repeated events with the same value don't call
                // Show or Hide again.
                if (value != isParentShowed)
                {
                    isParentShowed = value;
                    changeModelVisibility(isParentShowed && isModelShowed);
                }
            }
        }

        private bool ModelVisibility
        {
            set
            {
                if (value != isModelShowed)
                {
                    isModelShowed = value;
                    changeModelVisibility(isParentShowed && isModelShowed);
                }
            }
        }

        /// <summary>
        /// Reads the cropping view, so it is only usable between construction and Dispose.
        /// </summary>
        internal uint ID => croppingView.ID;

        internal bool IsModelLoaded { get; set; }

        internal Size2D Size2D => croppingView.Size;

        /// <summary>
        /// The event triggered when the model has been loaded.
        /// </summary>
        public event EventHandler ModelLoaded
        {
            add
            {
                modelLoadedHandler += value;
                Log.I($"Avatar [{ID}] - added ModelLoaded handler");
            }
            remove
            {
                modelLoadedHandler -= value;
                Log.I($"Avatar [{ID}] - removed ModelLoaded handler");
            }
        }

        internal event EventHandler<SizeChangedEventArgs> ModelSizeChanged;

        /// <summary>
        /// Initialize a new instance of AvatarModel.
        /// Do NOT hold this instance longer then AvatarView.
        /// </summary>
        /// <param name="filePath"> The model file. </param>
        /// <exception cref="ArgumentNullException"> Exception for invailid asset path. </exception>
        /// <exception cref="System.IO.FileNotFoundException"> Exception for file not exits. </exception>
        public AvatarModel(string filePath)
        {
            Util.CheckPrivilege();
            // The container must exist before loadModelFromFile, which reads ID and adds the model
            // to it.
            croppingView = new View()
            {
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.Center,
                PositionUsesPivotPoint = true
            };

            loadModelFromFile(filePath);

            croppingView.VisibilityChanged += OnVisibilityChanged;
            croppingView.AddedToWindow += OnAddedToWindow;

            // Created after the model is loaded so that Initialize receives the model instance.
            motionControl = new MotionControl();
            motionControl.Initialize(model, ID);

            Log.I($"Avatar [{ID}] - initialized");
        }

        /// <summary>
        /// Finalizes the instance.
        /// </summary>
        ~AvatarModel()
        {
        }

        /// <summary>
        /// Dispose resources.
        /// </summary>
        public void Dispose()
        {
            Log.I($"Avatar [{ID}] - start disposing");

            // Motion control is released first because it was initialized with the model.
            if (motionControl != null)
            {
                motionControl.Dispose();
                motionControl = null;
                Log.I($"motion control disposed");
            }

            if (model != null)
            {
                // The model is unhooked from ResourcesLoaded before disposal so the handler cannot
                // run on a released model.
                model.Unparent();
                model.ResourcesLoaded -= OnResourcesLoaded;
                model.Dispose();
                model = null;
                Log.I($"model disposed");
            }

            croppingView.VisibilityChanged -= OnVisibilityChanged;
            croppingView.AddedToWindow -= OnAddedToWindow;
            croppingView.Unparent();
            croppingView.Dispose();
            croppingView = null;
            Log.I($"cropping view disposed");

            Log.I($"Avatar disposed");
        }

        /// <summary>
        /// Set the area of the model needs to be focused.<br />
        /// Avatar will adjust position of model and update size of container automatically.
        /// </summary>
        /// <param name="area">The area need to be focused.</param>
        public void SetFocusArea(FocusAreas area)
        {
            // Re-selecting the current area does nothing, so ModelSizeChanged is not raised.
            if (area == currentFocusArea)
            {
                return;
            }

            currentFocusArea = area;
            // Before loading, only the area is stored. OnResourcesLoaded applies currentFocusArea
            // once the model size is known.
            if (IsModelLoaded)
            {
                cropModel(area);
            }
            else
            {
                Log.I($"Avatar [{ID}] will update when model loaded");
            }

            Log.I($"Avatar [{ID}] - focus area:{area}");
        }

        /// <summary>
        /// Set Image Based Lighting source.
        /// </summary>
        /// <param name="diffusePath"> Diffuse texturemap file.</param>
        /// <param name="specularPath"> Specular texturemap file.</param>
        /// <param name="intensityFactor"> Intensity factor.</param>
        /// <exception cref="ArgumentNullException"> Exception for invailid asset path. </exception>
        /// <exception cref="System.IO.FileNotFoundException"> Exception for file not exits. </exception>
        public void SetImageBasedLightSource(string diffusePath, string specularPath, float intensityFactor = 1)
        {
            // The paths are checked in order: diffuse empty, diffuse missing, specular empty,
            // specular missing. The first failure throws.
            if (string.IsNullOrEmpty(diffusePath))
            {
                throw new ArgumentNullException("Invalid diffuse file");
            }

            if (!Util.IsFileExist(diffusePath))
            {
                throw new global::System.IO.FileNotFoundException("File " + diffusePath + " not exist");
            }

            if (string.IsNullOrEmpty(specularPath))
            {
                throw new ArgumentNullException("Invalid specular file");
            }

            if (!Util.IsFileExist(specularPath))
            {
                throw new global::System.IO.FileNotFoundException("File " + specularPath + " not exist");
            }

            setIBL(diffusePath, specularPath, intensityFactor);
        }

        /// <summary>
        /// Play a specific motion on the model.
        /// </summary>
        /// <param name="motion"> The motion to play. Do not hold the object outside.</param>
        /// <param name="loopMode"> The loop type of the animation. <see cref="MotionLoopModes"/></param>
        /// <exception cref="ArgumentNullException"> Exception for invaild motion parameter. </exception>
        /// <exception cref="Exception"> Exception for model or motion not loaded. </exception>
        public void PlayMotion(AvatarMotion motion, MotionLoopModes loopMode = MotionLoopModes.Once)
        {
            if (motion == null)
            {
                throw new ArgumentNullException("Motion is null");
            }

            // Both the model and the motion must have finished loading.
            if (!IsModelLoaded || !motion.IsMotionLoaded)
            {
                throw new Exception("Resources are not loaded");
            }

            motionControl.PlayMotion(motion, loopMode);
            Log.I($"Avatar [{ID}] - played [{motion.FileName}]");
        }

        /// <summary>
        /// Play a specificl existing motion on the model. Motion can be added using Avatar.AddMotion().
        /// </summary>
        /// <param name="index"> The index of the motion to play.</param>
        /// <param name="loopMode"> The loop type of the animation. <see cref="MotionLoopModes"/></param>
        /// <exception cref="Exception"> Exception for model not loaded. </exception>
        public void PlayMotion(uint index, MotionLoopModes loopMode = MotionLoopModes.Once)
        {
            Log.I($"Avatar [{ID}] start playing");
            if (!IsModelLoaded)
            {
                throw new Exception("Resources are not loaded");
            }

            // Valid indices are 0 to count minus 1. An empty model rejects every index.
            if (index >= GetMotionCount())
            {
                throw new IndexOutOfRangeException("List index out of range");
            }

            var animation = model.GetAnimation(index);
            // A null animation is skipped without error.
            if (animation != null)
            {
                // Any mode other than Loop plays once.
                animation.Looping = loopMode == MotionLoopModes.Loop;
                animation.Play();
                Log.I($"Avatar [{ID}] - played animation with index = {index} and loopMode = {loopMode}");
            }
        }

        /// <summary>
        /// Get count of animations.
        /// </summary>
        /// <exception cref="Exception"> Exception for model not loaded. </exception>

        public uint GetMotionCount()
        {
            if (!IsModelLoaded)
            {
                throw new Exception("Resources are not loaded");
            }

            return model.GetAnimationCount();
        }

        /// <summary>
        /// Stop playing motion and back to idle motion.<br />
        /// If pausing, resume state first and then stop.
        /// </summary>
        public void StopMotion()
        {
            motionControl.StopMotion();
            Log.I($"Avatar [{ID}] - stopped motion");
        }

        /// <summary>
        /// Pause the motion which is playing.
        /// </summary>
        public void PauseMotion()
        {
            motionControl.PauseMotion();
            Log.I($"Avatar [{ID}] - paused motion");
        }

        /// <summary>
        /// Resume the motion from pausing.
        /// </summary>
        public void ResumeMotion()
        {
            motionControl.ResumeMotion();
            Log.I($"Avatar [{ID}] - resumed motion");
        }

        /// <summary>
        /// Show the model on screen.
        /// </summary>
        public void Show()
        {
            Log.I($"Avatar [{ID}] - show");
            ModelVisibility = true;
        }

        /// <summary>
        /// Hide the model from screen.
        /// </summary>
        public void Hide()
        {
            Log.I($"Avatar [{ID}] - hide");
            ModelVisibility = false;
        }

        /// <summary>
        /// Set or change the idle motion of this model. If null, will reset to the default setting.
        /// </summary>
        /// <param name="motion"> The motion to play. Do not hold the object outside.</param>
        /// <exception cref="ArgumentNullException"> Exception for invaild motion parameter. </exception>
        /// <exception cref="Exception"> Exception for motion not loaded. </exception>
        public void SetIdleMotion(AvatarMotion motion)
        {
            if (motion == null)
            {
                throw new ArgumentNullException("Motion is null");
            }

            // Before loading, the idle motion is queued. OnResourcesLoaded applies it through
            // ProcessWaitingLoad.
            if (!IsModelLoaded)
            {
                Log.I($"Avatar [{ID}] - model is not loaded");
                motionControl.AddIdleWaitingLoad(motion);
            }
            else
            {
                motionControl.SetIdleMotion(motion);
            }
        }

        internal View GetContainer()
        {
            return croppingView;
        }

        private void OnResourcesLoaded(object sender, EventArgs e)
        {
            // ResourcesLoaded is handled once. Later raises are ignored, so the size normalization
            // is never applied twice.
            if (IsModelLoaded)
            {
                return;
            }

            Log.I($"Avatar [{ID}] - model loading done");
            IsModelLoaded = true;

            // A centered pivot makes the PositionY offsets in cropModel relative to the model's
            // middle; cropModel depends on this.
            model.PivotPoint = PivotPoint.Center;
            model.PositionUsesPivotPoint = true;
            Log.I($"Avatar [{ID}] - original model size {model.Size.Width} {model.Size.Height} {model.Size.Depth}");
            // Scales the model so its largest edge equals DefaultSetting.MaximumSize and the
            // proportions are kept. Example: 50x200x30 normalizes to 0.25x1x0.15 before scaling.
            // If all three edges are zero, the float division yields NaN.
            model.Size = normalize(model.Size) * DefaultSetting.MaximumSize;
            Log.I($"Avatar [{ID}] - model size {model.Size.Width} {model.Size.Height} {model.Size.Depth}");

            // Cropping runs before queued idle motions and ModelLoaded handlers, so they see the
            // final container size.
            cropModel(currentFocusArea);

            motionControl.ProcessWaitingLoad();

            if (modelLoadedHandler != null)
            {
                modelLoadedHandler(this, EventArgs.Empty);
                Log.I($"Avatar [{ID}] - invoked model loaded handler");
            }
        }

        private void OnVisibilityChanged(object sender, View.VisibilityChangedEventArgs e)
        {
            Log.I($"Avatar [{ID}] - type: {e.Type}, visibility: {e.Visibility}");
            // Only changes that come from an ancestor update the parent flag. Changes on this view
            // itself are ignored here.
            if (e.Type == VisibilityChangeType.Parent)
            {
                ParentVisibility = e.Visibility;
            }
        }

        private void OnAddedToWindow(object sender, EventArgs e)
        {
            Log.I($"Avatar [{ID}] - added to Window");
            // Recomputes parent visibility from this view up to the root, because the new
            // ancestors may already be hidden.
            ParentVisibility = Util.CheckVisibilityFromViewToRoot(croppingView);
        }

        private void loadModelFromFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                // The asset must be a non-null non-empty string.
                throw new ArgumentNullException("Invalid model file");
            }

            if (!Util.IsFileExist(filePath))
            {
                // The file doesn't exist.
                throw new global::System.IO.FileNotFoundException("File " + filePath + " not exist");
            }

            Log.I($"Avatar [{ID}] - load model: " + filePath);

            if (model != null)
            {
                Log.I($"Avatar [{ID}] - remove existing model");
                model.Unparent();
                model.ResourcesLoaded -= OnResourcesLoaded;
                model.Dispose();
                model = null;
            }

            // A centered parent origin places the model in the middle of the cropping view.
            model = new Model(filePath, "")
            {
                ParentOrigin = ParentOrigin.Center
            };

            model.ResourcesLoaded += OnResourcesLoaded;

            croppingView.Add(model);
        }

        private void setIBL(string diffusePath, string specularPath, float intensityFactor)
        {
            try
            {
                Log.I($"Avatar [{ID}] - set IBL");
                model.SetImageBasedLightSource(diffusePath, specularPath, intensityFactor);
            }
            catch (Exception e)
            {
                Log.E(e.ToString());
                throw e;
            }
        }

        private void changeModelVisibility(bool isVisible)
        {
            if (isVisible)
            {
                model.Show();
            }
            else
            {
                model.Hide();
            }

            Log.I($"Avatar [{ID}] - showed on screen: {isVisible}");
        }

        private Size normalize(Size size)
        {
            var maxEdge = Math.Max(size.Width, size.Height);
            maxEdge = Math.Max(maxEdge, size.Depth);
            return new Size(size.Width / maxEdge, size.Height / maxEdge, size.Depth / maxEdge);
        }

        private void cropModel(FocusAreas focusArea)
        {
            switch (focusArea)
            {
                case FocusAreas.FullBody:
                    // Full body shows the whole model, so clipping is turned off and the vertical
                    // offset is reset.
                    croppingView.Size = model.Size;
                    croppingView.ClippingMode = ClippingModeType.Disabled;
                    model.PositionY = 0;
                    break;
                case FocusAreas.UpperBody:
                    // The container keeps the model's width and half its height. With the model's
                    // center pivot and centered parent origin, shifting the model down by a
                    // quarter of its height lines its top up with the container's top, so the
                    // upper half shows. Example: a 300x400 model gives a 300x200 container and
                    // PositionY 100.
                    croppingView.Size = new Size2D((int)model.SizeWidth, (int)(model.SizeHeight / 2));
                    croppingView.ClippingMode = ClippingModeType.ClipChildren;
                    model.PositionY = model.SizeHeight / 4;
                    break;
                case FocusAreas.Face:
                    // The container is 0.4 of the model height, and the model shifts down by a
                    // third of it. Example: height 400 gives a container 160 high and PositionY
                    // about 133.3, so the model's top sits just inside the container's top. The
                    // int casts truncate the fractional size.
                    croppingView.Size = new Size2D((int)model.SizeWidth, (int)(model.SizeHeight / 2.5f));
                    croppingView.ClippingMode = ClippingModeType.ClipChildren;
                    model.PositionY = model.SizeHeight / 3;
                    break;
                default:
                    Log.E($"Invalid");
                    break;
            }

            // Every area gets a 20% margin on top of the crop, e.g. 300x200 becomes 360x240. The
            // model's offset is not rescaled, so some space appears above the model's top.
            croppingView.Size *= 1.2f;
            Log.I($"Avatar [{ID}] - cropped model size [{croppingView.SizeWidth}]x[{croppingView.SizeHeight}]");

            // Listeners receive the size after the 20% margin is applied.
            ModelSizeChanged?.Invoke(this, new SizeChangedEventArgs(croppingView.Size));
        }
    }
}
