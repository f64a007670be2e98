namespace IdentityApiModel.Registrations
{
    /// <summary>
    /// Five values numbered 0 to 4 in declaration order, from Created through Finished.
    /// </summary>
    public enum RegistrationStateEnum
    {
        Created,
        Verified,
        Failed,
        Activated,
        Finished
    }
}
