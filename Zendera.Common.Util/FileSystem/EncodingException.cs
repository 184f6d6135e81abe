/*
 * IOException subtype, so handlers for IOException also catch it; it carries only a message.
 */
using System;
using System.IO;

namespace Zendera.Common.Util.FileSystem {

	[Serializable]
	public class EncodingException : IOException {

		public EncodingException(string message) : base(message) {
		}
	}

};
