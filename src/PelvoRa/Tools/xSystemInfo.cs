using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using PelvoRa;
using UnityEngine.UI;

namespace PelvoRa.Tools
{
	public class xSystemInfo {
		//Необходимый тип системы и процесс проверки соответствия(Минимальная/максимальная версия ОС)
		public static bool SystemIs(DataStorage.SystemType NeedName, float NeedVersion, bool NeedMinimum = true) {
			var SystemPreference = GetCurrentSystem();
			bool NeedTypeOS = (SystemPreference.SystemName == NeedName);
			// Both bounds are inclusive: version 11.0 with NeedVersion 11 passes whether
			// NeedMinimum is true or false.
			bool NeedVersionOS = ((NeedMinimum) ? (SystemPreference.Version >= NeedVersion) : (SystemPreference.Version <= NeedVersion));

			return (NeedTypeOS && NeedVersionOS);
		}

		//Проверяет, является ли устройство iPad
		public static bool IsIPad() {
			return false;
		}


		//Возвращает информацию об устройстве, ее номер, и версию ОС
		public static DataStorage.CurrentSystem GetCurrentSystem() {
			// Any system string without "Android", such as a desktop one, is treated as iOS.
			DataStorage.SystemType TypeDevice = ((SystemInfo.operatingSystem.Contains("Android")) ? DataStorage.SystemType.Android : DataStorage.SystemType.iOS);
			// The iOS version is the first number in the system string, major and minor, such as 12.1 of "iPhone OS 12.1.2".
			float VersionDevice = ((TypeDevice == DataStorage.SystemType.iOS) ? Convert.ToSingle(Regex.Match(SystemInfo.operatingSystem, @"\d+(\.\d+)?").Value, CultureInfo.InvariantCulture) : GetAndroidVersion());

			Debug.Log("OS - " + TypeDevice + " <=> " + VersionDevice);

			//Загружаем информацию о текущей ОС и возвращаем её
			DataStorage.CurrentSystem CurrentDeviceOS = new DataStorage.CurrentSystem();
			CurrentDeviceOS.SystemName = TypeDevice;
			CurrentDeviceOS.Version = VersionDevice;

			return CurrentDeviceOS;
		}

		//Переводим цифровые индификаторы ОС мобильного устройства
		private static float GetAndroidVersion() {
			// The API level after "API-" is mapped, for example "Android OS 6.0.1 / API-23" gives
			// 6.0.
			string VersionOS = Regex.Match(SystemInfo.operatingSystem, @"API-(\d+)").Groups[1].Value;

			Debug.Log(SystemInfo.operatingSystem);

			switch (VersionOS) {
			case "16":
				return 4.1F;
			case "17":
				return 4.2F;
			case "18":
				return 4.3F;
			case "19":
				return 4.4F;
			case "21":
				return 5.0F;
			case "22":
				return 5.1F;
			case "23":
				return 6.0F;
			case "24":
				return 7.0F;
			case "25":
				return 7.1F;
			case "26":
				return 8.0f;
			case "27":
				return 8.1F;
			// Unlisted levels, including 20 and anything above 27, report 8.1.
			default:
				return 8.1F;
			}
		}
	}
}
