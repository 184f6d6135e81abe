/*
 * Scoped switch that adds TLS 1.1 and 1.2 to the process-wide ServicePointManager.SecurityProtocol
 * while an instance lives, suited to a using block. The constructor records the setting before and
 * after its change, and Dispose puts the earlier value back. The finalizer calls Dispose if the
 * instance was never disposed.
 */
using System;
using System.Net;

namespace Zendera.Common.Util.Runtime {

	public sealed class EnhancedTlsSecurity : IDisposable {

		public const SecurityProtocolType SecurityProtocolTls11 = SecurityProtocolType.Tls11;
		public const SecurityProtocolType SecurityProtocolTls12 = SecurityProtocolType.Tls12;

		private readonly SecurityProtocolType originalProtocol;
		private readonly SecurityProtocolType modifiedProtocol;

		public EnhancedTlsSecurity() {

			originalProtocol = ServicePointManager.SecurityProtocol;
			EnableSecurityProtocol(SecurityProtocolTls11);
			EnableSecurityProtocol(SecurityProtocolTls12);
			modifiedProtocol = ServicePointManager.SecurityProtocol;

		}

		public void Dispose() {

			// Restores the old value only if nothing has changed the setting since construction,
			// so a value set by other code in between is kept.
			if (ServicePointManager.SecurityProtocol == modifiedProtocol) {
				ServicePointManager.SecurityProtocol = originalProtocol;
			}
			GC.SuppressFinalize(this);

		}

		~EnhancedTlsSecurity() {

			Dispose();

		}

		private void EnableSecurityProtocol(SecurityProtocolType securityProtocol) {

			if (Enum.IsDefined(typeof(SecurityProtocolType), securityProtocol)) {
				ServicePointManager.SecurityProtocol |= securityProtocol;
			}

		}

		public static bool CanEnhanceSecurity() {

			return Enum.IsDefined(typeof(SecurityProtocolType), SecurityProtocolTls11)
				|| Enum.IsDefined(typeof(SecurityProtocolType), SecurityProtocolTls12);

		}
	}

};
