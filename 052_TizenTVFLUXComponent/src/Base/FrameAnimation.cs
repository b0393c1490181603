using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>Plays the frames of an image animation: the attached image view shows each image of
    /// <see cref="ImageArray"/> in turn, one frame every <see cref="FrameInterval"/> milliseconds.</summary>
    internal class FrameAnimation : Animation
    {
        /// <summary>The time a frame is shown, in milliseconds (30 frames a second).</summary>
        internal const int FrameInterval = 33;

        private ImageView target;
        private string[] imageArray;
        private int loopsLeft;

        internal FrameAnimation()
        {
            Finished += (sender, e) =>
            {
                if (loopsLeft > 1)
                {
                    loopsLeft--;
                    base.Play();
                }
            };
        }

        /// <summary>How many times the frames play (0 or 1: once); <see cref="Animation.Looping"/> plays them without end.</summary>
        internal int LoopCount { get; set; }

        /// <summary>The images of the frames, in order.</summary>
        internal string[] ImageArray
        {
            get => imageArray;
            set
            {
                imageArray = value;
                Build();
            }
        }

        /// <summary>The image view that shows the frames.</summary>
        internal void Attach(ImageView imageView)
        {
            target = imageView;
            Build();
        }

        public new void Play()
        {
            loopsLeft = LoopCount;
            base.Play();
        }

        private void Build()
        {
            Clear();
            if (target == null || imageArray == null || imageArray.Length == 0)
            {
                return;
            }
            Duration = imageArray.Length * FrameInterval;
            for (int i = 0; i < imageArray.Length; i++)
            {
                AnimateTo(target, nameof(ImageView.ResourceUrl), imageArray[i], i * FrameInterval, i * FrameInterval);
            }
        }
    }
}
