namespace Lib
{
	/// <summary>The body of a table-socket message: ver1 Base64 of the JSON, ver2 the JSON itself.</summary>
	public enum SocketProtocalVersion
	{
		ver1,
		ver2,
	}
}
