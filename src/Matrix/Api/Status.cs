/*
 * Integer status codes: 200, 400, 403, 404, 409 and 500 use the matching HTTP numbers, and None is
 * 0.
 */
namespace Matrix.Api
{
    public class Status
    {
        public const int None = 0;
        public const int OK = 200;
        public const int HasError = 400;
        public const int NoPermission = 403;
        public const int NotFound = 404;
        public const int Conflict = 409;
        public const int UnknownError = 500;
        public const int DatabaseCMDError = 501;
    }
}
