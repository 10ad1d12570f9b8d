/*
 * Wraps the Google Play Games platform for one leaderboard. The constructor stores the leaderboard
 * ID, initializes and activates the platform with a default configuration and debug logging, and
 * signs in unless Auntificate is false. SendScores and ShowLeaderboard act only while the local
 * user is authenticated, and results are only logged.
 */
using UnityEngine;
using UnityEngine.UI;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace PelvoRa.GameServices
{
	public class xGameServices {
		public bool UserAuntificated;

		private string LeaderboardID = string.Empty;

		public xGameServices(string LeaderboardID, bool Auntificate = true){
			this.LeaderboardID = LeaderboardID;

			var _CurrentSettings = new PlayGamesClientConfiguration.Builder().Build();

			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.InitializeInstance(_CurrentSettings);
			PlayGamesPlatform.Activate();

			if(Auntificate) this.Login();
		}

		//Выполнить вход пользователя в GameServices
		public void Login(){
			// No new sign-in is requested when a user is already authenticated; the false argument
			// asks for a non-silent sign-in.
			if(!PlayGamesPlatform.Instance.localUser.authenticated)
				PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
		}

		//Обратный вызов для работы с аккаунтом
		private void SignInCallback(bool success) {
			Debug.Log("Authenticate to game services: " + success);
		}

		//Отправка результата в таблицу рекордов
		public void SendScores(int Score) {
			if (PlayGamesPlatform.Instance.localUser.authenticated) {
				// The score goes to the ID given to the constructor; the callback only logs
				// success.
				PlayGamesPlatform.Instance.ReportScore(Score, LeaderboardID, (bool success) => {
					Debug.Log("(Lollygagger) Leaderboard update success: " + success);
				});
			}
		}

		//Открыть окно с рекордами игроков и друзей
		public void ShowLeaderboard() {
			if (PlayGamesPlatform.Instance.localUser.authenticated) {
				PlayGamesPlatform.Instance.ShowLeaderboardUI();
			}
			
			else {
				Debug.Log("Cannot show leaderboard: not authenticated");
			}
		}
	}
}
