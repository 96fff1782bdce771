/*
 * Holds 24 string entries and two integer flags as public static fields shared across the process.
 * None has an initialiser, so the strings read null and the flags read 0 until some code assigns
 * them.
 */
namespace NpAuth
{
	public static class Permission
	{
		public static string PermissionEntry01;

		public static string PermissionEntry02;

		public static string PermissionEntry03;

		public static string PermissionEntry04;

		public static string PermissionEntry05;

		public static string PermissionEntry06;

		public static string PermissionEntry07;

		public static string PermissionEntry08;

		public static string PermissionEntry09;

		public static string PermissionEntry10;

		public static string PermissionEntry11;

		public static string PermissionEntry12;

		public static string PermissionEntry13;

		public static string PermissionEntry14;

		public static string PermissionEntry15;

		public static string PermissionEntry16;

		public static string PermissionEntry17;

		public static string PermissionEntry18;

		public static string PermissionEntry19;

		public static string PermissionEntry20;

		public static string PermissionEntry21;

		public static string PermissionEntry22;

		public static string PermissionEntry23;

		public static string PermissionEntry24;

		/// <summary>
		/// As ints, the flags can never be null; an unassigned flag reads as 0, which cannot be
		/// told apart from an explicit 0.
		/// </summary>
		public static int PermissionFlag1;

		public static int PermissionFlag2;
	}
}
