/*
 * Checks Cynara's privilege answers for this process's own security label, read from
 * /proc/self/attr/current. A privilege in the policy is allowed, and one outside it is refused.
 */
using System.IO;
using Tizen.TV.Security.Privilege;
using Xunit;

namespace FrontEnd.Tests.Security
{
    public class CynaraTests
    {
        private static readonly string Label = File.ReadAllText("/proc/self/attr/current");

        [Fact]
        public void GrantedPrivilegeIsAllowed()
        {
            Assert.Equal((int)CynaraResult.CYNARA_API_SUCCESS, Cynara.CynaraInitialize(false));
            Assert.Equal((int)CynaraResult.CYNARA_API_ACCESS_ALLOWED,
                Cynara.CynaraCheck(Label, "", Cynara.GetUid(), "http://tizen.org/privilege/internal/default/platform"));
        }

        [Fact]
        public void PrivilegeNotInThePolicyIsRefusedEveryTime()
        {
            const string privilege = "http://tizen.org/privilege/appmanager.kill";
            Assert.NotEqual((int)CynaraResult.CYNARA_API_ACCESS_ALLOWED, Cynara.CynaraCheck(Label, "", Cynara.GetUid(), privilege));
            // The same check is repeated, so a second lookup of a refused privilege must also be
            // refused.
            Assert.NotEqual((int)CynaraResult.CYNARA_API_ACCESS_ALLOWED, Cynara.CynaraCheck(Label, "", Cynara.GetUid(), privilege));
        }
    }
}
