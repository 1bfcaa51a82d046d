// Stand-in for the NCrypto protection library (not served by any registry): the two calls that
// Welberix.Config.ConfigMgr makes, handed on to System.Security.Cryptography.ProtectedData.
using System;
using System.Text;

namespace NCrypto.Security.Cryptography
{
	public enum DataProtectionScope { CurrentUser, LocalMachine }

	public static class ProtectedData
	{
		public static string Protect(string strPlain, DataProtectionScope scope)
		{
			byte[] data = Encoding.UTF8.GetBytes(strPlain);
			return Convert.ToBase64String(System.Security.Cryptography.ProtectedData.Protect(data, null, map(scope)));
		}

		public static string Unprotect(string strProtected, DataProtectionScope scope)
		{
			byte[] data = Convert.FromBase64String(strProtected);
			return Encoding.UTF8.GetString(System.Security.Cryptography.ProtectedData.Unprotect(data, null, map(scope)));
		}

		private static System.Security.Cryptography.DataProtectionScope map(DataProtectionScope scope)
		{
			return scope == DataProtectionScope.LocalMachine
				? System.Security.Cryptography.DataProtectionScope.LocalMachine
				: System.Security.Cryptography.DataProtectionScope.CurrentUser;
		}
	}
}
