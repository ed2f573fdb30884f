// Stands in for the Unity player: the host that starts the game (placeholder, written with the engine stand-in).
namespace Player
{
    public static class Program
    {
        public static int Main(string[] args) { return 0; }
    }
}
