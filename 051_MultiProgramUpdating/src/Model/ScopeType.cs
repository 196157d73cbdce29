/*
 * Scope values China and Foreign, fixed to 1 and 2.
 */
namespace MultiProgramUpdating.Model
{
    public enum ScopeType
    {
        China = 1,
        Foreign = 2,
    }
}
