namespace Lib
{
	/// <summary>A LocalStorage change not yet written: a value to save, or a delete.</summary>
	public class LSTempData
	{
		public string value = string.Empty;
		public bool isWaitSave = true;
		public bool isWaitDelete;

		/// <summary>A pending delete (reads as empty until flushed).</summary>
		public LSTempData()
		{
			isWaitDelete = true;
		}

		public LSTempData(string sValue)
		{
			value = sValue;
		}
	}
}
