/*
 * Keeps a client-side cache of integer-keyed string variables, filled from the server and updated
 * locally when one is set. FetchVariables and RequestVariables ask the server for the list, and
 * ParseResult merges the answer in; ApplyFetchedVariables merges a result obtained elsewhere. Each
 * merge, and each set made under a guest login, raises VariablesFetchedEvent through the
 * dispatcher. The settings switches are stored together as one JSON string in a single variable
 * and go through the same cache.
 */
using System.Collections.Generic;
using Server;
using Newtonsoft.Json.Linq;
using Common.ObjectManager;
using Common.EventManagement;

namespace ClientData
{
    /// <summary>
    /// Carries the ClientVariables instance whose cache was just refreshed, so listeners can read
    /// the values from it.
    /// </summary>
    public class VariablesFetchedEvent : GameEvent
    {
        public ClientVariables Variables;

        public VariablesFetchedEvent(ClientVariables variables)
        {
            Variables = variables;
        }
    }

	public partial class ClientVariables : ObjectWithDispatcher
	{
		#region Member variables
		
		/// <summary>
		/// Keyed by the int value of ClientVariableType; a name never set or fetched is absent, and
		/// GetVariable then returns null.
		/// </summary>
		Dictionary<int, string> variables = new Dictionary<int, string>();
		
		#endregion
		
		#region Constructors
		
		public ClientVariables()
		{
		}

		#endregion

        public void FetchVariables()
        {
            RequestVariables();
        }

        public void ApplyFetchedVariables(JObject result)
        {
            ParseResult(result);
        }

		public void SetVariable(ClientVariableType variable, string variableValue)
		{
			JObject obj = new JObject();
			obj.Add("name", (int)variable);
			obj.Add("value", variableValue);

			// The cache is written before the guest check and the send, so GetVariable returns the
			// new value at once on both paths, without waiting for the server.
			variables[(int)variable] = variableValue;

			// A guest login skips the server: the change stays in the cache only, and listeners
			// are told straight away, as if a fetch had finished.
			if (WELVIVIK.NPAccount.Instance.GetLoginType() == WELVIVIK.NPLoginType.NPLoginTypeGuest)
			{
				Dispatcher.Dispatch(new VariablesFetchedEvent(this));
				return;
			}
            var request = GameServer.Send("VariableChangeRequest", obj);
        }

		public string GetVariable(ClientVariableType variable)
		{
			if (variables.ContainsKey((int)variable))
				return variables[(int)variable];

			return null;
		}

        /// <summary>
        /// The settings screen's switches, kept together in the CustomSettings variable (a JSON
        /// object of flags); a switch never set is on.
        /// </summary>
        public bool IsMusicOn() { return GetSetting("music"); }
        public void SetMusicOn(bool on) { SetSetting("music", on); }
        public bool IsSoundOn() { return GetSetting("sound"); }
        public void SetSoundOn(bool on) { SetSetting("sound", on); }
        public bool IsJoystickOn() { return GetSetting("joystick"); }
        public void SetJoystickOn(bool on) { SetSetting("joystick", on); }
        public bool IsChatNotificationOn() { return GetSetting("chat"); }
        public void SetChatNotificationOn(bool on) { SetSetting("chat", on); }

        private JObject GetSettings()
        {
            string stored = GetVariable(ClientVariableType.CustomSettings);
            try
            {
                // No stored value gives an empty object, so every switch reads as on.
                return stored == null ? new JObject() : JObject.Parse(stored);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                // Stored text that fails to parse also gives an empty object instead of letting
                // the exception reach the caller.
                return new JObject();
            }
        }

        private bool GetSetting(string name)
        {
            // Value<bool?> is null for a missing key, which becomes true; e.g. stored
            // {"music":false} gives IsMusicOn false and IsSoundOn true.
            return GetSettings().Value<bool?>(name) ?? true;
        }

        private void SetSetting(string name, bool on)
        {
            // Read-modify-write of the whole object: turning sound off on {"music":false} stores
            // {"music":false,"sound":false}; if the stored text failed to parse, the other flags
            // are dropped and read as on again.
            JObject settings = GetSettings();
            settings[name] = on;
            SetVariable(ClientVariableType.CustomSettings, settings.ToString(Newtonsoft.Json.Formatting.None));
        }

        public void RequestVariables()
        {
            // ParseResult is the response callback, so the cache fills and the event fires only
            // once the server answers.
            var request = GameServer.Send("ClientVariablesRequest", null, ParseResult);
        }

        /// <summary>
        /// Reads the server's variables (a "variables" list of name/value pairs, the shape
        /// SetVariable sends) into the cache and tells the listeners.
        /// </summary>
        private void ParseResult(JObject result)
        {
            JArray list = result != null ? result["variables"] as JArray : null;
            // A null result, or a "variables" entry that is missing or not an array, skips the
            // merge, but the event below still fires.
            if (list != null)
            {
                foreach (JToken entry in list)
                {
                    // Entries overwrite cached values by name; names missing from the list keep
                    // whatever was cached.
                    variables[entry.Value<int>("name")] = entry.Value<string>("value");
                }
            }
            Dispatcher.Dispatch(new VariablesFetchedEvent(this));
        }
	}
}
