using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ServerTests
	{
		[Fact]
		public void DummyServerRoutesByStorageKeyAndKeepsStateAcrossSave()
		{
			PlayerPrefs.DeleteAll();
			DummyServer server = new DummyServer();
			server.SetUserId("ann");
			server.SendRequest("Achievement/set", new JObject { { "wins", 3 } }, null);
			server.SaveAllHandlers();

			DummyServer restarted = new DummyServer();
			restarted.SetUserId("ann");
			JObject answer = null;
			Request request = restarted.SendRequest("Achievement/get", new JObject(), message => answer = message);

			Assert.NotNull(request);
			Assert.Equal(3, answer.Value<int>("wins"));
			Assert.Null(restarted.SendRequest("Achievement/get/more", new JObject(), message => answer = null));
			Assert.NotNull(answer);
		}

		[Fact]
		public void DummyServerAnswersQueuedRequestsOnConnect()
		{
			PlayerPrefs.DeleteAll();
			DummyServer server = new DummyServer();
			JObject answer = null;
			server.SendRequest(new Request("login/login_create", new JObject { { "key", "bo" }, { "password", "pw" } }, message => answer = message));
			Assert.Null(answer);

			server.Connect();

			Assert.Equal("bo", answer.Value<string>("key"));
		}

		[Fact]
		public void CompositeRequestMergesItsBuildersPayloadsAndAnswersEachHandler()
		{
			List<string> calls = new List<string>();
			CompositeRequest request = new CompositeRequest("batch", message => calls.Add("own " + message["done"]));
			request.AddDelegate(payload =>
			{
				payload["hero"] = 7;
				return message => calls.Add("hero " + message["done"]);
			});
			request.AddDelegate(payload =>
			{
				payload["item"] = 9;
				return null;
			});

			request.Run();
			request.HandleResponse(new JObject { { "done", true } });

			Assert.Equal(7, request.RawPayload.Value<int>("hero"));
			Assert.Equal(9, request.RawPayload.Value<int>("item"));
			Assert.Equal(new[] { "hero True", "own True" }, calls);
		}
	}
}
