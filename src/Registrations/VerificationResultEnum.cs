namespace IdentityApiModel.Registrations
{
    /// <summary>
    /// Success is 0 and the default, and OtherAccount is 1.
    /// </summary>
    public enum VerificationResultEnum
    {
        Success,
        OtherAccount
    }
}
