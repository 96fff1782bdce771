using System.Collections.Generic;
using Matrix;
using Newtonsoft.Json.Linq;
using Common.EventManagement;

namespace Common.Social
{
    /// <summary>
    /// Receives the players found by a search.
    /// </summary>
    public delegate void UserSearchFinishedCallback(List<Player> searchResults);
}
