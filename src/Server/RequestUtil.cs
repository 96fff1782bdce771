/*
 * Declares a request-handling mode and two interfaces; a URL requester is also updateable.
 */
using UnityEngine;

namespace Server
{
	public enum RequestHandling
	{
		Default,
		Block
	}

	public interface Updateable
	{
		void Update();
	}

	public interface UrlRequester : Updateable
	{
		void RequestUrl(string url);
	}
}
