/*
 * Activated (0) and AlreadyActive (1), so an unset value reads as Activated.
 */
namespace IdentityApiModel.Registrations
{
    public enum ActivationStateEnum
    {
        Activated,
        AlreadyActive
    }
}
