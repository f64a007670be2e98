namespace IdentityApiModel.Registrations
{
    /// <summary>
    /// InProgress (0), Passed (1) and Failed (2), so an unset value reads as InProgress.
    /// </summary>
    public enum OnfidoProgressStateEnum
    {
        InProgress,
        Passed,
        Failed
    }
}
