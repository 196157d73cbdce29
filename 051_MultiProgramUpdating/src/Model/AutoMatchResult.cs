/*
 * Outcomes of program matching: success, no result, missing model ID, missing IC, or a read
 * failure.
 */
namespace MultiProgramUpdating.Model
{
    public enum AutoMatchResult
    {
        MatchSuccess,
        MatchFail,
        ReadIdFail,
        ModelIdFail,
        NoMatch,
    }
}
