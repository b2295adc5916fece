/*
 * Holds an HTTP-style status code and message for API results, 200 with an empty message by
 * default; OK and NotFound each return one shared static instance.
 */
namespace Matrix.Api
{
	public class ApiResponse
	{
		public int Status = 200;
		public string Message = string.Empty;

		private static readonly ApiResponse _OK = new ApiResponse();
		private static readonly ApiResponse _NotFound = new ApiResponse()
		{
			Status = 404,
			Message = "Not Found"
		};

		public static ApiResponse OK
		{
			get
			{
				return _OK;
			}
		}
		public static ApiResponse NotFound
		{
			get
			{
				return _NotFound;
			}
		}
	}
}
