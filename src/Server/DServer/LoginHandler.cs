/*
 * Handles account creation and login. Each account is kept as a preference whose key is the user
 * key and whose value is the password. Load and Save do nothing, since no state is held between
 * requests.
 */
using Common.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server.DServer
{
    public class LoginHandler : RequestHandler
    {
        public LoginHandler()
        {
            storageKey = "login";
        }

        public override void Load(string data)
        {
        }

        public override void Save(string data)
        {
        }

        public override bool Handle(string type, Request request)
        {
            JObject loggedCredentials = request.RawPayload;
            string userKey = loggedCredentials.Value<string>(k_KeyIndex);
            string password = loggedCredentials.Value<string>(k_PasswordIndex);

            // The stored value is read before the type is checked. A null or empty value means no
            // account exists for the key.
            string siteData = ReadPreference(userKey);

            JObject responseData = new JObject();

            switch (type)
            {
                case "login_submit":
                    if (string.IsNullOrEmpty(siteData))
                    {
                        Logger.LogError("LoginWarning: db is null for Username:" + userKey, LoggerCategory.NO_CATEGORY);
                        responseData.Add(k_ResultIndex, JToken.FromObject(k_Fail));
                    }
                    else
                    {
                        if (siteData == password)
                        {
                            Logger.LogError("LoginSuccess: Username:" + userKey, LoggerCategory.NO_CATEGORY);
                            responseData.Add(k_ResultIndex, JToken.FromObject(k_OK));
                        }
                        else
                        {
                            // A wrong password gets a fresh answer that holds only the key, with
                            // no result field.
                            responseData = new JObject();
                            
                            responseData.Add(k_KeyIndex, JToken.FromObject(userKey));
                        }
                    }
                    break;
                case "login_create":
                    // The account is written only when none exists. An existing one is answered
                    // with the Duplicated result and left unchanged.
                    if (string.IsNullOrEmpty(siteData))
                    {
                        responseData.Add(k_KeyIndex, JToken.FromObject(userKey));
                        WritePreference(userKey, password);
                    }
                    else
                    {
                        Logger.LogError("LoginCreateFail: already exists, Username:" + userKey, LoggerCategory.NO_CATEGORY);
                        responseData.Add(k_ResultIndex, JToken.FromObject(k_Duplicated));
                    }
                    break;
                default:
                    // An unknown type returns false without an answer, although the credentials
                    // were already read.
                    return false;
            }
            request.HandleResponse(responseData);
            return true;
        }
    }
}
