/*
 * Contract to request the current time, then check for it and read it.
 */
using System;

namespace Root
{
    public interface ITimeServer
    {
        void      RequestTimeNow(System.Action<bool> callback);
        bool      IsHaveTimeNow();
        DateTime  GetTimeNow();

    }
}
