/*
 * Login contract: name-based login, a server-name check, name submission, and queries for user ID,
 * name and login state.
 */
using System;

namespace Root
{
    public interface ILoginService
    {
        void   Login(string inputName, Action<bool> callback, bool isOldNick = false);
        void   IsHaveServerName(Action<bool> callback);
        string GetUserId();
        bool   IsLoggedIn();
        string GetUserName();
        void   SubmitName(string name, Action<bool> callback);
    }
}
