/*
 * Leaderboard contract: connect with a success callback, read a score with a fallback default,
 * submit to one or two boards in one call, and show boards through matching view interfaces.
 */
using System;

namespace Root
{
    public interface ILeaderBoardService
    {
        void    ConnectService(Action<bool> callback);
        int     GetPlayerScore(string leaderBoardID, int defaultValue);
        void    SubmitPlayerScore(string leaderBoardID, int value, Action<bool> callback);
        void    SubmitPlayerScore(string boardId1, int value1, string boardId2, int value2, Action<bool> callback);
        void    ShowLeaderBoard();
        void    ShowLeaderBoard(string boardId, ILeaderBoardView view);
        void    ShowLeaderBoard(string boardId1, string boardId2, ILeaderBoardView2 view);
    }
}
