/*
 * Builds page layer views from a type string. A table filled at construction maps each type key to
 * a factory that takes the view model and one shared Description. GetLayerType reads "layer_type"
 * from the UI extension JSON of a tile's current element. It falls back to the configured default
 * when the extension is absent or the value is blank. Create turns that key, or a key the caller
 * gives, into a factory call, while Destroy empties the table and destroys the shared Description,
 * ending use of the instance.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    class LayerTypeManager : Singleton<LayerTypeManager>
    {
        /// <summary>
        /// Keys are layer type strings, and Dictionary.Add throws on a duplicate key, so each
        /// registered view's TYPE must be distinct.
        /// </summary>
        private Dictionary<string, DelegateFork> createLayerDic = new();
        private delegate LayerView DelegateFork(MultiLayerViewModel vm, Description description);
        /// <summary>
        /// The same Description instance is passed to every view this manager creates, so all of
        /// them share it until Destroy.
        /// </summary>
        private Description description = null;

        public LayerTypeManager()
        {
            AddLayer();
            description = new Description();
        }

        /// <summary>
        /// Clearing first lets a repeated call rebuild the table instead of throwing on keys
        /// already present.
        /// </summary>
        private void AddLayer()
        {
            createLayerDic.Clear();
            createLayerDic.Add(DynamicNListLayerView.TYPE, DynamicNListLayerView.Alloc);
            createLayerDic.Add(AppEditNListLayerView.TYPE, AppEditNListLayerView.Alloc);
            createLayerDic.Add(CommonNListLayerView.TYPE, CommonNListLayerView.Alloc);
            createLayerDic.Add(TopNBannerLayerView.TYPE, TopNBannerLayerView.Alloc);
            createLayerDic.Add(BottomNListLayerView.TYPE, BottomNListLayerView.Alloc);
            createLayerDic.Add(SettingNListLayerView.TYPE, SettingNListLayerView.Alloc);
            createLayerDic.Add(SystemCommonNListLayerView.TYPE, SystemCommonNListLayerView.Alloc);
            createLayerDic.Add(SystemEditNListLayerView.TYPE, SystemEditNListLayerView.Alloc);
            createLayerDic.Add(TopFullBannerLayerView.TYPE, TopFullBannerLayerView.Alloc);
            createLayerDic.Add(ThumbnailBannerLayerView.TYPE, ThumbnailBannerLayerView.Alloc);
            createLayerDic.Add(PartialUINListLayerView.TYPE, PartialUINListLayerView.Alloc);
            createLayerDic.Add(TabNListLayerView.TYPE, TabNListLayerView.Alloc);
            createLayerDic.Add(TopImmersiveBannerLayerView.TYPE, TopImmersiveBannerLayerView.Alloc);
            createLayerDic.Add(AccountNListLayerView.TYPE, AccountNListLayerView.Alloc);
            createLayerDic.Add(PartialUISystemNListLayerView.TYPE, PartialUISystemNListLayerView.Alloc);
        }

        public string GetLayerType(Tile tile)
        {
            string uiExtType = VPGUIConfig.DEFAULT_LAYER_TYPE;
            // The null-conditional chain means a null tile, element or extension keeps the default
            // type.
            if (tile?.CurrentElement?.UiExtensionObject != null)
            {
                JsonMap map = new JsonMap();
                // If parsing fails the default stays; if it succeeds but layer_type is missing or
                // whitespace, the value is reset to the default.
                if (map.Parse(tile.CurrentElement.UiExtensionObject))
                {
                    uiExtType = map.GetValueStr(map.GetNode("layer_type"));
                    if (string.IsNullOrWhiteSpace(uiExtType))
                    {
                        uiExtType = VPGUIConfig.DEFAULT_LAYER_TYPE;
                    }
                }

                // The map is disposed whether or not parsing succeeded.
                map.Dispose();
            }

            FSLogger.InfoC($"GetLayerType : {uiExtType}");
            return uiExtType;
        }

        public LayerView Create(Tile tile, MultiLayerViewModel vm)
        {
            String layerType = GetLayerType(tile);

            DelegateFork createFunc = null;
            // An unregistered type, such as a layer_type value not added above, yields null rather
            // than an exception, so callers must check the result.
            if (createLayerDic.ContainsKey(layerType) == false)
            {
                return null;
            }
            createFunc = createLayerDic[layerType];
            if (createFunc == null)
            {
                return null;
            }

            return createFunc(vm, description);
        }

        /// <summary>
        /// Same lookup as the tile overload, but the key is given directly and no JSON is parsed.
        /// </summary>
        public LayerView Create(string key, MultiLayerViewModel vm)
        {
            DelegateFork createFunc = null;
            if (createLayerDic.ContainsKey(key) == false)
            {
                return null;
            }
            createFunc = createLayerDic[key];
            if (createFunc == null)
            {
                return null;
            }

            return createFunc(vm, description);
        }

        /// <summary>
        /// Clear the Data Structure
        /// </summary>
        public void Destroy()
        {
            // The null checks make a second Destroy call do nothing.
            if(createLayerDic != null)
            {
                createLayerDic.Clear();
                createLayerDic = null;
            }

            if (description != null)
            {
                description.Destroy();
                description = null;
            }
        }
    }
}
