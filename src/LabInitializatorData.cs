/*
 * Data read by the lab's initializers. String is one entry of the string table: its key and its
 * text, as the strings XML holds it (<Strings><String><Id/><Value/></String>...</Strings>).
 */
namespace LabInitializatorData
{
	public class String
	{
		public string Id;
		public string Value;
	}
}
