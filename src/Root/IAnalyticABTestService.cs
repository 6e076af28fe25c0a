/*
 * A/B testing contract: set up from configs, a version code and a new-install check, then queried
 * per key.
 */
using System;
using UnityEngine;

namespace Root
{
    public interface IAnalyticABTestService
    {
        void        SetUpTest(ABTestConfig[] configs, int versionCode, Func<bool> funcIsNewInstall);
        void        SetLogAnalytic(Action<string> actionLog);
        bool        IsActive(string keyNameAB);
        int         GetValue(string keyNameAB);
        ABTestConfig GetConfig(string keyNameAB);
    }
}
