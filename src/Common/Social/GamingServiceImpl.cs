/*
 * Gaming service contract: authentication and account linking report through Action<bool>
 * callbacks, plus sign-out and a platform query.
 */
namespace Common.Social
{
	using System;

	public interface GamingServiceImpl
	{
		void Authenticate(Action<bool> p0);

		void LinkAccount(string p0, Action<bool> p1);

		void SignOut();

		GamingService.Platform GetPlatform();
	}
}
