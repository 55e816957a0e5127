// Replacement of the SmartFox client API (Sfs2X) as the project calls it: the interface of a typed key/value object.
namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		void PutUtfString(string key, string value);
		void PutInt(string key, int value);
		void PutSFSObject(string key, ISFSObject value);
		void PutSFSArray(string key, ISFSArray value);
		string GetUtfString(string key);
		int GetInt(string key);
		ISFSObject GetSFSObject(string key);
		ISFSArray GetSFSArray(string key);
		string GetDump();
	}
}
