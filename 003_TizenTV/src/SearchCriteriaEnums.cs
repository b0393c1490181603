/// <summary>
/// Channel type and scrambling filters, each using -1 for All.
/// </summary>
internal enum SearchCriteriaChannelType
{
    All = -1,
    TV = 1,
    Radio = 2,
    Other = 3,
}

internal enum SearchCriteriaScrambledMode
{
    All = -1,
    Free = 0,
    Scrambled = 1,
}
