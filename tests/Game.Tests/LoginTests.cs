/*
 * Drives the first scene's login flow: a failed device login, and the name login screen with its
 * messages, with a recording logger strategy capturing what was logged. Each test installs its
 * recorder before the scene is created and puts DefaultLoggerStrategy back once the log is no
 * longer checked.
 */
using System.Collections.Generic;
using Common.ObjectManager;
using Common.Util;
using Login;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LoginTests
	{
		/// <summary>
		/// Keeps only the message text, so lines can be matched exactly as logged.
		/// </summary>
		class Recorder : ILoggerStrategy
		{
			public readonly List<string> Lines = new List<string>();

			public void Log(object message, LoggerCategory category = LoggerCategory.NO_CATEGORY)
			{
				Lines.Add(message.ToString());
			}

			public void LogWarning(object message, LoggerCategory category = LoggerCategory.NO_CATEGORY)
			{
				Lines.Add(message.ToString());
			}

			public void LogError(object message, LoggerCategory category = LoggerCategory.NO_CATEGORY)
			{
				Lines.Add(message.ToString());
			}
		}

		static Recorder StartGame()
		{
			Engine.Reset();
			// Emptying PlayerPrefs leaves no user registered by an earlier test.
			PlayerPrefs.DeleteAll();
			Recorder recorder = new Recorder();
			Logger.Strategy = recorder;
			Host.Program.CreateFirstScene();
			return recorder;
		}

		static DefaultLoginUI OpenLoginScreen()
		{
			ObjectManagerHub.Instance.ShowLoginUI();
			Engine.Run(5);
			return Object.FindObjectOfType<DefaultLoginUI>();
		}

		static void Click(UIButton button)
		{
			button.SendMessage("OnClick");
			Engine.Run(3);
		}

		[Fact]
		public void AFailedDeviceLoginShowsTheErrorPopupAndThenTheLoginScreen()
		{
			StartGame();
			Engine.Run(10);
			Logger.Strategy = new DefaultLoggerStrategy();

			// A device login error opens the retry-connection dialog rather than the login screen;
			// that dialog's first button leads to the login screen.
			new DeviceLogin().DisplayErrorMessage("no device account");
			Engine.Run(3);
			Assert.True(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.RETRY_CONNECTION));
			Assert.False(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.LOGIN));

			Click(ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.RETRY_CONNECTION).GetComponentInChildren<UIButton>());
			Engine.Run(3);

			Assert.True(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.LOGIN));
		}

		[Fact]
		public void TheLoginScreenRefusesAnEmptyNameAndAnUnknownNameAndLogsInARegisteredOne()
		{
			Recorder log = StartGame();
			Engine.Run(10);
			DefaultLoginUI screen = OpenLoginScreen();
			Assert.True(screen.loginButton.isEnabled);

			// An empty name and an unregistered one each leave a message on the screen;
			// registering ann logs in and closes the login dialog.
			screen.usernameField.value = "";
			Click(screen.loginButton);
			Assert.Equal(LocaUtil.GetText("toy_unify_s_r4sg_insert_username_key"), screen.messageLabel.text);

			screen.usernameField.value = "nobody";
			Click(screen.loginButton);
			Assert.Equal(LocaUtil.GetText(LoginHelper.LOGIN_FAILED_KEY), screen.messageLabel.text);

			screen.usernameField.value = "ann";
			Click(screen.registerButton);
			Logger.Strategy = new DefaultLoggerStrategy();

			Assert.Contains("[LoginHelper] Logged in as ann", log.Lines);
			// The registration must not have logged a create failure.
			Assert.DoesNotContain(log.Lines, line => line.StartsWith("LoginCreateFail"));
			Assert.False(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.LOGIN));
		}
	}
}
