/*
 * Records each milestone of the login flow in a Funnel. Every public method passes its own Funnel
 * step constant to Start and then to OpenTelemetryHelper. Login creates one instance in Awake and
 * calls these methods as each stage of its callback chain completes, so the order of the steps
 * comes from Login and is not enforced here.
 */
using Fabric;
using Svelto.ES;

namespace Login
{
	public class LoginFunnel
	{
		/// <summary>
		/// Created once per LoginFunnel and shared by every step method.
		/// </summary>
		private Funnel _funnel;

		public LoginFunnel()
		{
			_funnel = new Funnel();
		}

		public void GameStarted()
		{
			_funnel.Start(Funnel.GAME_STARTED);
			OpenTelemetryHelper(Funnel.GAME_STARTED);
		}

		public void LoginButtonClicked()
		{
			_funnel.Start(Funnel.LOGIN_BUTTON_CLICKED);
			OpenTelemetryHelper(Funnel.LOGIN_BUTTON_CLICKED);
		}

		public void LoginSucceeded()
		{
			_funnel.Start(Funnel.LOGIN_SUCCEEDED);
			OpenTelemetryHelper(Funnel.LOGIN_SUCCEEDED);
		}

		public void EACConnected()
		{
			_funnel.Start(Funnel.EAC_CONNECTED);
			OpenTelemetryHelper(Funnel.EAC_CONNECTED);
		}

		public void EACValidated()
		{
			_funnel.Start(Funnel.EAC_VALIDATED);
			OpenTelemetryHelper(Funnel.EAC_VALIDATED);
		}

		public void LastBuildChecked()
		{
			_funnel.Start(Funnel.LAST_BUILD_CHECKED);
			OpenTelemetryHelper(Funnel.LAST_BUILD_CHECKED);
		}

		/// <summary>
		/// Login calls this twice: once when the startup config check begins and again after the
		/// build check passes.
		/// </summary>
		public void RequestingMaintenanceMode()
		{
			_funnel.Start(Funnel.REQUESTING_MAINTENANCE_MODE);
			OpenTelemetryHelper(Funnel.REQUESTING_MAINTENANCE_MODE);
		}

		public void RequestingUserValidation()
		{
			_funnel.Start(Funnel.REQUESTING_USER_VALIDATION);
			OpenTelemetryHelper(Funnel.REQUESTING_USER_VALIDATION);
		}

		public void MaintenanceModeRetrieved()
		{
			_funnel.Start(Funnel.MAINTENANCE_MODE_RETRIEVED);
			OpenTelemetryHelper(Funnel.MAINTENANCE_MODE_RETRIEVED);
		}

		public void UserValidated()
		{
			_funnel.Start(Funnel.USER_VALIDATED);
			OpenTelemetryHelper(Funnel.USER_VALIDATED);
		}

		public void GaragesValidated()
		{
			_funnel.Start(Funnel.GARAGES_VALIDATED);
			OpenTelemetryHelper(Funnel.GARAGES_VALIDATED);
		}

		public void LoadingGameData()
		{
			_funnel.Start(Funnel.LOADING_GAME_DATA);
			OpenTelemetryHelper(Funnel.LOADING_GAME_DATA);
		}

		void OpenTelemetryHelper(string step)
		{
		}
	}
}
