using System.Collections.Generic;

using quatelor.Framework.Enums;

namespace quatelor.Framework.Components
{

    /// <summary>
    /// ICoreLoggingScoreProvider
    /// </summary>
    public interface ICoreLoggingScoreProvider
    {

        /// <summary>
        /// MaxScore
        /// </summary>
        int MaxScore { get; }

        /// <summary>
        /// CalculateScore
        /// </summary>
        int CalculateScore(eCoreLoggingLevel level, eCorePriority5 priority);

        /// <summary>
        /// SplitScore
        /// </summary>
        (eCoreLoggingLevel level, eCorePriority5 priority) SplitScore(int score);

        /// <summary>
        /// CalculateScores
        /// </summary>
        IEnumerable<int> CalculateScores(eCoreLoggingLevel level);

        /// <summary>
        /// CalculateScores
        /// </summary>
        IEnumerable<int> CalculateScores(eCorePriority5 priority);

    }

}
