namespace Common.Public.Interfaces
{
    /// <summary>
    /// The page a view is sent to instead, as IHaveChildPage.VerifyIsJump answers it.
    /// </summary>
    public class JumpPage
    {
    }
}
