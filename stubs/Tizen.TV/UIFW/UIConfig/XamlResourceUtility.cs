// Stand-in for the TV's UI configuration (Tizen.TV.UIFW.UIConfig.XamlResourceUtility): the markup extension that gives a resource file's path, the app's own or the platform's common one.
using System;
using Tizen.NUI.Xaml;

namespace Tizen.TV.UIFW.UIConfig
{
    public class XamlResourceUtility : IMarkupExtension<string>
    {
        /// <summary>The resource's file name.</summary>
        public string FileName { get; set; }

        /// <summary>Whether the file is in the app's own res folder; else it is a common resource of the platform.</summary>
        public bool IsAppResource { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            if (IsAppResource)
            {
                return Tizen.Applications.Application.Current.DirectoryInfo.Resource + FileName;
            }
            return ResourceUtility.GetCommonResourcePath(FileName);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
