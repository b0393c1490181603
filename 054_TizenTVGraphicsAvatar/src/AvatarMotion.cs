using System;
using System.IO;
using Tizen.NUI.Scene3D;

namespace Tizen.TV.Graphics.Avatar
{
    /// <summary>
    /// Class contains the Avatar animation's feature.<br />
    /// <br />
    /// Access to this class is currently restricted to devices with TV profile.
    /// </summary>
    /// <since_tizen> 10 </since_tizen>
    public class AvatarMotion : IDisposable
    {

        /// <summary>
        /// Flag indicating whether the AvatarMotion file is loaded successfully
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        internal bool IsMotionLoaded = false;

        /// <summary>
        /// A unique string identifier for every loaded motion file.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        internal string FileName = string.Empty;

        /// <summary>
        /// The motion data contained in the loaded animation file
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        internal MotionData MotionData = null;

        /// <summary>
        /// Scale to be applied on the Motion Data during load.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        private Tizen.NUI.Vector3 scaleFactor = Tizen.NUI.Vector3.One;

        /// <summary>
        /// Motion offset property. Watch AvatarMotion.Offset property for details.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        private Tizen.NUI.Vector3 motionOffset = null;

        /// <summary>
        /// Event listener for OnMotionFinish
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        private event EventHandler motionFinishedHandler = null;

        /// <summary>
        /// Event listener for OnMotionLoaded
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        private event EventHandler motionLoadedHandler = null;

        /// <summary>
        /// Stores KeyFrames of the root MotionValue of the AvatarMotion instance.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        private Tizen.NUI.KeyFrames originalKeyFrames = null;

        /// <summary>
        /// Initializes a new instance of the AvatarMotion class by reading the JSON file borne by the specified path.
        /// </summary>
        /// <remarks>
        /// The initialization is done in the asynchronous way. Use AvatarMotion.MotionLoaded to check the result.
        /// </remarks>
        /// <param name="filePath">File path of the blendshape JSON file</param>
        /// <since_tizen> 10 </since_tizen>
        public AvatarMotion(string filePath)
        {
            // The privilege is checked before any file access or native object creation.
            Util.CheckPrivilege();

            loadMotionFile(filePath);
        }

        /// <summary>
        /// Initializes a new instance of the AvatarMotion class with applying Scale by reading a bvh file borne by the specified path.
        /// </summary>
        /// <remarks>
        /// The initialization is done in the asynchronous way. Use AvatarMotion.MotionLoaded to check the result.
        /// </remarks>
        /// <param name="filePath">File path of the blendshape JSON file</param>
        /// <param name="scale">Scale to be applied on the Motion Data during load.</param>
        /// <since_tizen > 10 </since_tizen>
        public AvatarMotion(string filePath, Tizen.NUI.Vector3 scale)
        {
            Util.CheckPrivilege();

            // The check runs before loading because loadMotionFile logs scaleFactor.X/Y/Z.
            if (null == scale)
            {
                throw new ArgumentNullException("Scale is null");
            }
            scaleFactor = scale;

            loadMotionFile(filePath);
        }

