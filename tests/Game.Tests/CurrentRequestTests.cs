/*
 * Writes each canned server response to a temp file, sends it through a CurrentRequest as a file
 * URI, and polls the request until it is idle. The test then checks, for each status code, whether
 * the success callback, the error callback or a dialog reacted. The static answer and failed
 * fields are cleared before every send, and dialogs are closed between cases so each dialog check
 * sees only the latest answer.
 */
using System.IO;
using System.Threading;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CurrentRequestTests
	{
		/// <summary>
		/// Set only by the success callback, so null after Answer means that callback never ran.
		/// </summary>
		static JObject answer;

		/// <summary>
		/// Set only by the error callback, which exists only when withErrorCallback is true.
		/// </summary>
		static bool failed;

		/// <summary>Sends a request whose answer is the given file, and drives the request until it
		/// is idle again.</summary>
		static void Answer(JObject response, bool withErrorCallback = false)
		{
			// A fresh Guid in "N" form gives every call its own file, so repeated calls never
			// overwrite each other.
			string file = Path.Combine(Path.GetTempPath(), "answer-" + System.Guid.NewGuid().ToString("N") + ".json");
			File.WriteAllText(file, response.ToString());
			answer = null;
			failed = false;
			CurrentRequest current = new CurrentRequest();
			ServerCallback onError = null;
			if (withErrorCallback)
			{
				onError = message => failed = true;
			}
			Request request = new Request("hero/get", new JObject(), message => answer = message, RequestType.Normal, onError);
			current.Send(request, new WWW(new System.Uri(file).AbsoluteUri));
			// At most 200 rounds with 5 ms sleeps, so about one second; the loop stops as soon as
			// InProgress turns false.
			for (int i = 0; i < 200 && current.InProgress; i++)
			{
				current.ProcessState();
				Thread.Sleep(5);
			}
			File.Delete(file);
		}

		static JObject Response(StatusCode status, JObject body)
		{
			// The response carries the status as an int under KEY_STATUS_CODE and the body under
			// KEY_REQUEST_HEAD.
			return new JObject { { RequestData.KEY_STATUS_CODE, (int)status }, { RequestData.KEY_REQUEST_HEAD, body } };
		}

		[Fact]
		public void StatusCodesDecideBetweenTheCallbackAndThePopups()
		{
			Engine.Reset();
			new GameObject("ObjectManagerHub").AddComponent<ObjectManagerHub>();
			UIManager_Closed();

			Answer(Response(StatusCode.Ok, new JObject { { "hero", 1 } }));
			Assert.Equal(1, answer.Value<int>("hero"));

			// With an error callback, an Error status reaches that callback and opens no retry
			// dialog; the next case shows that without one the dialog opens.
			Answer(Response(StatusCode.Error, new JObject { { RequestData.KEY_URL, "hero/get" } }), true);
			Assert.Null(answer);
			Assert.True(failed);
			Assert.False(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.RETRY_CONNECTION));

			Answer(Response(StatusCode.Error, new JObject { { RequestData.KEY_URL, "hero/get" } }));
			Assert.Null(answer);
			Assert.True(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.RETRY_CONNECTION));

			UIManager_Closed();
			Answer(Response(StatusCode.UpdateClient, new JObject()));
			Assert.Null(answer);
			Assert.True(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.GENERIC_POPUP_DIALOG));

			UIManager_Closed();
			// Maintenance both marks GameServer as not ready and opens the retry dialog.
			Answer(Response(StatusCode.Maintenance, new JObject()));
			Assert.Null(answer);
			Assert.False(GameServer.IsReady);
			Assert.True(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.RETRY_CONNECTION));
		}

		static void UIManager_Closed()
		{
			// Closes every dialog and then runs one Engine.Frame before the next answer is sent.
			ObjectManagerHub.Instance.DialogManager.CloseAllDialogs(true);
			Engine.Frame();
		}
	}
}
