using UnityEngine;
using static Host.Build;

namespace Host
{
    public partial class Scene
    {
        private GameObject videoPanelPrefab;
        /// <summary>The song/video panel prefab (YoutubeYonetim), built once and shared by every lesson screen.</summary>
        private GameObject VideoPanelPrefab { get { return videoPanelPrefab ?? (videoPanelPrefab = VideoPanel()); } }

        private void BuildLessonScreens(LessonManager lessons)
        {
            Set(lessons, "lessonScreen", LessonScreen());
            Set(lessons, "gameScreens", new[] { Game1Screen(), Game2Screen(), Game3Screen(), Game4Screen(), Game5Screen(), Game6Screen(), Game7Screen(), Game8Screen() });
            Set(lessons, "testScreen", TestScreen());
            Set(lessons, "pdfScreen", PdfScreen());
            Set(lessons, "plusScreen", PlusScreen());
        }

        private GameObject LessonScreen() { return Go("LessonScreen", Prefabs.transform); }
        private GameObject VideoPanel() { return Go("VideoPanel", Prefabs.transform); }
    }
}
