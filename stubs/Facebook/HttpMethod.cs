// Stand-in for the Facebook SDK for Unity (Facebook.HttpMethod): the Graph API request methods.
namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST
	}
}
