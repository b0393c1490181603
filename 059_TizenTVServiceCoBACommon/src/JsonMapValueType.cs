namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>The kind of a parsed JSON node's value.</summary>
    public enum JsonMapValueType
    {
        JSONMAP_VALUE_TYPE_NONE,
        JSONMAP_VALUE_TYPE_STRING,
        JSONMAP_VALUE_TYPE_NUMBER,
        JSONMAP_VALUE_TYPE_BOOLEAN,
        JSONMAP_VALUE_TYPE_NULL
    }
}
