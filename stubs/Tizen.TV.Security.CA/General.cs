// Stand-in for the TV's conditional-access library (Tizen.TV.Security.CA.General): the ask-release request is logged.
namespace Tizen.TV.Security.CA
{
    public class General
    {
        public void SendAskRelease()
        {
            global::System.Console.Error.WriteLine("I/CA: SendAskRelease");
        }
    }
}
