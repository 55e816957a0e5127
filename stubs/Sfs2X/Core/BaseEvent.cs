// Replacement of the SmartFox client API (Sfs2X) as the project calls it: an event and the delegate that listens to it.
using System.Collections;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		internal readonly string Type;

		// A Hashtable, so that reading a key the event does not carry gives null.
		public Hashtable Params { get; }

		internal BaseEvent(string type, Hashtable parameters)
		{
			Type = type;
			Params = parameters;
		}
	}
}
