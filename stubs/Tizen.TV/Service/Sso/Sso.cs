// Stand-in for the TV's account sign-in service (Tizen.TV.Service.Sso.Sso): no account is signed in here; an auth
// code request answers its callback at once with a failure (-1, a code no file gives) and no code.
using System;

namespace Tizen.TV.Service.Sso
{
    public static class Sso
    {
        public delegate void RequestAuthcodeCallback(IntPtr userData, int result, string responseData);

        public static int GetAccountNumber() => 0;

        public static int GetLoginStatus() => 0;

        public static string GetGuid() => "";

        public static string GetLoginUid() => "";

        public static bool CheckTemporaryLogoutCondition() => false;

        public static bool CheckEnforceLoginCondition() => false;

        public static int RequestAuthcode(string clientId, string scope, RequestAuthcodeCallback callback, IntPtr userData)
        {
            callback?.Invoke(userData, -1, "");
            return 0;
        }

        /// <summary>The signed-in account: its id is the login uid (none here).</summary>
        public class LoginInfo
        {
            public string LoginId { get; set; }
        }

        public static int GetLoginInfo(out LoginInfo loginInfo)
        {
            loginInfo = new LoginInfo { LoginId = GetLoginUid() };
            return 0;
        }
    }
}
