/*
 * Holds a platform enum and a class pairing a platform with a version number.
 */
namespace PelvoRa
{
	public class DataStorage
	{
		public enum SystemType
		{
			Android,
			iOS
		}

		public class CurrentSystem
		{
			public SystemType SystemName;
			public float Version;
		}
	}
}