        /// <summary>
        /// Initializes a new instance of the AvatarMotion class with applying Scale by reading the given motion buffer.
        /// </summary>
        /// <remarks>
        /// The initialization is done in the asynchronous way. Use AvatarMotion.MotionLoaded to check the result.
        /// </remarks>
        /// <param name="buffer">A motion buffer</param>
        /// <since_tizen> 10 </since_tizen>
        public AvatarMotion(string buffer, MotionTypes motionTypes, Tizen.NUI.Vector3 scale = null)
        {
            Util.CheckPrivilege();

            if(string.IsNullOrEmpty(buffer))
            {
                throw new ArgumentNullException("Buffer has no information!");
            }
            // Type has to be set before loadMotionBuffer, because that method picks the loader
            // from it.
            Type = motionTypes;
            scaleFactor = scale ?? Tizen.NUI.Vector3.One;
            loadMotionBuffer(buffer);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        ~AvatarMotion()
        {
        }

        /// <summary>
        /// Disposes an instance of AvatarMotion class.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public void Dispose()
        {
            if (null != originalKeyFrames)
            {
                originalKeyFrames.Dispose();
                originalKeyFrames = null;

                Log.I("Motion [" + FileName + "] - disposed original KeyFrames", "Avatar");
            }

            if (null != MotionData)
            {
                MotionData.Clear();
                // The handler is detached before disposal because OnMotionLoadCompleted
                // dereferences MotionData, which is set to null just below.
                MotionData.LoadCompleted -= OnMotionLoadCompleted;
                MotionData.Dispose();
                MotionData = null;

                Log.I("Motion [" + FileName + "] - disposed motion data", "Avatar");
            }
        }

        /// <summary>
        /// The event listener that notifies the Motion object whether the motion file is loaded or not.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public event EventHandler MotionLoaded
        {
            add
            {
                motionLoadedHandler += value;
                Log.I("Motion [" + FileName + "] - added MotionLoaded handler", "Avatar");
            }
            remove
            {
                motionLoadedHandler -= value;
                Log.I("Motion [" + FileName + "] - removed MotionLoaded handler", "Avatar");
            }
        }

        /// <summary>
        /// The event notifies the Motion object that the motion data is finished
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public event EventHandler Finished
        {
            add
            {
                motionFinishedHandler += value;
                Log.I("Motion [" + FileName + "] - added Finished handler", "Avatar");
            }
            remove
            {
                motionFinishedHandler -= value;
                Log.I("Motion [" + FileName + "] - removed Finished handler", "Avatar");
            }
        }

        /// <summary>
        /// The type of the motion.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        private MotionTypes motionType;
        /// <summary>
        /// The type of the motion.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public MotionTypes Type
        {
            get
            {
                return motionType;
            }
            set
            {
                motionType = value;
            }
        }

        /// <summary>
        /// Apply offset on the motion value's position at root.
        /// e.g. When Avatar is placed with its feet on the ground(y = 0) and the motion offsets the y position by -100, the avatar would penetrate through the ground.
        /// With this property, the client would apply the offset on the root motion value.
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        public Tizen.NUI.Vector3 Offset
        {
            get
            {
                return motionOffset;
            }
            set
            {
                // Null is ignored, so once an offset is set it cannot be cleared back to null. An
                // equal value is also skipped, which avoids rebuilding the keyframes again.
                if (value is null || value.Equals(motionOffset))
                {
                    return;
                }

                motionOffset = value;

                Log.I($"Motion [{FileName}] - set offset: {motionOffset.X} {motionOffset.Y} {motionOffset.Z} ", "Avatar");

                if (IsMotionLoaded)
                {
                    applyOffset(motionOffset);
                }
                else
                {
                    Log.I("Motion [" + FileName + "] - apply offset when loaded", "Avatar");

                    // The handler reads motionOffset when it runs, not when it is added, so the
                    // latest value set before loading is the one applied. Each set before loading
                    // adds another handler, but they all apply the same offset to the original
                    // keyframes.
                    MotionLoaded += (s, e) =>
                    {
                        applyOffset(motionOffset);
                    };
                }
            }
        }

        /// <summary>
        /// The event notifies the Avatar object that the animation data is finished
        /// </summary>
        /// <since_tizen> 10 </since_tizen>
        internal void OnMotionFinished(object sender, EventArgs e)
        {
            // The sender is replaced with this AvatarMotion, so subscribers see the motion and not
            // the internal source.
            motionFinishedHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Initialize MotionData by the loaded motion file.
        /// </summary>
        /// <param name="filePath">File path of the blendshape JSON file</param>
        /// <since_tizen> 10 </since_tizen>
        private void loadMotionFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException("Invalid motion file");
            }

            if (!Util.IsFileExist(filePath))
            {
                throw new FileNotFoundException("File " + filePath + " not exist");
            }

            FileName = Path.GetFileName(filePath);

            Log.I($"Motion [{FileName}] - load from file: {filePath}, scale:{scaleFactor.X} {scaleFactor.Y} {scaleFactor.Z}", "Avatar");

            MotionData = new MotionData();
            // The handler is attached before loading starts, so a completion raised during the
            // load call is not missed.
            MotionData.LoadCompleted += OnMotionLoadCompleted;

            // The extension comparison ignores case, so ".BVH" and ".Json" are accepted. Type is
            // set from the extension here, not by the caller.
            string fileExtension = Path.GetExtension(filePath)?.ToLowerInvariant();
            if (fileExtension == ".bvh")
            {
                Type = MotionTypes.Bvh;
                // Only the motion-capture path uses scaleFactor. Blend-shape loading ignores it.
                MotionData.LoadMotionCaptureAnimation(filePath, true, scaleFactor, false);
            }
            else if (fileExtension == ".json")
            {
                Type = MotionTypes.Json;
                MotionData.LoadBlendShapeAnimation(filePath, false);
            }
            else
            {
                throw new Exception("Unsupported file extension: " + fileExtension);
            }
        }

