namespace ResourcePack
{
    /// <summary>The home's shared constants 076 reads: a title's display modes, as the tiles' UI JSON spells them.</summary>
    public static class AppConstants
    {
        public const string ALWAYS_ON_ATTRIBUTE = "AlwaysOn";
        public const string UNFOCUSED_ONLY_ATTRIBUTE = "UnfocusedOnly";
    }
}
