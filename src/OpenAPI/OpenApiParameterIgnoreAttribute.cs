/*
 * Marker attribute carrying no data; UpgradeToLightRequestModel places it on EditorUsername.
 */
using System;

namespace IdentityApiModel.OpenAPI
{
    public class OpenApiParameterIgnoreAttribute : Attribute
    {
    }
}
