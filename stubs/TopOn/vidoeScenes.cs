// Stand-in for the ad SDK wrapper: the rewarded video's callback type.
namespace Demo
{
    public static class vidoeScenes
    {
        public delegate void CallBackHandler();
    }
}
