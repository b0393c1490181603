namespace Tizen.TV.Service.CoBA.Common.CustomIPC.Stub
{
    /// <summary>A service function a client calls by its id: the call's bundle in, the reply's bundle out.</summary>
    public delegate Tizen.Applications.Bundle FunctionDelegate(Tizen.Applications.Bundle param);
}
