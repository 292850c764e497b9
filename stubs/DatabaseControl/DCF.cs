// Stand-in for the account database client and server (not the service): accounts live in
// AccountDatabase, in memory; each call is in flight for a frame and ends with the server's reply.
using System.Collections;
using System.Collections.Generic;

namespace DatabaseControl
{
    public static class DCF
    {
        public static IEnumerator Login(string username, string password)
        {
            yield return null;
            yield return AccountDatabase.Login(username, password);
        }

        public static IEnumerator GetUserData(string username, string password)
        {
            yield return null;
            yield return AccountDatabase.Login(username, password) == "Success" ? AccountDatabase.accounts[username][1] : "Error";
        }

        public static IEnumerator SetUserData(string username, string password, string data)
        {
            yield return null;
            if (AccountDatabase.Login(username, password) != "Success") yield return "Error";
            else { AccountDatabase.accounts[username][1] = data; yield return "Success"; }
        }
    }

    public static class AccountDatabase
    {
        // user name -> { password, data }
        internal static readonly Dictionary<string, string[]> accounts = new Dictionary<string, string[]>();

        public static void Reset() { accounts.Clear(); }

        // As the sign-up makes an account.
        public static void CreateAccount(string username, string password) { accounts[username] = new[] { password, "" }; }

        public static string GetData(string username) { return accounts[username][1]; }

        internal static string Login(string username, string password)
        {
            if (username == null || !accounts.TryGetValue(username, out string[] account)) return "UserError";
            return account[0] == password ? "Success" : "PassError";
        }
    }
}
