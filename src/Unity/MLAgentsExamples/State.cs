/*
 * Sequence of states: Invalid is -1, then FindMatches (0) through WaitForMove (4).
 */
namespace Unity.MLAgentsExamples
{
    enum State
    {
        Invalid = -1,
        FindMatches = 0,
        ClearMatched,
        Drop,
        FillEmpty,
        WaitForMove
    }
}
