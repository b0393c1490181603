/*
 * Names the kinds of node a JSON map distinguishes: object, array, key, the value kinds, and NONE.
 */
namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>What a parsed JSON node is.</summary>
    public enum JsonMapNodeType
    {
        JSONMAP_NODE_TYPE_NONE,
        JSONMAP_NODE_TYPE_OBJECT,
        JSONMAP_NODE_TYPE_ARRAY,
        JSONMAP_NODE_TYPE_KEY,
        JSONMAP_NODE_TYPE_STRING,
        JSONMAP_NODE_TYPE_NUMBER,
        JSONMAP_NODE_TYPE_BOOLEAN,
        JSONMAP_NODE_TYPE_NULL
    }
}
