namespace Common.Public.Enums
{
    /// <summary>
    /// The kind of number a field takes. As NovaNumberField applies them: UINT an integer that may
    /// carry a '-', INT a whole number without sign, PINT a number without sign that may carry a
    /// point. UINT comes first, so a field that names no type keeps its negative minimum.
    /// </summary>
    public enum EnumNumberTypes
    {
        UINT,
        INT,
        PINT
    }
}
