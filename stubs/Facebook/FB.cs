// Stand-in for the Facebook SDK's sign-in (the service is not rebuilt here): it signs in the account
// whose email the setting FB_EMAIL names, and the sign-in is cancelled when none is set.
using System;
using System.Collections.Generic;

namespace Facebook.Unity {

	public delegate void FacebookDelegate<T>(T result);

	public class AccessToken {
		public string TokenString { get; internal set; }
	}

	public interface ILoginResult {
		bool Cancelled { get; }
		AccessToken AccessToken { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	class LoginResult : ILoginResult {
		public bool Cancelled { get; internal set; }
		public AccessToken AccessToken { get; internal set; }
		public IDictionary<string, object> ResultDictionary { get; internal set; }
	}

	public static class FB {
		public static bool IsLoggedIn { get; private set; }

		public static void LogOut() {
			IsLoggedIn = false;
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
			string email = Environment.GetEnvironmentVariable("FB_EMAIL");
			IsLoggedIn = !string.IsNullOrEmpty(email);
			callback(new LoginResult {
				Cancelled = !IsLoggedIn,
				AccessToken = IsLoggedIn ? new AccessToken { TokenString = Guid.NewGuid().ToString("N") } : null,
				ResultDictionary = new Dictionary<string, object> { { "email", email } }
			});
		}
	}
}