        /// <summary>
        /// Initialize MotionData by the motion buffer.
        /// </summary>
        /// <param name="buffer">A motion buffer containing motion information</param>
        /// <since_tizen> 10 </since_tizen>
        private void loadMotionBuffer(string buffer)
        {
            MotionData = new MotionData();
            MotionData.LoadCompleted += OnMotionLoadCompleted;
            // The file name is used only as a label in the log lines. When loading from a buffer
            // there is no file, so the part of the Id before the first '-' serves instead.
            FileName = MotionData.Id.ToString().Split('-').GetValue(0).ToString();

            Log.I($"Motion [{FileName}] - load from buffer: scale:{scaleFactor.X} {scaleFactor.Y} {scaleFactor.Z}", "Avatar");

            // Any type other than Bvh is loaded as a blend-shape animation.
            if (Type == MotionTypes.Bvh)
            {
                MotionData.LoadMotionCaptureAnimationFromBuffer(buffer, true, scaleFactor, false);
            }
            else
            {
                MotionData.LoadBlendShapeAnimationFromBuffer(buffer, false);
            }
        }

        /// <summary>
        /// Motion load complete
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">empty arguments</param>
        /// <since_tizen> 10 </since_tizen>
        private void OnMotionLoadCompleted(object sender, EventArgs e)
        {
            // A load that completes with zero motions counts as a failure. In that case
            // MotionLoaded is not raised, IsMotionLoaded stays false, and a pending offset is
            // never applied.
            if (0 == MotionData.GetMotionCount())
            {
                Log.E("Motion [" + FileName + "] - failed to load motion", "Avatar");
            }
            else
            {
                Log.I("Motion [" + FileName + "] - loaded", "Avatar");
                IsMotionLoaded = true;

                if (null != motionLoadedHandler)
                {
                    motionLoadedHandler(this, e);

                    Log.I("Motion [" + FileName + "] - invoked motion loaded handler", "Avatar");
                }
            }
        }

        /// <summary>
        /// Generate new KeyFrames by applying offset on each KeyFrame of the original KeyFrames
        /// </summary>
        /// <param name="offset">A Vector3 specifying the application amount</param>
        /// <since_tizen> 10 </since_tizen>
        private void applyOffset(Tizen.NUI.Vector3 offset)
        {
            Log.I($"Motion [{FileName}] - apply offset: {offset.X} {offset.Y} {offset.Z} ", "Avatar");

            // Index 0 is taken as the root value, and only that value gets the offset.
            MotionValue rootMotionValue = MotionData.GetValue(0);

            if (null == rootMotionValue)
            {
                Log.E("Motion [" + FileName + "] - failed to get root value", "Avatar");
            }
            else
            {
                // The keyframes are captured from the root only on the first call and every later
                // call builds from that stored copy, so offsets replace each other rather than add
                // up. For example, an original y of 50 with offset -100 gives -50; setting -20
                // afterwards gives 30, not -70.
                if (originalKeyFrames == null)
                {
                    originalKeyFrames = rootMotionValue.KeyFramesValue;
                    Log.I("Motion [" + FileName + "] - stored original KeyFrames value", "Avatar");
                }

                Tizen.NUI.KeyFrames newKeyFrames = new Tizen.NUI.KeyFrames();
                for (uint i = 0; i < originalKeyFrames?.GetKeyFrameCount(); i++)
                {
                    Tizen.NUI.PropertyValue tempPropertyValue = new Tizen.NUI.PropertyValue();
                    float keyFrameProgress = 0f;
                    Tizen.NUI.Vector3 v3 = new Tizen.NUI.Vector3();

                    originalKeyFrames?.GetKeyFrame(i, out keyFrameProgress, tempPropertyValue);

                    // Only Vector3 keyframes can be shifted. Any other value type is logged and
                    // left out, so the new KeyFrames may hold fewer entries than the original.
                    bool result = tempPropertyValue.Get(v3);
                    if (!result)
                    {
                        Log.E($"Motion [{FileName}] - failed to get property value at {keyFrameProgress}, value type: {tempPropertyValue.GetType()}", "Avatar");
                        continue;
                    }

                    // Each keyframe keeps its original progress, so only the position changes and
                    // the timing stays the same.
                    newKeyFrames.Add(keyFrameProgress, new Tizen.NUI.PropertyValue(v3 + offset));
                }

                // This replaces the whole root KeyFrames. The stored original is kept separately
                // and is released in Dispose.
                rootMotionValue.KeyFramesValue = newKeyFrames;

                Log.I("Motion [" + FileName + "] - updated KeyFrames", "Avatar");
            }
        }
    }
}
