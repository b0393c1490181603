// The home reads its JSON with the view plug-ins' JsonMap (nullable values, Dispose); 059's namesake is also in view.
global using JsonMap = Tizen.TV.Service.ViewPlugin.Common.JsonMap;
global using JsonMapNode = Tizen.TV.Service.ViewPlugin.Common.JsonMapNode;
global using JsonMapPair = Tizen.TV.Service.ViewPlugin.Common.JsonMapPair;
