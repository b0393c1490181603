/*
 * Shows a 4x4-unit notification icon: a translucent round plate with an image on top, plus a
 * loading spinner while the image is loading. Setting ResourceUrl either falls back to the default
 * icon (null or empty) or loads the given path, turning the spinner on first for URLs beginning
 * with "http". The image's ResourceReady event drives OnResourcesLoaded, which maps the loading
 * status to the spinner state or to a fallback to the default icon. EnableLoading is the single
 * switch that creates or destroys the spinner.
 */
using System;
using System.IO;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    /// <summary>
    /// Icon in Banner
    /// </summary>
    public class BannerIcon : Layout
    {
        private ImageBox icon;
        public UIPlate iconBg = null;
        /// <summary>
        /// Non-null only while EnableLoading is true; turning loading off disposes it.
        /// </summary>
        private Loading loadingCircle = null;
        private bool enableLoading = false;
        /// <summary>
        /// Created on the first spinner request and kept after the spinner is destroyed; only
        /// Dispose removes it.
        /// </summary>
        private Layout loadingLayout = null;

        /// <summary>
        /// Constructor BannerIcon
        /// </summary>
        public BannerIcon() : base(LayoutTypes.FlexV)
        {
            UnitSize = new UnitSize(4, 4);
            iconBg = new UIPlate()
            {
                PlateType = "Round",
                BackgroundPlaneColor = new Color(255f, 255f, 255f, 0.1f)
            };
            this.Add(iconBg);

            icon = new ImageBox()
            {
                ScaleType = ImageBox.ScaleTypes.Fill,
                BackgroundColor = Color.Transparent,
            };
            this.Add(icon);
            // This subscription is what turns the spinner on and off; DisableResourceSet and
            // Dispose remove it.
            icon.ResourceReady += OnResourcesLoaded;
        }

        /// <summary>
        /// Disable Resource Set
        /// </summary>
        public void DisableResourceSet()
        {
            // After this, status changes neither toggle the spinner nor switch a failed image to
            // the default icon.
            NotiLogger.Info("Disable Resource Set!");
            if (icon != null)
            {
                icon.ResourceReady -= OnResourcesLoaded;
            }
        }

        /// <summary>
        /// Resource Url
        /// </summary>
        public string ResourceUrl
        {
            get => icon?.ResourceUrl;
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // Skipping the assignment when the default is already set avoids starting the
                    // same load again.
                    if (icon.ResourceUrl != Resource.IconDefaultNotification)
                    {
                        icon.ResourceUrl = Resource.IconDefaultNotification;
                    }
                }
                else
                {
                    // The spinner is turned on before the assignment starts the load. Local paths
                    // only get a spinner if a Preparing status arrives later.
                    if (IsRemoteResource(value)) EnableLoading = true;
                    icon.ResourceUrl = value;
                }

            }
        }

        /// <summary>
        /// Enable Loading
        /// </summary>
        public bool EnableLoading
        {
            get => enableLoading;
            set
            {
                NotiLogger.Info($"value : {value}");
                // Repeated sets with the same value do nothing, so a Preparing status after the
                // remote-URL setter does not rebuild the spinner.
                if (enableLoading == value) return;
                enableLoading = value;

                if (value)
                {
                    CreateLoadingCircle();
                }
                else
                {
                    DestroyLoading();
                }
            }
        }

        private void CreateLoadingCircle()
        {
            if (loadingCircle == null)
            {
                if (loadingLayout == null)
                {
                    loadingLayout = new Layout(LayoutTypes.Frame);
                    loadingLayout.LayoutParam.Align = Aligns.LeftCenter;
                    this.Add(loadingLayout);
                    // The spinner's frame is added after the plate and image, and it is raised so
                    // it draws above them.
                    loadingLayout.RaiseToTop();
                }
                loadingCircle = new Loading("C_Loading_01")
                {
                    IndicatorSize = Loading.IndicatorSizeType.Small,
                    UnitSize = new UnitSize(4, 4)
                };

                loadingLayout.Add(loadingCircle);
                loadingCircle.Show();
            }
            else
            {
                loadingCircle.Show();
            }
        }

        private void OnResourcesLoaded(object sender, ImageBox.ResourceReadyEventArgs e)
        {
            NotiLogger.Info($"{icon.LoadingStatus} {ResourceUrl}");
            // If sd card is unplugged while an app shows sd transfer page
            // focus is moved to app because target finger goes background
            // Once ImageBox.LoadingStatus is set LoadingError
            // it is ever the error.
            // So, Application checks the resource is exist or not if resource is local.
            if (!IsRemoteResource(ResourceUrl) && !File.Exists(ResourceUrl))
            {
                NotiLogger.Error($"{ResourceUrl} is not exists");
                OnLoadImageFailed();
            }
            switch (icon.LoadingStatus)
            {
                case ImageBox.LoadingStatusTypes.Preparing:
                    OnImagePreparing();
                    break;
                case ImageBox.LoadingStatusTypes.Ready:
                    OnImageReady();
                    break;
                default:
                    OnLoadImageFailed();
                    break;
            }
        }

        private void OnImagePreparing()
        {
            EnableLoading = true;
        }

        private void OnImageReady()
        {
            EnableLoading = false;
        }

        private void OnLoadImageFailed()
        {
            // A failure always clears the spinner, even when no fallback follows.
            EnableLoading = false;
            // if it is already default resource when ResourceLoadDone invoke, don't do anything.
            if (!icon.ResourceUrl.Contains("notification_icon_default"))
            {
                icon.ResourceUrl = Resource.IconDefaultNotification;
            }
        }

        private static bool IsRemoteResource(string value) => value?.StartsWith("http") == true;

        /// <summary>
        /// Dispose Type
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (icon != null)
            {
                // The handler is detached before the image is released and set to null, so
                // OnResourcesLoaded cannot run against a null icon.
                icon.ResourceReady -= OnResourcesLoaded;
                icon.UnparentAndDispose();
                icon = null;
            }

            if (iconBg != null)
            {
                iconBg.UnparentAndDispose();
                iconBg = null;
            }
            // The spinner is disposed before the frame layout that holds it.
            DestroyLoading();

            if (loadingLayout != null)
            {
                loadingLayout.UnparentAndDispose();
                loadingLayout = null;
            }
            base.Dispose(type);
        }

        private void DestroyLoading()
        {
            if (loadingCircle == null) return;
            loadingCircle.Hide();
            loadingCircle.UnparentAndDispose();
            loadingCircle = null;
        }

    }
}
