namespace Nova.IO.Port
{
    /// <summary>
    /// How the link to the controller carried a request. Callers name the one success under
    /// several names; they are one value.
    /// </summary>
    public enum CommResults
    {
        Successful = 0,
        Success = Successful,
        OK = Successful,
        SUCCESS = Successful,
    }
}
