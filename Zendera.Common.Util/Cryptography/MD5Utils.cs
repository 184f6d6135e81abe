/*
 * Extension methods for hashing with MD5 in steps. Any number of Update calls feed bytes, single
 * bytes or UTF-8 text through TransformBlock. A single Calculate call then closes the hash with an
 * empty final block and returns the digest.
 */
using System.Security.Cryptography;

using Zendera.Common.Util.String;

namespace Zendera.Common.Util.Cryptography {
	public static class MD5Utils {

		public static void Update(this MD5 md5, byte b) {

			Update(md5, new byte[] { b });

		}

		public static void Update(this MD5 md5, string content) {

			Update(md5, StringUtils.GetBytes(content));

		}

		public static void Update(this MD5 md5, byte[] bytes) {

			md5.TransformBlock(bytes, 0, bytes.Length, null, 0);

		}

		public static byte[] Calculate(this MD5 md5) {

			md5.TransformFinalBlock(new byte[0], 0, 0);
			return md5.Hash;

		}
	}

};
