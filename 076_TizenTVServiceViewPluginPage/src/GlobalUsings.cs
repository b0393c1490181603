// The JSON map of the view plug-in common part (064); 059 has one of the same shape.
global using JsonMap = Tizen.TV.Service.ViewPlugin.Common.JsonMap;
global using JsonMapPair = Tizen.TV.Service.ViewPlugin.Common.JsonMapPair;
global using JsonMapNode = Tizen.TV.Service.ViewPlugin.Common.JsonMapNode;
