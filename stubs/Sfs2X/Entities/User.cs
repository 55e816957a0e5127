// Replacement of the SmartFox client API (Sfs2X) as the project calls it: the user a login gives.
namespace Sfs2X.Entities
{
	public class User
	{
		private readonly string name;

		internal User(string name)
		{
			this.name = name;
		}

		// The project tells a guest by "Guest" in this text, that is by the name the server gave.
		public override string ToString()
		{
			return "[User: " + name + "]";
		}
	}
}
