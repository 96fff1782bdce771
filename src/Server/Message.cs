/*
 * Plain data structs for a login request and response, a server error message, and a general
 * response with state, error and body.
 */
using UnityEngine;

namespace Server
{
	public struct LoginRequest 
	{
		public string userName;
		public string password;
	}

	public struct LoginResponse
	{
		public int state;
		public string sid;
	}

	public struct ServerError
	{
		public string message;
	}

	struct ServerResponse
	{
		public int state;
		public string error;
		public string body;

		public static int ERROR_OK;
		public static int ERROR_CONNECT;
		public static int ERROR_REQUEST;
	}
}
