// Stands in for the game's server: one event as a player sent it.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class ReceivedEvent
    {
        public string Player;
        public string Name;
        public string Type;
        public JObject Data;
    }
}
