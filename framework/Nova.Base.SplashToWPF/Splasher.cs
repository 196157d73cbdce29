namespace Nova.Base.SplashToWPF
{
    /// <summary>
    /// Shows a wait window while a long step runs.
    /// </summary>
    public static class Splasher
    {
    }
}
