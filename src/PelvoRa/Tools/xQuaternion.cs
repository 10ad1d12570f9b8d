/*
 * Zero has all four components 0, unlike Quaternion.identity with w = 1.
 */
using UnityEngine;

namespace PelvoRa.Tools
{
	public class xQuaternion
	{
		public static Quaternion Zero{
			get{return new Quaternion(0,0,0,0);}
		}
	}
}
