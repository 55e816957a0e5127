// Replacement of the SmartFox client API (Sfs2X) as the project calls it: the interface of a typed list.
namespace Sfs2X.Entities.Data
{
	public interface ISFSArray
	{
		int Count { get; }
		int Size();
		void AddSFSObject(ISFSObject value);
		void AddSFSArray(ISFSArray value);
		string GetUtfString(int index);
		ISFSObject GetSFSObject(int index);
		ISFSArray GetSFSArray(int index);
		void RemoveElementAt(int index);
		object GetElementAt(int index);
	}
}
