/*
 * Holds one assembly-wide native-sized integer field in a static partial class.
 */
namespace App.Functions
{
	internal static partial class StartupState
	{
		/// <summary>
		/// Zero until assigned; the field is shared, not per-instance.
		/// </summary>
		internal static nint _init;
	}
}
