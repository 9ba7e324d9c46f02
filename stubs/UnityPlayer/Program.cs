// Stand-in for the Unity player (the host's part): Unity is not on these machines.
namespace UnityPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
