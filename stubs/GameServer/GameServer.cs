// Stands in for the game's HTTP server: placeholder, written in full with the game's request handler.
namespace GameServer { }
