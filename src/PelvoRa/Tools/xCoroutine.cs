/*
 * Coroutine helper that waits in real seconds, yielding each frame until realtimeSinceStartup
 * passes the deadline, so Time.timeScale has no effect.
 */
using System.Collections;

namespace PelvoRa.Tools
{
	public static class xCoroutine {
		//Ожидание времени с игнорированием замедления \ ускорения
		public static IEnumerator WaitForRealTime(float Delay){
			while(true){
				float Pause = UnityEngine.Time.realtimeSinceStartup + Delay;
				while(UnityEngine.Time.realtimeSinceStartup < Pause) 
					yield return 0;
				break;
			}
		}
	}
}
