/*
 * Turns a failed internal check into a FlyInternalException whose message is the code as
 * invariant-culture digits.
 */
namespace JalveVex.WebControls {

	internal static class FlyDebug {

		public static void Assert(bool condition, int code) {
			if (!condition) {
				throw new FlyInternalException(code.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
	}
}
