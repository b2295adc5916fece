/*
 * Shared string constants for role names, claim names and the device id header. The claim names
 * match standard OpenID Connect claims, and the member role is the single letter "m", so role
 * checks must use that exact value.
 */
namespace Matrix.Api
{
    public class Constants
    {
        public const string RoleAdmin = "admin";
        public const string RoleEditor = "editor";
        public const string RoleMember = "m";
        public const string RoleAnonymous = "anonymous";
        public const string RoleFactory = "factory";

        public const string ClaimNickName = "nickname";
        public const string ClaimPicture = "picture";
        public const string ClaimPhoneNumber = "phone_number";
        public const string ClaimPhoneNumberVerified = "phone_number_verified";
        public const string ClaimLocale = "locale";

        public const string HeaderDeviceId = "mx-device-id";

    }
}
