namespace IdentityApiModel
{
    /// <summary>
    /// BankId (0) and Onfido (1), declared in the root IdentityApiModel namespace.
    /// </summary>
    public enum VerificationMethodEnum
    {
        BankId,
        Onfido
    }
}
