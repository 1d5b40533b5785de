/*
 * A login that also holds a password hash and shares the LoginInformations table. Setting Password
 * replaces PasswordHash with the CryptoUtils hash, and setting it to null clears the hash.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Security;
using Telrovik.Utils;

namespace Telrovik.DataModels.Staff
{

	[System.Serializable]
	[Table("LoginInformations")]
	public class LoginAndPasswordInformation : LoginInformation
	{

		/// <summary>
		/// The hash is kept out of binary serialization, so serialized copies carry no hash.
		/// </summary>
		[field: System.NonSerialized]
		public byte[] PasswordHash { get; set; }

		[NotMapped]
		public SecureString Password
		{
			set => PasswordHash = value == null ? null : CryptoUtils.GenerateHash(value, CryptoUtils.Algorithm.MD5, 16);
		}

	}

}
