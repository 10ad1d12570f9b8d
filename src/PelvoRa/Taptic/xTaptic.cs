/*
 * Reports taptic feedback as unavailable: CanUseTaptic always returns false.
 */
using UnityEngine;

namespace PelvoRa.Taptic
{
	public class xTaptic {
		public static bool CanUseTaptic() {
			return false;
		}
	}
}
