/*
 * Supplies a fixed demo title string from one instance method, without any resource lookup.
 */
namespace DemoTextResources
{
    public class MyLibrary
    {

        public string MyMethod()
        {
            return "Demo Text Resources";
        }
    }
}
