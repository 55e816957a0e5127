// Stand-in of the game server and site: records of what reached them, for tests and the console.
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Server
{
	// One message a client sent to the game server (pings of the lag monitor are not kept).
	public sealed class ReceivedRecord
	{
		internal ReceivedRecord(string op, string user, string account, string zone, string cmd, ISFSObject parameters)
		{
			Op = op;
			User = user;
			Account = account;
			Zone = zone;
			Cmd = cmd;
			Params = parameters;
		}

		// "login", "logout" or "ext".
		public string Op { get; }
		// ext and logout: the sender's zone user name, or null when it was not logged in to a zone.
		// login: the name asked for ("" for a guest).
		public string User { get; }
		// The name of the account the connection had proved when the message came, or null.
		public string Account { get; }
		// ext and logout: the sender's zone; login: the zone asked for.
		public string Zone { get; }
		// ext: the extension command; otherwise null.
		public string Cmd { get; }
		// ext: the parameters as they arrived; otherwise null.
		public ISFSObject Params { get; }

		public override string ToString()
		{
			return Op + " " + (Cmd ?? "") + " from " + (User ?? "(not logged in)") + (Params == null ? "" : " " + Params.GetDump());
		}
	}

	// One request the site received.
	public sealed class SiteRequest
	{
		internal SiteRequest(string method, string path, IDictionary<string, string> form)
		{
			Method = method;
			Path = path;
			Form = form;
		}

		public string Method { get; }
		public string Path { get; }
		// The form fields of a POST (application/x-www-form-urlencoded); empty otherwise.
		public IDictionary<string, string> Form { get; }
	}
}
