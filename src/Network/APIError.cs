/*
 * Holds an API error's numeric code and message as settable properties.
 */
namespace Network
{
	public class APIError
	{
		public APIError(long code, string message)
		{
			this.code = code;
			this.message = message;
		}

		public long code { get; set; }
		public string message { get; set; }
	}
}
