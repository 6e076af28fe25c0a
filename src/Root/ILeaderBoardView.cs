/*
 * View contracts for single- and dual-board leaderboards, each receiving score and name
 * dictionaries keyed by string, plus a rank call.
 */
using System.Collections.Generic;

namespace Root
{
    public interface ILeaderBoardView
    {
        void    Show(string boardId, Dictionary<string, int> scores, Dictionary<string, string> names);
        void    ShowRank(string boardId, string userId, int rank, int score);
    }

    public interface ILeaderBoardView2
    {
        void    Show(string boardId, string boardId2, Dictionary<string, Score2> scores, Dictionary<string, string> names);
        void    ShowRank2(string boardId, string boardId2, string userId, int rank, int score1, int score2);
    }

    /// <summary>
    /// A pair of integers used as the per-entry value in the dual-board view's score dictionary.
    /// </summary>
    public struct Score2
    {
        public int  x;
        public int  y;
    }
}
