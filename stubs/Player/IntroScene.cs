// Stand-in for the Unity player's scene data: the Intro scene (the opening cinematic, then the menu).
using UnityEngine.Video;
using static Player.Build;

namespace Player
{
    public static class IntroScene
    {
        public static void LayOut()
        {
            Shared.MainCamera();
            Obj("Cinematic", null, typeof(VideoPlayer), typeof(CinematicController)).GetComponent<VideoPlayer>().url = "CinematicaIntro.mp4";
            Shared.Managers(achievements: false);
        }
    }
}
