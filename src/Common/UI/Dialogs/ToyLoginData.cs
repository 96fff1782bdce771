namespace Common.UI.Dialogs
{
    /// <summary>
    /// What the Toy login dialog shows and does after a login. The texts are localization keys;
    /// null keeps the dialog's own text.
    /// </summary>
    public class ToyLoginData
    {
        public bool shouldRebootToGame;
        public bool shouldRefreshClientData;
        public bool hardPasswordReset;
        public string mainTextTitle;
        public string mainTextContent;
        public string toyText;
    }
}
