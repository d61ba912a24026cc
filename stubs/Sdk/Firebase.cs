// Stand-in for the Firebase SDK (app and cloud messaging): a default app that can be disposed, and the
// messaging token event, which nothing raises here since no push service is reached.
using System;

namespace Firebase
{
	public class FirebaseApp : IDisposable
	{
		static FirebaseApp instance;

		public static FirebaseApp DefaultInstance { get { return instance ?? (instance = new FirebaseApp()); } }

		public void Dispose() { if (instance == this) instance = null; }
	}
}

namespace Firebase.Messaging
{
	public class TokenReceivedEventArgs : EventArgs
	{
		public TokenReceivedEventArgs(string token) { Token = token; }
		public string Token { get; private set; }
	}

	public static class FirebaseMessaging
	{
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
	}
}
