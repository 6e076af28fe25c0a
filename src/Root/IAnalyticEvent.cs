/*
 * Analytics event contract; pushed values default to 1 and parameters to null.
 */
using System.Collections.Generic;

namespace Root
{
    public interface IAnalyticEvent
    {
        void    Init();
        void    PushEvent(string eventName, float value = 1, Dictionary<string, object> param = null);
    }
}
